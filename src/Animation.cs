using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace MouseMaze
{
    /// <summary>
    /// A named frame range stored by Sprite.AddAnimation. Start is the first frame played, and stop
    /// is the frame at which playback wraps back to start, so stop itself is never shown.
    /// </summary>
    public class Animation
    {
        /// <summary>
        /// The first frame in the spriteSheet the animation will start at
        /// </summary>
        private int animationStart;

        /// <summary>
        /// The last frame in the spriteSheet the animation will end at
        /// </summary>
        private int animationStop;

        /// <summary>
        /// Color to tint a sprite to display
        /// </summary>
        private Color animationTint;

        public int AnimationStart
        {
            get { return animationStart; }
            set { animationStart = value; }
        }

        public int AnimationStop
        {
            get { return animationStop; }
            set { animationStop = value;  }
        }

        public Color AnimationTint
        {
            get { return animationTint; }
            set { animationTint = value; }
        }

        /// <summary>
        /// No checks are made on the frame range, and start can be greater than or equal to stop.
        /// </summary>
        public Animation(int start, int stop, Color tint)
        {
            animationStart = start;
            animationStop = stop;
            animationTint = tint;
        }
    }
}
