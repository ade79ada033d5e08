using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace MouseMaze
{
    class LogoScreen : Screen
    {
        #region Members

        private Sprite splashScreen;
        private bool alreadyPlayed = false;

        #endregion

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="screenManager">The screen manager for the global control of screens</param>
        public LogoScreen(ScreenManager screenManager)
        {
            this.screenManager = screenManager;
            splashScreen = new Sprite();
            currentScreenState = ScreenState.TransitionOn;
            alphaValue = 0f;
            Initialize();
        }

		public override void LoadContent()
		{
			splashScreen.LoadContent(screenManager.Game.Content, "Logo");
		}
		
		public override void HandleInput()
		{
			// Checks all four controllers, and the one that presses A becomes the player's
			// controller for the rest of the session.
			for(int i = 0; i < 4; i++)
			{
				if(screenManager.Input.ButtonPressed((PlayerIndex)i, Buttons.A))
				{
					screenManager.Player.Index = (PlayerIndex)(i);
					screenManager.SwapScreen(ScreenManager.LOGOSCREEN, ScreenManager.MAINMENUSCREEN);
				}
			}
			if(screenManager.Input.keyPressed(Keys.A))
			{
				// The keyboard is tied to the first player index.
				screenManager.Player.Index = PlayerIndex.One;
				screenManager.SwapScreen(ScreenManager.LOGOSCREEN, ScreenManager.MAINMENUSCREEN);
			}
			base.HandleInput();
		}
		

        /// <summary>
        /// Updates the state of this screen
        /// </summary>
        /// <param name="gameTime">Snapshot of timing values</param>
		public override void Update(GameTime gameTime)
		{
			HandleInput();
            // The theme starts on the first update only, and the flag stops the song from
            // restarting every frame.
            if (!alreadyPlayed)
            {
                alreadyPlayed = true;
                screenManager.AudioManager.PlaySong("theme", true);
            }
			base.Update(gameTime);
		}


        /// <summary>
        /// Draws the content of this screen
        /// </summary>
        /// <param name="spriteBatch">A spritebatch object to control the drawing of children</param>
		public override void Draw(SpriteBatch spriteBatch)
        {
            spriteBatch.Begin();
            // The logo is stretched to fill the whole viewport and ignores the title-safe area.
            splashScreen.Draw(spriteBatch, 0, 0, screenManager.ScreenWidth, screenManager.ScreenHeight,
                new Color(Color.White, (byte)alphaValue));
            spriteBatch.End();
        }
    }
}
