/*
 * Runs a menu where the player picks a difficulty and a mouse colour, then obtains a signed-in
 * profile before starting a single-player game. Each update, HandleInput moves selectedEntry with
 * wrap-around and skips entries 1 and 2. While entry 0 is selected, left and right cycle
 * selectedDifficulty, and confirming a colour sets SelectedColor and IsChosen. While IsChosen is
 * set, Update calls CheckProfile every frame, which opens the sign-in guide if needed and polls an
 * asynchronous profile request. When the request completes, ProfileCompletedCallback writes the
 * choices into the manager's player and game data and switches to a newly built single-player
 * screen.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using System.Diagnostics;

namespace MouseMaze
{
    /// <summary>
    /// Character selection screen, inherits from Screen class
    /// </summary>
    class CharacterSelectScreen : Screen
    {
        #region Members

        /// <summary>
        /// Fixed layout indexed by selectedEntry: 0 is the difficulty label, 1 shows the current
        /// difficulty name, 2 is a blank spacer, 3 to 5 are the colours and 6 is Back; the skip,
        /// wrap and selection logic all depend on these positions.
        /// </summary>
        public List<MenuEntry> menuEntries;
        /// <summary>
        /// Holds the names for difficulties 0 to 2; selectedDifficulty indexes this list and is
        /// stored unchanged as the game's Difficulty value.
        /// </summary>
        public List<MenuEntry> diffEntries;
        public int selectedEntry;
        public int selectedDifficulty;
        public int selection;

        /// <summary>
        /// Per-direction repeat counters for stick input; they rest at 15, so the first tilted
        /// frame moves at once and a held stick repeats every 16 updates.
        /// </summary>
        public int thumbStickTimerUp;
        public int thumbStickTimerDown;
        public int thumbStickTimerLeft;
        public int thumbStickTimerRight;

        public Sprite title;
        public Sprite mouseCursor;
        public Sprite backing;

        public Color SelectedColor;

        public GamerProfile profile;
        public SignedInGamer gamer;
        /// <summary>
        /// Holds the pending BeginGetProfile request; it is cleared if the request fails to start
        /// and once CheckProfile has handled its completion.
        /// </summary>
        private IAsyncResult result =  null;
        /// <summary>
        /// Set when a colour is confirmed; while true, Update keeps running CheckProfile until the
        /// profile arrives or the choice is cancelled.
        /// </summary>
        private bool IsChosen;
        /// <summary>
        /// Stops a second BeginGetProfile from starting while one is pending.
        /// </summary>
        public bool profileCheckRequested = false;
        /// <summary>
        /// Records that the sign-in guide was opened, so a closed guide with still no signed-in
        /// gamer counts as the player declining.
        /// </summary>
        private bool profileShown = false;

        #endregion

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="screenManager"></param>
        public CharacterSelectScreen(ScreenManager screenManager)
        {
            this.screenManager = screenManager;

			menuEntries = new List<MenuEntry>();
            diffEntries = new List<MenuEntry>();
            title = new Sprite();
            mouseCursor = new Sprite(2,4,30,53,8,11.0f);
            mouseCursor.Rotation = MathHelper.ToRadians(90);
            SelectedColor = Color.Gray;
            // This can be null if no one is signed in on this controller; CheckProfile reads the
            // signed-in gamer again before using it.
            gamer = Gamer.SignedInGamers[this.screenManager.Player.Index];
            backing = new Sprite();
            IsChosen = false;

            // Create our menu entries.
			menuEntries.Add(new MenuEntry(0, "Difficulty:"));
			// Placeholder text that HandleSelection overwrites with the current difficulty name
			// while entry 0 is selected.
			menuEntries.Add(new MenuEntry(1, "Easy"));

            diffEntries.Add(new MenuEntry(0, "Easy"));
            diffEntries.Add(new MenuEntry(1, "Medium"));
            diffEntries.Add(new MenuEntry(2, "Hard"));

            menuEntries.Add(new MenuEntry(2, ""));
			menuEntries.Add(new MenuEntry(3, "Gray Mouse"));
			menuEntries.Add(new MenuEntry(4, "Brown Mouse"));
			menuEntries.Add(new MenuEntry(5, "Pink Mouse"));
			menuEntries.Add(new MenuEntry(6, "Back"));
			
			// Set the starting state of the Screen to Hidden
			currentScreenState = ScreenState.Hidden;
        }

		/// <summary>
        /// Loads graphics content for this screen.
        /// </summary>
		public override void LoadContent()
		{
            title.LoadContent(screenManager.Content, "Title Screen");            
            mouseCursor.LoadContent(screenManager.Content, "mouseSprite");
            mouseCursor.Tint = Color.Gray;
            backing.LoadContent(screenManager.Content, "WhiteBackground");            
            base.LoadContent();
		}
		
		/// <summary>
        /// Handle user input
        /// </summary>
		public override void HandleInput()
		{ 
			// Input is ignored while hidden or transitioning, but Update still runs CheckProfile
			// during those states.
			if(currentScreenState != ScreenState.Active)
				return;
			// There is no return after the swap, so the rest of this frame's input is still
			// processed.
			if(screenManager.Input.ButtonPressed(screenManager.Player.Index, Buttons.B))
				screenManager.SwapScreen(ScreenManager.CHARACTERSELECTSCREEN,
				                         ScreenManager.SINGLEPLAYERMENUSCREEN);
			
			// Up runs before down and each applies its own skip rule, so pressing both in one
			// frame leaves the selection where it was, for example 3 → 2 → 0 → 1 → 3.
			HandleInputUp();
			HandleInputDown();
			HandleSelection();			
		}

        /// <summary>
        /// Handles user input for going up through the menu
        /// </summary>
		public void HandleInputUp()
		{
			// Moving up
			if(screenManager.Input.keyPressed(Keys.Up) || screenManager.Input.ButtonPressed(
				screenManager.Player.Index, Buttons.DPadUp))
			{
				selectedEntry--;
			}
			if(screenManager.Input.ThumbStickPositionY(screenManager.Player.Index, true) > 0.2f ||
			        screenManager.Input.ThumbStickPositionY(screenManager.Player.Index, false) > 0.2f)
			{
				thumbStickTimerUp++;
				// With the timer resting at 15, the first tilted frame makes it 16 and moves at
				// once; after the reset to 0, it takes 16 more held frames to move again.
				if(thumbStickTimerUp > 15)
				{
					selectedEntry--;
					thumbStickTimerUp = 0;
				}
			}
			else{
				thumbStickTimerUp = 15;
			}
			
			// Loop back to the end of the menu
			if(selectedEntry < 0)
			{
				// Wrapping from the top lands on Back (index 6); moving up from the first colour
				// gives 2, which the skip rule turns into 0, for example 3 → 2 → 0.
				selectedEntry = menuEntries.Count - 1;
			}
			// Skip non-modifiable menus
			if(selectedEntry == 1 || selectedEntry == 2)
				selectedEntry = 0;
		}

        /// <summary>
        /// Handles user input for going down the menu
        /// </summary>
        public void HandleInputDown()
        {
			// Moving down
			if(screenManager.Input.keyPressed(Keys.Down) || screenManager.Input.ButtonPressed(
				screenManager.Player.Index, Buttons.DPadDown))
			{
				selectedEntry++;
			}
			if(screenManager.Input.ThumbStickPositionY(screenManager.Player.Index, true) < -0.2f ||
			        screenManager.Input.ThumbStickPositionY(screenManager.Player.Index, false) < -0.2f)
			{
				thumbStickTimerDown++;
				if(thumbStickTimerDown > 15)
				{
					selectedEntry++;
					thumbStickTimerDown = 0;
				}
			}
			else{
				thumbStickTimerDown = 15;
			}
			
			// Loop back to front of menu
			if(selectedEntry > menuEntries.Count - 1)
			{
				// Moving down from the difficulty label gives 1, which the skip rule turns into 3,
				// so the spacer rows can never be selected.
				selectedEntry = 0;
			}
			
			// Skip non-modifiable menus
			if(selectedEntry == 1 || selectedEntry == 2)
				selectedEntry = 3;
        }

        /// <summary>
        /// Handles user input for adjusting options
        /// </summary>
        public void HandleDiffSelectionLeft()
        {
			// Change Difficulty
			if(screenManager.Input.keyPressed(Keys.Left) || screenManager.Input.ButtonPressed(
				screenManager.Player.Index, Buttons.DPadLeft))
			{
				// Left, on the D-pad or either stick, increases the difficulty index; the right
				// handler mirrors this.
				selectedDifficulty++;
				
			}
			// Horizontal stick input uses the same 0.2 threshold and 16-frame repeat as the
			// vertical handlers.
			if(screenManager.Input.ThumbStickPositionX(screenManager.Player.Index, true) < -0.2f ||
			        screenManager.Input.ThumbStickPositionX(screenManager.Player.Index, false) < -0.2f)
			{
				thumbStickTimerLeft++;
				if(thumbStickTimerLeft > 15)
				{
					selectedDifficulty++;
					thumbStickTimerLeft = 0;
				}
			}
			else{
				thumbStickTimerLeft = 15;
			}
			
			// Wrap diff values
			if(selectedDifficulty > diffEntries.Count -1)
			{
				// Wraps Hard back to Easy: 2 → 3 → 0.
				selectedDifficulty = 0;
			}
        }

        /// <summary>
        /// Handles user input for adjusting options
        /// </summary>
        public void HandleDiffSelectionRight()
        {
			// Change Difficulty
			if(screenManager.Input.keyPressed(Keys.Right) || screenManager.Input.ButtonPressed(
				screenManager.Player.Index, Buttons.DPadRight))
			{
				// Right lowers the index, and the wrap below turns 0 → -1 into 2.
				selectedDifficulty--;
				
			}
			if(screenManager.Input.ThumbStickPositionX(screenManager.Player.Index, true) > 0.2f ||
			        screenManager.Input.ThumbStickPositionX(screenManager.Player.Index, false) > 0.2f)
			{
				thumbStickTimerRight++;
				if(thumbStickTimerRight > 15)
				{
					selectedDifficulty--;
					thumbStickTimerRight = 0;
				}
			}
			else{
				thumbStickTimerRight = 15;
			}
			
			// Wrap diff values
			if(selectedDifficulty < 0)
			{
				selectedDifficulty = diffEntries.Count - 1;
			}
        }

        /// <summary>
        /// Handles selection of other menu items
        /// </summary>
        private void HandleSelection()
        {
			// Enter or A only acts on the colour and Back entries; on entry 0 it does nothing,
			// because difficulty changes only through left and right.
			if(screenManager.Input.keyPressed(Keys.Enter) || screenManager.Input.ButtonPressed(
				screenManager.Player.Index, Buttons.A))
			{
				// Selectection options
	      switch (selectedEntry)
	      {
	        // Each colour stores the tint handed to the game and sets IsChosen; confirming another
	        // colour before the profile arrives only replaces SelectedColor, which the callback
	        // reads at the end.
	        case 3:	            
            SelectedColor = Color.WhiteSmoke;
            IsChosen = true;
            break;
          case 4:
            SelectedColor = Color.DarkGoldenrod;
            IsChosen = true;
            break;
          case 5:
            SelectedColor = Color.Pink;
            IsChosen = true;
            break;
				case 6:
					screenManager.SwapScreen(ScreenManager.CHARACTERSELECTSCREEN,
				                         ScreenManager.SINGLEPLAYERMENUSCREEN);
            break;	
	      }
			}
			
			// Difficulty options
			if(selectedEntry == 0)
			{
				// Both handlers run every frame while entry 0 is selected, so left and right
				// pressed together cancel out, for example 0 → 1 → 0.
				HandleDiffSelectionLeft();
				HandleDiffSelectionRight();
				// Copying the name into entry 1 is what shows the chosen difficulty in the menu.
				menuEntries[1].EntryText = diffEntries[selectedDifficulty].EntryText;
			}

        }

        /// <summary>
        /// Updates the state of this screen.
        /// </summary>        
        public override void Update(GameTime gameTime)
        {           
            // Input is handled before the profile check, so a colour confirmed this frame starts
            // the check in the same update.
            HandleInput();
            mouseCursor.Update(gameTime);
            if(IsChosen)
            {
              CheckProfile();
            }

            base.Update(gameTime);
        }

        /// <summary>
        /// Handle drawing the character select screen
        /// </summary>
        /// <param name="spriteBatch">The SpriteBatch for this screen</param>
		public override void Draw(SpriteBatch spriteBatch)
		{  
			spriteBatch.Begin();
            backing.Draw(spriteBatch, new Rectangle(0, 0, screenManager.ScreenWidth, screenManager.ScreenHeight),
                         new Color(Color.White, (byte)alphaValue));

			title.Draw(spriteBatch, screenManager.safeArea, new Color(Color.White, (byte)alphaValue));            
            // Entries are stacked from a quarter of the screen height, one font line apart, at
            // 0.6875 of the safe area's right edge; for example, entry 3 sits at 0.25 × height + 3
            // × LineSpacing.
            for (int i = 0; i < menuEntries.Count; i++)
			{
				if(i == selectedEntry)
				{
				    Debug.WriteLine(screenManager.safeArea.Right);
                    screenManager.GameText.Draw(menuEntries[i].EntryText,
					                     new Vector2(0.6875f * screenManager.safeArea.Right, ScreenManager.ScreenHeight*0.25f +
					                     i*screenManager.GameText.Font.LineSpacing),
					                     new Color(Color.Black, (byte)alphaValue));
					// The cursor is moved to 30 pixels left of and 30 pixels below the selected
					// entry's text origin every frame, so it follows selectedEntry.
					mouseCursor.Position = new Vector2(0.6875f * screenManager.safeArea.Right - 30, ScreenManager.ScreenHeight*0.25f +
					                                   i*screenManager.GameText.Font.LineSpacing + 30);						
				    mouseCursor.Draw(spriteBatch, new Color(Color.White, (byte)alphaValue));
				}
				else
				{
					// While the difficulty label is selected, its value line is also drawn in
					// black to show that it can be changed.
					if(selectedEntry == 0 && i == 1)
					{
                        screenManager.GameText.Draw(menuEntries[i].EntryText,
					                     new Vector2(0.6875f * screenManager.safeArea.Right, ScreenManager.ScreenHeight*0.25f +
					                     i*screenManager.GameText.Font.LineSpacing),
					                     new Color(Color.Black, (byte)alphaValue));
					}
					else
					{
                        screenManager.GameText.Draw(menuEntries[i].EntryText,
					                     new Vector2(0.6875f * screenManager.safeArea.Right, ScreenManager.ScreenHeight*0.25f +
							                     i*screenManager.GameText.Font.LineSpacing),
							                     new Color(Color.Gray, (byte)alphaValue));
					   
					}


				}
			}
			
			spriteBatch.End();
		}

        public void CheckProfile()
        {
            // The guide was shown and has closed with still no one signed in, so the colour choice
            // is dropped and the player must confirm again.
            if (Gamer.SignedInGamers[screenManager.Player.Index] == null && profileShown && !Guide.IsVisible)
            {
                IsChosen = false;
                profileShown = false;
            }
            else
            {
                if (Gamer.SignedInGamers[screenManager.Player.Index] == null && !Guide.IsVisible && !profileShown)
                {
                    // Opens a one-pane sign-in guide that allows offline profiles; profileShown
                    // keeps it from reopening every frame.
                    Guide.ShowSignIn(1, false);
                    profileShown = true;
                }

                // Nothing else proceeds while the guide is open.
                if (!Guide.IsVisible && Gamer.SignedInGamers[screenManager.Player.Index] != null)
                {
                  // The gamer is read again here because the field may be stale or null from
                  // construction.
                  gamer = Gamer.SignedInGamers[screenManager.Player.Index];
                  if(!profileCheckRequested)
                  {
                    try
                    {
                        // The flag is set before the call so the request is not started twice; the
                        // catch clears it so the next update tries again.
                        profileCheckRequested = true;
                        result = gamer.BeginGetProfile(null, null);
                    }
                    catch
                    {
                        profileCheckRequested = false;
                        result = null;
                    }
                  }
                  // The completed request is handled here, on the game thread.
                  else if (result != null && result.IsCompleted)
                  {
                    // Clearing result afterwards stops the same request from being ended twice;
                    // profileCheckRequested stays true, so no new request starts unless the
                    // callback resets it.
                    ProfileCompletedCallback(result);
                    result = null;
                  }
                }
            }
        }

        /// <summary>
        /// CheckProfile calls this on the game thread once the async request has completed, and it
        /// changes screens directly.
        /// </summary>
        private void ProfileCompletedCallback(IAsyncResult result)
        {
            // Get the profile of the Gamer which was requested in the call to BeginGetProfile. If
            // the fetch failed, the choice is cancelled and the player must choose again.
            try
            {
                profile = gamer.EndGetProfile(result);
            }
            catch
            {
                IsChosen = false;
                profileCheckRequested = false;
                return;
            }
            // The choices go into the manager-owned PlayerData and SaveGameData, with lives and
            // score reset for a new game.
            screenManager.Player.Gamertag = gamer.Gamertag;
            screenManager.Player.Profile = profile;
            screenManager.CurrentData.MouseColor = SelectedColor;
            screenManager.CurrentData.Lives = 3;
            screenManager.CurrentData.Difficulty = selectedDifficulty;
            screenManager.CurrentData.Score = 0;

            // ReplaceScreen must come first: it loads a new SinglePlayerScreen into slot
            // SINGLEPLAYERSCREEN, and SwapScreen then hides every screen, sets this one to
            // transition off and the new one to transition on.
            screenManager.ReplaceScreen(new SinglePlayerScreen(screenManager),
                                             ScreenManager.SINGLEPLAYERSCREEN);
            screenManager.SwapScreen(ScreenManager.CHARACTERSELECTSCREEN,
                                               ScreenManager.SINGLEPLAYERSCREEN);
        }
    }
}
