/*
 * Scrolls a credits image upward one pixel per update and returns to the main menu when the image
 * has left the top of the screen or when the player presses B. The screen starts hidden. On its
 * first active update it starts the theme song, and it draws the image with the fade alpha held by
 * its base screen.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;
using Microsoft.Xna.Framework.Content;

namespace MouseMaze
{
    class CreditsScreen : Screen
    {
        private Sprite credits;
        /// <summary>
        /// Set on the first active update and never cleared, so the theme starts only once for each
        /// instance of this screen.
        /// </summary>
        private bool alreadyPlayed = false;
        public CreditsScreen(ScreenManager screenManager)
        {
            this.screenManager = screenManager;
            this.currentScreenState = ScreenState.Hidden;
            this.credits = new Sprite();
            // Starts the image below the visible area; Update replaces X with the screen centre on
            // every call.
            this.credits.SetPosition(0, 1440);
        }
        public override void LoadContent()
        {
            credits.LoadContent(screenManager.Game.Content, "credits");
        }
        public override void HandleInput()
        {
            // Input is ignored unless the screen is fully active, so a B press during a fade does
            // nothing.
            if (currentScreenState != ScreenState.Active)
                return;
            if (screenManager.Input.ButtonPressed(screenManager.Player.Index, Buttons.B))
            {
                screenManager.SwapScreen(ScreenManager.CREDITSSCREEN, ScreenManager.MAINMENUSCREEN);
            }
            base.HandleInput();
        }
        public override void Update(GameTime gameTime)
        {
            this.HandleInput();
            // Moves the image up one pixel on every call, whatever the screen state. Starting from
            // Y 1440, it passes -720 after 2161 calls.
            this.credits.SetPosition(screenManager.ScreenCenter.X, credits.Position.Y - 1);
            if (CurrentScreenState == ScreenState.Active && !alreadyPlayed)
            {
                alreadyPlayed = true;
                screenManager.AudioManager.PlaySong("theme");
            }
            // Once Y reaches -721 the image has scrolled past the top, and the screen swaps back
            // exactly as a B press would.
            if (this.credits.Position.Y < -720)
                screenManager.SwapScreen(ScreenManager.CREDITSSCREEN, ScreenManager.MAINMENUSCREEN);
            base.Update(gameTime);
        }
        public override void Draw(SpriteBatch spriteBatch)
        {
            spriteBatch.Begin();
            credits.Draw(screenManager.SpriteBatch, new Color( Color.White, (byte)alphaValue));
            spriteBatch.End();
        }
    }
}
