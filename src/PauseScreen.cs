/*
 * Shows the pause menu over a running game with three choices: resume, save, or quit to the main
 * menu. Update calls HandleInput, which acts only while the screen is Active. It runs the up, down
 * and selection handlers in that order on the shared selectedEntry index that Draw reads. Resuming
 * swaps back to the screen index in coveringScreen. Saving and quitting each build a fresh target
 * screen with ReplaceScreen before SwapScreen moves to it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;

namespace MouseMaze
{

    public class PauseScreen : Screen
    {

        /// <summary>
        /// Starts at 3, one past the last entry, so Draw highlights nothing until the first active
        /// update. That update always brings it into range: an Up press gives 2, and otherwise
        /// HandleInputDown's wrap check gives 0.
        /// </summary>
        public int selectedEntry = 3;
        public List<MenuEntry> menuEntries;
        public int selection;
        public Sprite mouseCursor;
        public Sprite pauseBackground;
        public int thumbStickTimerUp;
        public int thumbStickTimerDown;

        public PauseScreen(ScreenManager screenManager)
        {
            this.screenManager = screenManager;
            this.menuEntries = new List<MenuEntry>();
            this.menuEntries.Add(new MenuEntry(0, "Return to Game"));
            this.menuEntries.Add(new MenuEntry(1, "Save Game"));
            this.menuEntries.Add(new MenuEntry(2, "Quit to Menu"));
            this.currentScreenState = ScreenState.Hidden;
            this.mouseCursor = new Sprite(2, 4, 30, 53, 8, 11f);
            this.mouseCursor.Rotation = MathHelper.ToRadians(90f);
            this.pauseBackground = new Sprite();

        }

        public override void LoadContent()
        {
            this.mouseCursor.LoadContent(this.screenManager.Content, "mouseSprite");
            this.pauseBackground.LoadContent(this.screenManager.Content, "PauseGame");
            base.LoadContent();
        }

        public override void HandleInput()
        {
            if (this.currentScreenState == ScreenState.Active)
            {
                // B resumes the game, the same as the Return to Game entry.
                if (this.screenManager.Input.ButtonPressed(this.screenManager.Player.Index, Buttons.B))
                    this.screenManager.SwapScreen(ScreenManager.PAUSESCREEN, this.coveringScreen);
                HandleInputUp();
                HandleInputDown();
                HandleSelection();
            }
        }

        public void HandleInputUp()
        {
            if (this.screenManager.Input.keyPressed(Keys.Up) || this.screenManager.Input.ButtonPressed(this.screenManager.Player.Index, Buttons.DPadUp))
            {
                this.selectedEntry--;
            }

            // Stick auto-repeat: after a release the counter waits at 15, so the first held update
            // moves at once. After that, a move comes every 16 held updates.
            if (this.screenManager.Input.ThumbStickPositionY(this.screenManager.Player.Index, true) > 0.2f
            || this.screenManager.Input.ThumbStickPositionY(this.screenManager.Player.Index, false) > 0.2f)
            {
                this.thumbStickTimerUp++;
                if (this.thumbStickTimerUp > 15)
                {
                    this.selectedEntry--;
                    thumbStickTimerUp = 0;
                }

            }
            else
            {
                this.thumbStickTimerUp = 15;
            }

            // Any negative index wraps to the last entry, Quit to Menu.
            if (this.selectedEntry < 0)
            {
                this.selectedEntry = this.menuEntries.Count - 1;
            }
        }

        public void HandleInputDown()
        {
            if (this.screenManager.Input.keyPressed(Keys.Down) || this.screenManager.Input.ButtonPressed(this.screenManager.Player.Index, Buttons.DPadDown))
            {
                this.selectedEntry++;
            }

            if (this.screenManager.Input.ThumbStickPositionY(this.screenManager.Player.Index, true) < -0.2f
            || this.screenManager.Input.ThumbStickPositionY(this.screenManager.Player.Index, false) < -0.2f)
            {
                this.thumbStickTimerDown++;
                if (this.thumbStickTimerDown > 15)
                {
                    this.selectedEntry++;
                    thumbStickTimerDown = 0;
                }

            }
            else
            {
                this.thumbStickTimerDown = 15;
            }

            // Wrap check: Down on Quit to Menu gives 3, which resets to 0. The same check also
            // pulls the starting value of 3 into range.
            if (this.selectedEntry > menuEntries.Count - 1)
            {
                this.selectedEntry = 0;
            }
        }

        private void HandleSelection()
        {
            if (this.screenManager.Input.keyPressed(Keys.Enter) || this.screenManager.Input.ButtonPressed(this.screenManager.Player.Index, Buttons.A))
            {
                switch (this.selectedEntry)
                {
                    case 0:
                        this.screenManager.SwapScreen(ScreenManager.PAUSESCREEN,
                        this.coveringScreen);

                        break;
                    case 1:
                        // Save Game puts a new SaveGameScreen in its slot and swaps to it. It then
                        // gives that new instance this screen's coveringScreen, so both hold the
                        // same covered screen index.
                        this.screenManager.ReplaceScreen(new SaveGameScreen(this.screenManager),
                        ScreenManager.SAVEGAMESCREEN);
                        this.screenManager.SwapScreen(ScreenManager.PAUSESCREEN, ScreenManager.SAVEGAMESCREEN);
                        this.screenManager.Screens[ScreenManager.SAVEGAMESCREEN].CoveringScreen
                            = this.coveringScreen;
                        break;
                    case 2:
                        // Quit to Menu puts a new MainMenuScreen in its slot and swaps to it. It
                        // also sets the covered screen at coveringScreen to TransitionOff, so that
                        // screen starts its own exit along with the pause screen.
                        this.screenManager.ReplaceScreen(new MainMenuScreen(this.ScreenManager),
                        ScreenManager.MAINMENUSCREEN);
                        this.screenManager.SwapScreen(ScreenManager.PAUSESCREEN, ScreenManager.MAINMENUSCREEN);
                        this.screenManager.Screens[this.coveringScreen].CurrentScreenState = ScreenState.TransitionOff;
                        break;
                }
            }
        }

        public override void Update(GameTime gameTime)
        {
            this.HandleInput();

            base.Update(gameTime);
        }

        public override void Draw(SpriteBatch spriteBatch)
        {
            spriteBatch.Begin();

            // The background, text and cursor all use alphaValue as their alpha, so they fade
            // together.
            this.pauseBackground.Draw(spriteBatch, this.ScreenManager.ScreenCenter, new Color(Color.White,
                (byte)this.alphaValue));

            // Entries stack downward 40 pixels apart from screen center, so index order matches
            // top-to-bottom order. For example, with center Y at 360, Save Game is drawn at Y 400
            // and its cursor at Y 428.
            for (int i = 0; i < menuEntries.Count(); i++)
            {
                if (i == selectedEntry)
                {
                    this.screenManager.GameText.Draw(this.menuEntries[i].EntryText, new Vector2(this.ScreenManager.ScreenCenter.X - 90,
                        this.ScreenManager.ScreenCenter.Y + 40 * i), new Color(Color.Black,
                            (byte)this.alphaValue));
                    this.mouseCursor.Position = new Vector2(this.ScreenManager.ScreenCenter.X - 120,
                        this.ScreenManager.ScreenCenter.Y + 40 * i + 28);
                    this.mouseCursor.Draw(spriteBatch, new Color(Color.White,
                        (byte)this.alphaValue));
                    continue;
                }
                this.screenManager.GameText.Draw(this.menuEntries[i].EntryText, new Vector2(this.ScreenManager.ScreenCenter.X - 90,
                    this.ScreenManager.ScreenCenter.Y + 40 * i), new Color(Color.Gray,
                        (byte)this.alphaValue));
            }

            spriteBatch.End();
        }

    }
}
