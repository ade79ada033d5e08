/*
 * Runs the single-player menu with New Game, Load Game and Back, drawn over the same backing and
 * title images as the main menu. Update calls HandleInput each frame, which does nothing unless
 * the screen is active. When active, it moves selectedEntry with wrap-around, acts on Enter or
 * Start, and then checks B. New Game resets the stored level and moves to a newly built
 * character-select screen. Load Game covers this screen with the load screen, and Back or B swaps
 * to the main menu.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.GamerServices;

namespace MouseMaze
{
    public class SinglePlayerMenuScreen : Screen
    {
        /// <summary>
        /// Three entries whose IDs 0..2 match the cases in HandleSelection.
        /// </summary>
        public List<MenuEntry> menuEntries;

        public int selectedEntry;
        public int selection;

        /// <summary>
        /// Per-direction counters for a held thumbstick. The idle value is 15, so the first push
        /// steps at once and holding repeats every 16 updates.
        /// </summary>
        public int thumbStickTimerUp;
        public int thumbStickTimerDown;

        public Sprite title;
        public Sprite mouseCursor;
        public Sprite backing;

        public SinglePlayerMenuScreen(ScreenManager screenManager)
        {
            this.screenManager = screenManager;
            menuEntries = new List<MenuEntry>();

            title = new Sprite();
            mouseCursor = new Sprite(2, 4, 30, 53, 8, 11);
            mouseCursor.Rotation = MathHelper.ToRadians(90);
            backing = new Sprite();

            menuEntries.Add(new MenuEntry(0, "New Game"));
            menuEntries.Add(new MenuEntry(1, "Load Game"));
            menuEntries.Add(new MenuEntry(2, "Back"));

            currentScreenState = ScreenState.Hidden;
        }

        public override void LoadContent()
        {
            title.LoadContent(screenManager.Content, "Title Screen");
            mouseCursor.LoadContent(screenManager.Content, "mouseSprite");
            backing.LoadContent(screenManager.Content, "WhiteBackground");

            base.LoadContent();
        }

        public override void HandleInput()
        {
            // The screen ignores all input while it is hidden or covered.
            if (currentScreenState != ScreenState.Active) return;
            HandleInputUp();
            HandleInputDown();

            // B is read after the selection, in the same call.
            HandleSelection();

            // Check for backing out
            if (screenManager.Input.ButtonPressed(screenManager.Player.Index, Buttons.B))
                screenManager.SwapScreen(ScreenManager.SINGLEPLAYERMENUSCREEN, ScreenManager.MAINMENUSCREEN);
        }

        public void HandleInputUp()
        {
            // Correct selected entry, this is since we can wrap it around like a loop
            if (screenManager.Input.keyPressed(Keys.Up) || screenManager.Input.ButtonPressed(screenManager.Player.Index, Buttons.DPadUp))
            {
                selectedEntry--;
            }

            // Either stick above 0.2 counts. From the idle 15 the timer reaches 16 on the first
            // frame and steps, then restarts at 0.
            if (screenManager.Input.ThumbStickPositionY(screenManager.Player.Index, true) > 0.2f || screenManager.Input.ThumbStickPositionY(screenManager.Player.Index, false) > 0.2f)
            {
                thumbStickTimerUp++;
                if (thumbStickTimerUp > 15)
                {
                    selectedEntry--;
                    thumbStickTimerUp = 0;
                }
            }
            else
            {
                thumbStickTimerUp = 15;
            }

            // Up at 0 wraps to 2, the last of three entries.
            if (selectedEntry < 0)
            {
                selectedEntry = menuEntries.Count - 1;
            }
        }

        public void HandleInputDown()
        {
            // Correct selected entry, this is since we can wrap it around like a loop
            if (screenManager.Input.keyPressed(Keys.Down) || screenManager.Input.ButtonPressed(screenManager.Player.Index, Buttons.DPadDown))
            {
                selectedEntry++;
            }

            // The same repeat applies downward, for a stick below -0.2.
            if (screenManager.Input.ThumbStickPositionY(screenManager.Player.Index, true) < -0.2f || screenManager.Input.ThumbStickPositionY(screenManager.Player.Index, false) < -0.2f)
            {
                thumbStickTimerDown++;
                if (thumbStickTimerDown > 15)
                {
                    selectedEntry++;
                    thumbStickTimerDown = 0;
                }
            }
            else
            {
                thumbStickTimerDown = 15;
            }

            // Down past 2 wraps to 0.
            if (selectedEntry > menuEntries.Count - 1)
            {
                selectedEntry = 0;
            }
        }

        private void HandleSelection()
        {
            // Check for Selection
            if (screenManager.Input.keyPressed(Keys.Enter) || screenManager.Input.ButtonPressed(screenManager.Player.Index, Buttons.Start))
            {
                switch (selectedEntry)
                {
                    // This relates to ID in menu entries, the switch doesn't like if its not a constant and it has to
                    // be in sequence
                    case 0:
                        // The stored level is cleared before a fresh character-select screen is
                        // registered and swapped in, so a new run starts from level 0 and not from
                        // any level reached earlier.
                        screenManager.CurrentData.Level = 0;
                        screenManager.ReplaceScreen(new CharacterSelectScreen(screenManager), ScreenManager.CHARACTERSELECTSCREEN);
                        screenManager.SwapScreen(ScreenManager.SINGLEPLAYERMENUSCREEN, ScreenManager.CHARACTERSELECTSCREEN);
                        break;
                    case 1:
                        // Load Game covers this menu instead of swapping it out.
                        screenManager.CoverScreen(ScreenManager.SINGLEPLAYERMENUSCREEN, ScreenManager.LOADGAMESCREEN);
                        break;
                    case 2:
                        // Back does the same as the B button.
                        screenManager.SwapScreen(ScreenManager.SINGLEPLAYERMENUSCREEN, ScreenManager.MAINMENUSCREEN);
                        break;
                }
            }
        }

        public override void Update(GameTime gameTime)
        {
            HandleInput();
            mouseCursor.Update(gameTime);
            base.Update(gameTime);
        }

        public override void Draw(SpriteBatch spriteBatch)
        {
            spriteBatch.Begin();

            // The backing and title match the main menu: the backing fills the screen and the
            // title is stretched over safeArea, both with alphaValue as alpha.
            backing.Draw(spriteBatch, new Rectangle(0, 0, screenManager.ScreenWidth, screenManager.ScreenHeight), new Color(Color.White, (byte)alphaValue));
            title.Draw(spriteBatch, screenManager.safeArea, new Color(Color.White, (byte)alphaValue));

            for (int i = 0; i < menuEntries.Count(); i++)
            {
                if (i == selectedEntry)
                {
                    // Draws the menu entries
                    screenManager.GameText.Draw(menuEntries[i].EntryText, new Vector2(screenManager.safeArea.Right * 0.6875f, ScreenManager.ScreenHeight * 0.25f + i * screenManager.GameText.Font.LineSpacing), new Color(Color.Black, (byte)alphaValue));
                    // Uses the same layout as the main menu. Entries start at 11/16 of
                    // safeArea.Right and a quarter of the way down the screen, one line apart, and
                    // the cursor sits 30 left of and 30 below its entry. With a right edge of
                    // 1280, a height of 720 and a spacing of 40, Back (entry 2) is at (880, 260)
                    // and the cursor at (850, 290).
                    mouseCursor.Position = new Vector2(screenManager.safeArea.Right * 0.6875f - 30, ScreenManager.ScreenHeight * 0.25f + i * screenManager.GameText.Font.LineSpacing + 30);
                    mouseCursor.Draw(spriteBatch, new Color(Color.White, (byte)alphaValue));
                }
                else
                {
                    // Draws the menu entries
                    screenManager.GameText.Draw(menuEntries[i].EntryText, new Vector2(screenManager.safeArea.Right * 0.6875f, ScreenManager.ScreenHeight * 0.25f + i * screenManager.GameText.Font.LineSpacing), new Color(Color.Gray, (byte)alphaValue));
                }
            }

            spriteBatch.End();
        }
    }
}
