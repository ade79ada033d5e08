using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace MouseMaze
{
    /// <summary>
    /// Base of every screen. ScreenManager.SwapScreen and CoverScreen set the state; Update fades a
    /// screen in (TransitionOn, up to Active) or out (TransitionOff, down to Hidden).
    /// </summary>
    public class Screen
    {
        public enum ScreenState
        {
            TransitionOn,
            Active,
            TransitionOff,
            Hidden,
            Covering
        }

        /// <summary>
        /// Alpha change per second while fading, so a full fade takes half a second.
        /// </summary>
        const float fadeSpeed = 510f;

        protected ScreenManager screenManager;
        protected ScreenState currentScreenState;
        /// <summary>
        /// 0 to 255; screens draw with (byte)alphaValue.
        /// </summary>
        protected float alphaValue;
        /// <summary>
        /// Index of the screen this one covers, to go back to.
        /// </summary>
        protected int coveringScreen;

        public ScreenManager ScreenManager
        {
            get { return screenManager; }
            set { screenManager = value; }
        }

        public ScreenState CurrentScreenState
        {
            get { return currentScreenState; }
            set { currentScreenState = value; }
        }

        public int CoveringScreen
        {
            get { return coveringScreen; }
            set { coveringScreen = value; }
        }

        public virtual void Initialize()
        {
        }

        public virtual void LoadContent()
        {
        }

        public virtual void HandleInput()
        {
        }

        public virtual void Update(GameTime gameTime)
        {
            float step = fadeSpeed * (float)gameTime.ElapsedGameTime.TotalSeconds;
            if (currentScreenState == ScreenState.TransitionOn)
            {
                alphaValue = MathHelper.Min(alphaValue + step, 255f);
                if (alphaValue == 255f)
                    currentScreenState = ScreenState.Active;
            }
            else if (currentScreenState == ScreenState.TransitionOff)
            {
                alphaValue = MathHelper.Max(alphaValue - step, 0f);
                if (alphaValue == 0f)
                    currentScreenState = ScreenState.Hidden;
            }
        }

        public virtual void Draw(SpriteBatch spriteBatch)
        {
        }
    }
}
