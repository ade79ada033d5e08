// Small working replacement for Xbox storage devices (Microsoft.Xna.Framework.Storage), which MonoGame
// lacks: one device, always connected, whose containers are real folders under the user's home
// (~/.local/share/SavedGames/<container name>).
using System;
using System.IO;

namespace Microsoft.Xna.Framework.Storage
{
    public class StorageDevice
    {
        public bool IsConnected
        {
            get { return true; }
        }

        public StorageContainer OpenContainer(string titleName)
        {
            return new StorageContainer(System.IO.Path.Combine(
                Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create),
                "SavedGames", titleName));
        }
    }

    public class StorageContainer : IDisposable
    {
        private string path;

        internal StorageContainer(string path)
        {
            this.path = path;
            Directory.CreateDirectory(path);
        }

        /// <summary>
        /// The folder the game runs from.
        /// </summary>
        public static string TitleLocation
        {
            get { return AppContext.BaseDirectory; }
        }

        public string Path
        {
            get { return path; }
        }

        public void Dispose()
        {
        }
    }
}
