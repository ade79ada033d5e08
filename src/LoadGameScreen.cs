/*
 * Lets the player confirm loading a saved game, then starts a new single-player screen with the
 * loaded data. Confirm Load calls CheckProfile, which either opens the sign-in guide or copies the
 * signed-in gamer's gamertag and profile onto the player and calls CheckStorage. CheckStorage
 * starts the asynchronous storage device selector, and its callback stores the chosen device.
 * Update polls the async result every frame. Once the selector completes with a connected device,
 * LoadGame reads the gamertag-named XML file into ScreenManager.CurrentData before the screen
 * swap.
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
using Microsoft.Xna.Framework.Storage;
using System.Xml.Serialization;
using System.IO;


namespace MouseMaze
{
    class LoadGameScreen : Screen
    {

        //Creates a static serializer.
        static XmlSerializer serializer
                = new XmlSerializer(typeof(SaveGameData));

        /// <summary>
        /// Starts on Confirm Load, index 1.
        /// </summary>
        public int selectedEntry = 1;
        public List<MenuEntry> menuEntries;
        public int selection;
        public Sprite mouseCursor;
        public Sprite loadBackground;
        public int thumbStickTimerUp;
        public int thumbStickTimerDown;
        public int pausedBy;
        /// <summary>
        /// Set from the selector request until Update handles its completion. While it is set,
        /// CheckStorage will not open a second selector.
        /// </summary>
        bool GameLoadRequested = false;
        /// <summary>
        /// Assigned together with GameLoadRequested, and cleared together with it when starting the
        /// selector throws.
        /// </summary>
        IAsyncResult result;
        public GamerProfile profile;
        public SignedInGamer gamer;
        /// <summary>
        /// Written by StorageCompletedCallback. Update loads only when it is non-null and
        /// connected.
        /// </summary>
        StorageDevice device;

        public LoadGameScreen(ScreenManager screenManager)
        {
            this.screenManager = screenManager;
            this.menuEntries = new List<MenuEntry>();
            this.menuEntries.Add(new MenuEntry(0, "Back"));
            this.menuEntries.Add(new MenuEntry(1, "Confirm Load"));
            this.currentScreenState = ScreenState.Hidden;
            this.mouseCursor = new Sprite(2, 4, 30, 53, 8, 11f);
            this.loadBackground = new Sprite();

        }

        public override void LoadContent()
        {
            this.mouseCursor.LoadContent(this.screenManager.Content, "mouseSprite");
            this.mouseCursor.Rotation = MathHelper.ToRadians(90f);
            this.loadBackground.LoadContent(this.screenManager.Content, "LoadGame");
            base.LoadContent();
        }

        public override void HandleInput()
        {
            if (this.currentScreenState == ScreenState.Active)
            {
                // B and the Back entry both return to the single-player menu screen.
                if (this.screenManager.Input.ButtonPressed(this.screenManager.Player.Index, Buttons.B))
                    this.screenManager.SwapScreen(ScreenManager.LOADGAMESCREEN, ScreenManager.SINGLEPLAYERMENUSCREEN);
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

            // Stick auto-repeat: a fresh push moves at once because the counter waits at 15, and
            // after that a move comes every 16 held updates.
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

            // Wraps below the first entry to the last one; any negative value, even -2 from key
            // and stick together, becomes 1.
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
                    case 0:
                        this.screenManager.SwapScreen(ScreenManager.LOADGAMESCREEN,
                        ScreenManager.SINGLEPLAYERMENUSCREEN);
                        break;
                    case 1:
                        // Confirm Load does not read the file here. It starts the sign-in and
                        // storage chain, and the load itself happens later in Update.
                        CheckProfile();
                        break;
                }
            }
        }

        public override void Update(GameTime gameTime)
        {
            this.HandleInput();
            this.mouseCursor.Update(gameTime);

            // Polled each update because the selector runs asynchronously. The flag check guards
            // the read of result, which CheckStorage assigns whenever it sets the flag.
            if (GameLoadRequested && result.IsCompleted)
            {
                // A missing or disconnected device skips the load. The flag is still cleared
                // below, so a later Confirm Load can start a new request.
                if (device != null && device.IsConnected)
                {
                    // CurrentData is set before a new SinglePlayerScreen replaces the one in that
                    // slot, and the swap then moves from this screen to it.
                    this.screenManager.CurrentData = LoadGame(device);
                    this.screenManager.ReplaceScreen(new SinglePlayerScreen(this.screenManager),
                        ScreenManager.SINGLEPLAYERSCREEN);
                    this.screenManager.SwapScreen(ScreenManager.LOADGAMESCREEN, ScreenManager.SINGLEPLAYERSCREEN);
                }
                GameLoadRequested = false;
            }

            base.Update(gameTime);

        }

        public override void Draw(SpriteBatch spriteBatch)
        {
            spriteBatch.Begin();

            this.loadBackground.Draw(spriteBatch, this.ScreenManager.ScreenCenter, new Color(Color.White,
                (byte)this.alphaValue));

            for (int i = 0; i < menuEntries.Count(); i++)
            {
                if (i == selectedEntry)
                {
                    this.screenManager.GameText.Draw(this.menuEntries[i].EntryText, new Vector2(this.ScreenManager.ScreenCenter.X - 90,
                        this.ScreenManager.ScreenCenter.Y - 60 * i), new Color(Color.Black,
                            (byte)this.alphaValue));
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

        /// <summary>
        /// Starts from a default SaveGameData and keeps it when the file is absent. Any exception
        /// is swallowed and returns whatever data held at that moment. A null deserialization
        /// result is replaced, so the return value is never null.
        /// </summary>
        public SaveGameData LoadGame(StorageDevice device)
        {
            SaveGameData data = new SaveGameData();
            try
            {
                // Opens the game's storage container on the chosen device. The using block
                // disposes it after the read.
                using (StorageContainer container = device.OpenContainer("MouseMaze"))
                {
                    // One save file per gamertag; a gamertag of Player1 gives Player1.xml inside
                    // the container path.
                    string xmlName = Path.Combine(container.Path, this.screenManager.Player.Gamertag + ".xml");

                    // Load if exists
                    if (File.Exists(xmlName))
                    {
                        using (FileStream fileStream = File.Open(xmlName, FileMode.Open))
                        {
                            data = serializer.Deserialize(fileStream) as SaveGameData;
                            if (data == null)
                            {
                                data = new SaveGameData();
                            }
                            fileStream.Close();
                        }
                    }
                }
            }
            catch //Error loading
            {
            }
            return data;
        }

        /// <summary>
        /// Takes one of two paths per press, and does nothing while the guide is showing. With no
        /// gamer signed in at the player's index, it opens the sign-in guide with one pane, not
        /// limited to online profiles, and stops there. A later Confirm Load press takes the else
        /// path. That path stores the gamertag and profile on the player and then calls
        /// CheckStorage. LoadGame builds the file name from that gamertag.
        /// </summary>
        public void CheckProfile()
        {
            // If the Gamer is not signed in.
            if (Gamer.SignedInGamers[this.screenManager.Player.Index] == null && !Guide.IsVisible)
            {
                
                //Show the sign-in guide for a player who has not signed in.

                Guide.ShowSignIn(1, false);
                

            }
            else
            {
                //Else, player has already signed in.

                if(!Guide.IsVisible && Gamer.SignedInGamers[this.screenManager.Player.Index] != null)
                {
                    
                    gamer = Gamer.SignedInGamers[this.screenManager.Player.Index];
                    profile = gamer.GetProfile();


                    this.screenManager.Player.Gamertag = gamer.Gamertag;
                    this.screenManager.Player.Profile = profile;


                    CheckStorage();

                }
                
             
            }
        }

        /// <summary>
        /// The flag is set before the selector starts, so repeat presses see a pending request. If
        /// the call throws, the flag and result are both cleared so a later press can try again.
        /// </summary>
        public virtual void CheckStorage()
        {
            if (!Guide.IsVisible && !GameLoadRequested)
            {
                try
                {
                    GameLoadRequested = true;
                    result = Guide.BeginShowStorageDeviceSelector(this.StorageCompletedCallback, null);
                }
                catch
                {
                    GameLoadRequested = false;
                    result = null;
                }
            }



        }



        /// <summary>
        /// Only stores the chosen device; Update waits for result.IsCompleted before doing the
        /// load.
        /// </summary>
        private void StorageCompletedCallback(IAsyncResult result)
        {


            device = Guide.EndShowStorageDeviceSelector(result);



                
        }
    }




}
