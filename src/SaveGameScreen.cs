using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Storage;
using System.Xml.Serialization;
using System.IO;

namespace MouseMaze
{
    /// <summary>
    /// Menu that confirms saving the current game under the signed-in player's gamertag, the file
    /// LoadGameScreen reads. Saving runs in steps across frames like loading: sign-in, storage
    /// device selection, then writing the file. Both ways out return to the paused game, whose index
    /// PauseScreen puts in coveringScreen.
    /// </summary>
    class SaveGameScreen : Screen
    {
        static XmlSerializer serializer
                = new XmlSerializer(typeof(SaveGameData));

        /// <summary>
        /// Starts on "Confirm Save" (index 1).
        /// </summary>
        public int selectedEntry = 1;
        public List<MenuEntry> menuEntries;
        public Sprite mouseCursor;
        public Sprite saveBackground;
        public int thumbStickTimerUp;
        public int thumbStickTimerDown;
        /// <summary>
        /// True from the storage selector request until Update handles its result.
        /// </summary>
        bool GameSaveRequested = false;
        IAsyncResult result;
        StorageDevice device;

        public SaveGameScreen(ScreenManager screenManager)
        {
            this.screenManager = screenManager;
            this.menuEntries = new List<MenuEntry>();
            this.menuEntries.Add(new MenuEntry(0, "Back"));
            this.menuEntries.Add(new MenuEntry(1, "Confirm Save"));
            this.currentScreenState = ScreenState.Hidden;
            this.mouseCursor = new Sprite(2, 4, 30, 53, 8, 11f);
            this.saveBackground = new Sprite();
        }

        public override void LoadContent()
        {
            this.mouseCursor.LoadContent(this.screenManager.Content, "mouseSprite");
            this.mouseCursor.Rotation = MathHelper.ToRadians(90f);
            this.saveBackground.LoadContent(this.screenManager.Content, "SaveGame");
            base.LoadContent();
        }

        public override void HandleInput()
        {
            if (this.currentScreenState == ScreenState.Active)
            {
                if (this.screenManager.Input.ButtonPressed(this.screenManager.Player.Index, Buttons.B))
                    this.screenManager.SwapScreen(ScreenManager.SAVEGAMESCREEN, this.coveringScreen);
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
                        this.screenManager.SwapScreen(ScreenManager.SAVEGAMESCREEN, this.coveringScreen);
                        break;
                    case 1:
                        CheckProfile();
                        break;
                }
            }
        }

        public override void Update(GameTime gameTime)
        {
            this.HandleInput();
            this.mouseCursor.Update(gameTime);

            if (GameSaveRequested && result.IsCompleted)
            {
                // The device is null if the player cancelled the selector; then nothing is saved.
                if (device != null && device.IsConnected)
                {
                    SaveGame(device);
                    this.screenManager.SwapScreen(ScreenManager.SAVEGAMESCREEN, this.coveringScreen);
                }
                GameSaveRequested = false;
            }

            base.Update(gameTime);
        }

        public override void Draw(SpriteBatch spriteBatch)
        {
            spriteBatch.Begin();

            this.saveBackground.Draw(spriteBatch, this.ScreenManager.ScreenCenter, new Color(Color.White,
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
        /// Writes the current game to the gamertag's file in the "MouseMaze" container.
        /// </summary>
        public void SaveGame(StorageDevice device)
        {
            using (StorageContainer container = device.OpenContainer("MouseMaze"))
            {
                string xmlName = Path.Combine(container.Path, this.screenManager.Player.Gamertag + ".xml");
                using (FileStream fileStream = File.Create(xmlName))
                {
                    serializer.Serialize(fileStream, this.screenManager.CurrentData);
                }
            }
        }

        /// <summary>
        /// Sign-in must happen before storage; with nobody signed in, the player confirms again
        /// after signing in.
        /// </summary>
        public void CheckProfile()
        {
            if (Gamer.SignedInGamers[this.screenManager.Player.Index] == null && !Guide.IsVisible)
            {
                Guide.ShowSignIn(1, false);
            }
            else if (!Guide.IsVisible)
            {
                SignedInGamer g = Gamer.SignedInGamers[this.screenManager.Player.Index];
                this.screenManager.Player.Gamertag = g.Gamertag;
                this.screenManager.Player.Profile = g.GetProfile();
                CheckStorage();
            }
        }

        public void CheckStorage()
        {
            if (!Guide.IsVisible && !GameSaveRequested)
            {
                try
                {
                    GameSaveRequested = true;
                    result = Guide.BeginShowStorageDeviceSelector(this.StorageCompletedCallback, null);
                }
                catch
                {
                    GameSaveRequested = false;
                    result = null;
                }
            }
        }

        private void StorageCompletedCallback(IAsyncResult result)
        {
            device = Guide.EndShowStorageDeviceSelector(result);
        }
    }
}
