/*
 * Shows a full-screen instructions image and returns to the main menu when A or B is pressed. It
 * starts hidden, so the screen manager must make it active before any button is acted on. Update
 * polls input each frame before running the base update.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace MouseMaze
{
    /// <summary>
    /// Basically an About Screen
    /// </summary>
    class HowToPlayScreen : Screen
    {
        Sprite howToScreen;

        public HowToPlayScreen(ScreenManager screenManager)
        {
            this.screenManager = screenManager;
            currentScreenState = ScreenState.Hidden;
            howToScreen = new Sprite();
        }

        public override void LoadContent()
        {
            howToScreen.LoadContent(screenManager.Game.Content, "HowToPlay");
        }

        /// <summary>
        /// When A or B is pressed, player switches off this screen and goes back to main menu screen
        /// </summary>
        public override void HandleInput()
        {
            // Buttons are acted on only while the screen is fully active.
            if (currentScreenState != ScreenState.Active) return;

            // A and B lead to the same swap, so either one leaves the screen.
            if (screenManager.Input.ButtonPressed(screenManager.Player.Index, Buttons.A)){
                screenManager.SwapScreen(ScreenManager.HOWTOPLAYSCREEN, ScreenManager.MAINMENUSCREEN);
            }

            if (screenManager.Input.ButtonPressed(screenManager.Player.Index, Buttons.B)){
                screenManager.SwapScreen(ScreenManager.HOWTOPLAYSCREEN, ScreenManager.MAINMENUSCREEN);
            }

            base.HandleInput();
        }

        public override void Update(GameTime gameTime)
        {


            HandleInput();
            base.Update(gameTime);
        }


        public override void Draw(SpriteBatch spriteBatch)
        {
            spriteBatch.Begin();
            // The image is stretched over the whole screen, and alphaValue is truncated to a byte
            // to fade it.
            howToScreen.Draw(spriteBatch, 0, 0, screenManager.ScreenWidth, screenManager.ScreenHeight,
                 new Color(Color.White, (byte)alphaValue));
            spriteBatch.End();
        }
    }
}
