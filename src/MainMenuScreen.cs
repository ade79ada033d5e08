/*
 * Runs the title menu, a list the player moves through with the arrow keys, the D-pad or either
 * thumbstick and confirms with Enter or Start. Update calls HandleInput each frame, which acts
 * only while the screen is active. It moves selectedEntry with wrap-around, then acts on the
 * choice by swapping, covering or replacing screens through the ScreenManager. The menu depends on
 * Guide.IsTrialMode: the Purchase entry exists only in the trial. In the trial, Update also sends
 * a player past level 3 to the purchase screen. Draw lays the entries out from safeArea and marks
 * the selected one with a rotated mouse sprite.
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
    public class MainMenuScreen : Screen
    {
        /// <summary>
        /// Entries in display order; each ID matches the HandleSelection case that acts on it.
        /// Index 3 is Purchase until Update removes it; after that, Quit Game moves to index 3.
        /// </summary>
        public List<MenuEntry> menuEntries;

        /// <summary>
        /// Index into menuEntries, kept within 0..Count-1 by the wrap checks in HandleInputUp and
        /// HandleInputDown.
        /// </summary>
        public int selectedEntry;
        public int selection;

        /// <summary>
        /// Per-direction frame counters for a held thumbstick; see HandleInputUp.
        /// </summary>
        public int thumbStickTimerUp;
        public int thumbStickTimerDown;

        /// <summary>
        /// Stops the theme from being started again on every Update of this instance.
        /// </summary>
        private bool alreadyPlayed = false;

        public Sprite title;
        public Sprite mouseCursor;
        public Sprite backing;
        public Sprite purchaseOverlay;

        public MainMenuScreen(ScreenManager screenManager)
        {
            this.screenManager = screenManager;
            currentScreenState = ScreenState.Hidden;
            menuEntries = new List<MenuEntry>();

            menuEntries.Add(new MenuEntry(0, "Play Game"));
            menuEntries.Add(new MenuEntry(1, "How To Play"));
            menuEntries.Add(new MenuEntry(2, "Credits"));
            menuEntries.Add(new MenuEntry(3, "Purchase"));
            menuEntries.Add(new MenuEntry(4, "Quit Game"));

            title = new Sprite();
            backing = new Sprite();
            purchaseOverlay = new Sprite();
            mouseCursor = new Sprite(2, 4, 30, 53, 8, 11);
            // The cursor is turned 90 degrees, converted to radians as XNA rotations expect.
            mouseCursor.Rotation = MathHelper.ToRadians(90);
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
            // Covered or hidden menus ignore every press, so nothing moves or fires unless this
            // screen is active.
            if (currentScreenState != ScreenState.Active) return;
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

            // A held stick repeats instead of stepping once. When the stick is idle the timer
            // rests at 15, so the first frame past 0.2 upward takes it to 16 and moves at once.
            // The timer then restarts at 0 and needs 16 more frames of holding for each further
            // step. Either stick counts, and the D-pad and the stick can both step in the same
            // frame.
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

            // Wraps from the top to the last entry; with five entries, Up at 0 gives 4.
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

            // Mirrors the upward repeat for a stick pushed below -0.2.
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

            // Wraps from the bottom to the first entry. Because this runs on every active
            // HandleInput, it also brings an index left past the end by the removal in Update back
            // to 0.
            if (selectedEntry > menuEntries.Count - 1)
            {
                selectedEntry = 0;
            }
        }

        private void HandleSelection()
        {
            if (currentScreenState != ScreenState.Active) return;
            // The two branches differ only from index 3 on. The full game's list has no Purchase
            // entry, so Quit Game is case 3 there; in the trial, Purchase is 3 and Quit Game is 4.
            if (!Guide.IsTrialMode)
            {
                // Check for Selection
                if (screenManager.Input.keyPressed(Keys.Enter) || screenManager.Input.ButtonPressed(screenManager.Player.Index, Buttons.Start))
                {
                    switch (selectedEntry)
                    {
                        // This relates to ID in menu entries, the switch doesn't like if its not a constant and it has to
                        // be in sequence
                        case 0:
                            screenManager.SwapScreen(ScreenManager.MAINMENUSCREEN, ScreenManager.SINGLEPLAYERMENUSCREEN);
                            break;
                        case 1:
                            screenManager.SwapScreen(ScreenManager.MAINMENUSCREEN, ScreenManager.HOWTOPLAYSCREEN);
                            break;
                        case 2:
                            // Credits gets a new screen object each time it is chosen, registered
                            // under its key before the swap.
                            screenManager.ReplaceScreen(new CreditsScreen(screenManager), ScreenManager.CREDITSSCREEN);
                            screenManager.SwapScreen(ScreenManager.MAINMENUSCREEN, ScreenManager.CREDITSSCREEN);
                            break;
                        case 3:
                            // Quit Game covers the menu with the exit screen instead of swapping
                            // it out.
                            screenManager.CoverScreen(ScreenManager.MAINMENUSCREEN, ScreenManager.EXITGAMESCREEN);
                            break;
                    }
                }
            }
            else
            {
                // Check for Selection
                if (screenManager.Input.keyPressed(Keys.Enter) || screenManager.Input.ButtonPressed(screenManager.Player.Index, Buttons.Start))
                {
                    switch (selectedEntry)
                    {
                        // This relates to ID in menu entries, the switch doesn't like if its not a constant and it has to
                        // be in sequence
                        case 0:
                            screenManager.SwapScreen(ScreenManager.MAINMENUSCREEN, ScreenManager.SINGLEPLAYERMENUSCREEN);
                            break;
                        case 1:
                            screenManager.SwapScreen(ScreenManager.MAINMENUSCREEN, ScreenManager.HOWTOPLAYSCREEN);
                            break;
                        case 2:
                            screenManager.ReplaceScreen(new CreditsScreen(screenManager), ScreenManager.CREDITSSCREEN);
                            screenManager.SwapScreen(ScreenManager.MAINMENUSCREEN, ScreenManager.CREDITSSCREEN);
                            break;
                        case 3:
                            try
                            {
                                // If opening the marketplace for this player throws any exception,
                                // the sign-in guide is shown instead, with one pane and online
                                // profiles only.
                                Guide.ShowMarketplace(screenManager.Player.Index);
                            }
                            catch
                            {
                                Guide.ShowSignIn(1, true);
                            }
                            break;
                        case 4:
                            screenManager.CoverScreen(ScreenManager.MAINMENUSCREEN, ScreenManager.EXITGAMESCREEN);
                            break;
                    }
                }
            }
        }

        public override void Update(GameTime gameTime)
        {
            // Once the game is no longer a trial, removes the purchase entry
            if (!Guide.IsTrialMode && menuEntries[3].EntryText == "Purchase")
            {
                menuEntries.RemoveAt(3);
            }
            // Detects if trial is done, current screen state is active, and current data says we are
            // at level 4 (first non trial level), it will then load the purchase game screen and go back
            // to level 1
            if (currentScreenState == ScreenState.Active && Guide.IsTrialMode && screenManager.CurrentData.Level > 3)
            {
                // Setting Level to 0 makes this check false on the next frame, so the purchase
                // screen is covered in only once each time the level passes 3.
                screenManager.CurrentData.Level = 0;
                screenManager.CoverScreen(ScreenManager.MAINMENUSCREEN, ScreenManager.PURCHASEGAMESCREEN);
            }
            HandleInput();
            mouseCursor.Update(gameTime);
            if (!alreadyPlayed)
            {
                alreadyPlayed = true;
                screenManager.AudioManager.PlaySong("theme", true);
            }
            base.Update(gameTime);
        }

        public override void Draw(SpriteBatch spriteBatch)
        {
            spriteBatch.Begin();

            // The backing fills the whole screen and the title image is stretched over the safe
            // area. Every colour uses alphaValue as its alpha, so all parts share one
            // transparency.
            backing.Draw(spriteBatch, new Rectangle(0, 0, screenManager.ScreenWidth, screenManager.ScreenHeight), new Color(Color.White, (byte)alphaValue));
            title.Draw(spriteBatch, screenManager.safeArea, new Color(Color.White, (byte)alphaValue));

            for (int i = 0; i < menuEntries.Count(); i++)
            {
                // The selected entry is drawn black with the cursor beside it; the others are
                // drawn grey.
                if (i == selectedEntry)
                {
                    // Draws the menu entries
                    screenManager.GameText.Draw(menuEntries[i].EntryText, new Vector2(screenManager.safeArea.Right * 0.6875f, ScreenManager.ScreenHeight * 0.25f + i * screenManager.GameText.Font.LineSpacing), new Color(Color.Black, (byte)alphaValue));
                    // Entries start at 11/16 of the safe area's right edge and a quarter of the
                    // way down the screen, one font line apart; the cursor sits 30 left of and 30
                    // below its entry. With a right edge of 1280, a height of 720 and a line
                    // spacing of 40, entry 2 is drawn at (880, 260) and the cursor at (850, 290).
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
