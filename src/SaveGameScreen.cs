using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;
using System.Xml.Serialization;
using System.IO;

namespace MouseMaze
{
    /// <summary>
    /// The counterpart of LoadGameScreen, whose menu and drawing it shares: confirms saving the
    /// current game under the signed-in player's gamertag, the file LoadGameScreen reads. Saving runs
    /// in steps across frames like loading: sign-in, storage device selection, then writing the file.
    /// Both ways out return to the paused game, whose index PauseScreen puts in coveringScreen.
    /// </summary>
    class SaveGameScreen : LoadGameScreen
    {
        static XmlSerializer serializer
                = new XmlSerializer(typeof(SaveGameData));

        /// <summary>
        /// True from the storage selector request until Update handles its result.
        /// </summary>
        bool GameSaveRequested = false;
        IAsyncResult result;
        StorageDevice device;

        public SaveGameScreen(ScreenManager screenManager) : base(screenManager)
        {
            this.menuEntries[1].EntryText = "Confirm Save";
        }

        public override void LoadContent()
        {
            base.LoadContent();
            this.loadBackground.LoadContent(this.screenManager.Content, "SaveGame");
        }

        public override void HandleInput()
        {
            if (this.currentScreenState == ScreenState.Active)
            {
                if (this.screenManager.Input.ButtonPressed(this.screenManager.Player.Index, Buttons.B))
                    this.screenManager.SwapScreen(ScreenManager.SAVEGAMESCREEN, this.coveringScreen);
                HandleInputUp();
                HandleInputDown();
                if (this.screenManager.Input.keyPressed(Keys.Enter) || this.screenManager.Input.ButtonPressed(this.screenManager.Player.Index, Buttons.A))
                {
                    switch (this.selectedEntry)
                    {
                        case 0:
                            this.screenManager.SwapScreen(ScreenManager.SAVEGAMESCREEN, this.coveringScreen);
                            break;
                        case 1:
                            CheckProfile();
                            break;
                    }
                }
            }
        }

        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);

            if (GameSaveRequested && result.IsCompleted)
            {
                // The device is null if the player cancelled the selector; then nothing is saved.
                if (device != null && device.IsConnected)
                {
                    SaveGame(device);
                    this.screenManager.SwapScreen(ScreenManager.SAVEGAMESCREEN, this.coveringScreen);
                }
                GameSaveRequested = false;
            }
        }

        /// <summary>
        /// Writes the current game to the gamertag's file in the "MouseMaze" container.
        /// </summary>
        public void SaveGame(StorageDevice device)
        {
            using (StorageContainer container = device.OpenContainer("MouseMaze"))
            {
                string xmlName = Path.Combine(container.Path, this.screenManager.Player.Gamertag + ".xml");
                using (FileStream fileStream = File.Create(xmlName))
                {
                    serializer.Serialize(fileStream, this.screenManager.CurrentData);
                }
            }
        }

        /// <summary>
        /// LoadGameScreen.CheckProfile signs in first and then asks for the device here, for saving.
        /// </summary>
        public override void CheckStorage()
        {
            if (!Guide.IsVisible && !GameSaveRequested)
            {
                try
                {
                    GameSaveRequested = true;
                    result = Guide.BeginShowStorageDeviceSelector(this.StorageCompletedCallback, null);
                }
                catch
                {
                    GameSaveRequested = false;
                    result = null;
                }
            }
        }

        private void StorageCompletedCallback(IAsyncResult result)
        {
            device = Guide.EndShowStorageDeviceSelector(result);
        }
    }
}
