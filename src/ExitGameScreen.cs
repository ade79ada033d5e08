/*
 * Shows a two-entry quit confirmation over another screen and lets one player choose with
 * keyboard, D-pad or thumbstick. Update calls HandleInput, which acts only while the screen is
 * Active. It runs HandleInputUp, HandleInputDown and then HandleSelection, so a confirm press acts
 * on an index already moved in the same update. Draw reads the shared selectedEntry index to
 * highlight an entry and place the cursor beside it. Leaving swaps back to the screen index held
 * in coveringScreen, while choosing quit ends the game.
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

    public class ExitGameScreen : Screen
    {

        /// <summary>
        /// Starts at 1, Return to Menu, so confirming without moving goes back instead of quitting.
        /// </summary>
        public int selectedEntry = 1;
        public List<MenuEntry> menuEntries;
        public int selection;
        public int thumbStickTimerUp;
        public int thumbStickTimerDown;
        private Sprite confirmation;
        private Sprite mouseCursor;
        public ExitGameScreen(ScreenManager screenManager)
        {
            this.screenManager = screenManager;
            this.menuEntries = new List<MenuEntry>();
            this.menuEntries.Add(new MenuEntry(0, "Quit Game"));
            this.menuEntries.Add(new MenuEntry(1, "Return to Menu"));
            this.currentScreenState = ScreenState.Hidden;
            this.confirmation = new Sprite();
            this.mouseCursor = new Sprite(2, 4, 30, 53, 8, 11f);
            this.mouseCursor.Rotation = MathHelper.ToRadians(90f);

        }

        public override void LoadContent()
        {
            this.confirmation.LoadContent(this.screenManager.Content, "border");
            this.mouseCursor.LoadContent(this.screenManager.Content, "mouseSprite");
            base.LoadContent();
        }

        public override void HandleInput()
        {
            if (this.currentScreenState == ScreenState.Active)
            {
                // B goes back to the screen index in coveringScreen, the same target as the Return
                // to Menu entry.
                if (this.screenManager.Input.ButtonPressed(this.screenManager.Player.Index, Buttons.B))
                    this.screenManager.SwapScreen(ScreenManager.EXITGAMESCREEN, this.coveringScreen);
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

            // Holding either stick reading past 0.2 auto-repeats. After a release the counter sits
            // at 15, so the first held update lifts it to 16 and moves at once. The reset to 0
            // then makes each later move wait 16 more held updates.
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

            // Any negative index wraps to the last entry. For example, a key press and a stick
            // move in one update take 0 to -2, which becomes 1.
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
                    // Index 0 is Quit Game and ends the whole game through Game.Exit. Index 1 does
                    // the same as the B button.
                    case 0:
                        this.screenManager.Game.Exit();
                        break;
                    case 1:
                        this.screenManager.SwapScreen(ScreenManager.EXITGAMESCREEN,
                        this.coveringScreen);
                        break;
                }
            }
        }

        public override void Update(GameTime gameTime)
        {
            this.HandleInput();
            this.mouseCursor.Update(gameTime);
            base.Update(gameTime);
        }

        public override void Draw(SpriteBatch spriteBatch)
        {
            spriteBatch.Begin();
            // Every element takes alphaValue as its alpha byte, so the border, text and cursor
            // fade together.
            this.confirmation.Draw(spriteBatch, this.ScreenManager.ScreenCenter, new Color(Color.White,
                (byte)this.alphaValue));


            // Each entry is drawn 60 pixels higher than the one before, so index 0 sits at screen
            // center and index 1 above it. The selected entry is black and the others are gray.
            for (int i = 0; i < menuEntries.Count(); i++)
            {
                if (i == selectedEntry)
                {
                    this.screenManager.GameText.Draw(this.menuEntries[i].EntryText, new Vector2(this.ScreenManager.ScreenCenter.X - 90,
                        this.ScreenManager.ScreenCenter.Y - 60 * i), new Color(Color.Black,
                            (byte)this.alphaValue));
                    // The cursor goes 120 pixels left of center and 28 pixels below the selected
                    // entry's text position. For example, with the center at (640, 360), entry 1
                    // puts it at (520, 328).
                    this.mouseCursor.Position = new Vector2(this.ScreenManager.ScreenCenter.X - 120,
                        this.ScreenManager.ScreenCenter.Y - 60 * i + 28);
                    this.mouseCursor.Draw(spriteBatch, new Color(Color.White,
                        (byte)this.alphaValue));
                    continue;
                }
                this.screenManager.GameText.Draw(this.menuEntries[i].EntryText, new Vector2(this.ScreenManager.ScreenCenter.X - 90,
                    this.ScreenManager.ScreenCenter.Y - 60 * i), new Color(Color.Gray,
                        (byte)this.alphaValue));
            }

            spriteBatch.End();
        }

    }
}
