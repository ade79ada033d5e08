// Plain stand-in for video playback (Microsoft.Xna.Framework.Media.Video and VideoPlayer), which
// MonoGame does not implement on DesktopGL. A Video is only a size and a duration, read from
// Content/GameOverVideo.xnb by VideoReader; the player shows a blank grey frame of that size while it plays.
using System;
using System.Diagnostics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace Microsoft.Xna.Framework.Media
{
    public class Video
    {
        internal GraphicsDevice GraphicsDevice;

        public int Width { get; internal set; }

        public int Height { get; internal set; }

        public TimeSpan Duration { get; internal set; }
    }

    /// <summary>
    /// Reads a Video's body: width and height (Int32) and the duration in milliseconds (Int32).
    /// </summary>
    public class VideoReader : ContentTypeReader<Video>
    {
        protected override Video Read(ContentReader input, Video existingInstance)
        {
            Video video = new Video();
            video.GraphicsDevice = ((IGraphicsDeviceService)input.ContentManager.ServiceProvider
                .GetService(typeof(IGraphicsDeviceService))).GraphicsDevice;
            video.Width = input.ReadInt32();
            video.Height = input.ReadInt32();
            video.Duration = TimeSpan.FromMilliseconds(input.ReadInt32());
            return video;
        }
    }

    public class VideoPlayer
    {
        private Video video;
        private Stopwatch clock = new Stopwatch();
        private Texture2D frame;

        public MediaState State
        {
            get { return video != null && clock.Elapsed < video.Duration ? MediaState.Playing : MediaState.Stopped; }
        }

        public void Play(Video video)
        {
            this.video = video;
            clock.Restart();
        }

        public Texture2D GetTexture()
        {
            if (frame == null)
            {
                frame = new Texture2D(video.GraphicsDevice, video.Width, video.Height);
                Color[] blank = new Color[video.Width * video.Height];
                Array.Fill(blank, Color.DimGray);
                frame.SetData(blank);
            }
            return frame;
        }
    }
}
