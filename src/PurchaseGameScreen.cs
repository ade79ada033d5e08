/*
 * Shows a purchase prompt with two choices, opening the marketplace or going back, over a
 * confirmation image at the centre of the screen. Navigation follows the same wrap-around and
 * thumbstick-repeat scheme as the other menus, and Update runs it only while the screen is active.
 * Both B and Return to Menu swap this screen for the one named by the inherited coveringScreen
 * field. Purchase Game opens the marketplace for the current player and shows sign-in instead if
 * that throws.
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
    public class PurchaseGameScreen : Screen
    {
        /// <summary>
        /// Two entries, whose IDs 0 and 1 match the cases of HandleSelection.
        /// </summary>
        public List<MenuEntry> menuEntries;

        public int selectedEntry;
        public int selection;

        /// <summary>
        /// Frame counters for a held thumbstick. Their idle value is 15, so the first push moves at
        /// once.
        /// </summary>
        public int thumbStickTimerUp;
        public int thumbStickTimerDown;

        // Sprite loading
        private Sprite confirmation;
        private Sprite mouseCursor;

        public PurchaseGameScreen(ScreenManager screenManager)
        {
            this.screenManager = screenManager;
            menuEntries = new List<MenuEntry>();

            menuEntries.Add(new MenuEntry(0, "Purchase Game"));
            menuEntries.Add(new MenuEntry(1, "Return to Menu"));

            currentScreenState = ScreenState.Hidden;

            confirmation = new Sprite();
            mouseCursor = new Sprite(2, 4, 30, 53, 8, 11);
            mouseCursor.Rotation = MathHelper.ToRadians(90);
        }

        public override void LoadContent()
        {
            confirmation.LoadContent(screenManager.Content, "Purchase");
            mouseCursor.LoadContent(screenManager.Content, "mouseSprite");

            base.LoadContent();
        }

        public override void HandleInput()
        {
            // An inactive screen ignores all input, including B.
            if (currentScreenState != ScreenState.Active) return;

            // Check for backing out
            if (screenManager.Input.ButtonPressed(screenManager.Player.Index, Buttons.B))
                screenManager.SwapScreen(ScreenManager.PURCHASEGAMESCREEN, coveringScreen);

            // B is checked first, but the navigation and selection below still run in the same
            // call.
            HandleInputUp();
            HandleInputDown();

            HandleSelection();
        }

        public void HandleInputUp()
        {
            // Correct selected entry, this is since we can wrap it around like a loop
            if (screenManager.Input.keyPressed(Keys.Up) || screenManager.Input.ButtonPressed(screenManager.Player.Index, Buttons.DPadUp))
            {
                selectedEntry--;
            }

            // While the stick is held past 0.2, the timer counts up from its idle 15. Reaching 16
            // steps once and restarts the timer at 0, so a held stick moves every 16 updates.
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

            // With two entries, Up at 0 wraps to 1.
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

            // Down past 1 wraps to 0.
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
                        // Opening the marketplace can throw; on any exception, the sign-in guide
                        // is shown instead, with one pane and online profiles only.
                        try
                        {
                            Guide.ShowMarketplace(screenManager.Player.Index);
                        }
                        catch
                        {
                            Guide.ShowSignIn(1, true);
                        }
                        break;
                    case 1:
                        // Does the same swap as the B button.
                        screenManager.SwapScreen(ScreenManager.PURCHASEGAMESCREEN, coveringScreen);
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

            // The confirmation image is drawn at ScreenCenter. The entries then sit 90 left of
            // centre, 40 apart, starting on the centre line.
            confirmation.Draw(spriteBatch, ScreenManager.ScreenCenter, new Color(Color.White, (byte)alphaValue));

            for (int i = 0; i < menuEntries.Count(); i++)
            {
                if (i == selectedEntry)
                {
                    // Draws the menu entries
                    screenManager.GameText.Draw(menuEntries[i].EntryText, new Vector2(ScreenManager.ScreenCenter.X - 90, ScreenManager.ScreenCenter.Y + (40 * i)), new Color(Color.Black, (byte)alphaValue));
                    // The cursor sits 30 left of its entry and 28 below it. With centre (640,360),
                    // entry 1 is at (550,400) and the cursor at (520,428).
                    mouseCursor.Position = new Vector2(ScreenManager.ScreenCenter.X - 120, ScreenManager.ScreenCenter.Y + (40 * i) + 28);
                    mouseCursor.Draw(spriteBatch, new Color(Color.White, (byte)alphaValue));
                }
                else
                {
                    // Draws the menu entries
                    screenManager.GameText.Draw(menuEntries[i].EntryText, new Vector2(ScreenManager.ScreenCenter.X - 90, ScreenManager.ScreenCenter.Y + (40 * i)), new Color(Color.Gray, (byte)alphaValue));
                }
            }

            spriteBatch.End();
        }
    }
}
