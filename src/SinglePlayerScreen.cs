/*
 * Runs one maze level. It loads a random background, the level's visible map and collision map,
 * its cheese and the mouse. Then, on each active frame, it moves the mouse, tests it against the
 * collision map and the cheese, and checks for level completion, game over, pause and profile
 * changes. Collision works by rendering the patch of collision map under the mouse into a texture
 * aligned with the mouse sprite and comparing the two pixel by pixel: black under an opaque mouse
 * pixel shocks the mouse, and blue ends the level. The level score is kept apart and added to the
 * shared game data only on completion or game over.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.GamerServices;


namespace MouseMaze
{
    /// <summary>
    /// Singleplayer mode
    /// </summary>
    public class SinglePlayerScreen : Screen
    {
        Sprite background, map, collisionMap;
        /// <summary>
        /// Scratch targets for CreateCollisionTexture: the first holds a rotated square patch of
        /// the collision map, the second the crop that matches the mouse sprite. Both are sized in
        /// LoadContent from the mouse sprite.
        /// </summary>
        RenderTarget2D collisionMapRender, collisionMapRenderRotated;
        
        Mice mouse;
        /// <summary>
        /// Time since the mouse was shocked; zero means no death is in progress, which also
        /// re-enables the black-pixel test.
        /// </summary>
        TimeSpan deadMouseTimer;
        /// <summary>
        /// Filled by LoadCheese and read by the collision check and by Draw.
        /// </summary>
        public List<Cheese> CheeseObjects;

        #region levelGraphics
        Sprite livesSprite, livesBackground, scoreBackground;
        /// <summary>
        /// Set in LoadContent to 0, 1 or 2 and used to pick the song name on first activation.
        /// </summary>
        int songNumber;
        Random songRandom = new Random();
        #endregion

        #region variables
        Random rand;
        /// <summary>
        /// Points earned in this level only; Draw shows it added to the running total in
        /// CurrentData.Score.
        /// </summary>
        int score;
        /// <summary>
        /// Ensures the level song starts only once, on the first Update in which the screen is
        /// active.
        /// </summary>
        bool alreadyPlayed = false;
        /// <summary>
        /// Elapsed time on this level, stored as TimeToBeat when the level is completed.
        /// </summary>
        TimeSpan levelTimer;
        #endregion

        #region properties

        public Random Rand
        {
            get { return rand; }
            set { rand = value; }
        }

        public int Score
        {
            get { return score; }
            set { score = value; }
        }

        public TimeSpan LevelTimer
        {
            get { return levelTimer; }
            set { levelTimer = value; }
        }
        #endregion

        /// <summary>
        /// Constructor for single player screen. Initializes variables.
        /// </summary>
        public SinglePlayerScreen(ScreenManager screenManager)
        {
            this.screenManager = screenManager;

            currentScreenState = ScreenState.Hidden;
            rand = new Random();
            score = 0;
            this.levelTimer = TimeSpan.Zero;
            map = new Sprite();
            collisionMap = new Sprite();
            background = new Sprite();
            mouse = new Mice(this.screenManager);
            // SetMouse needs the mouse created first and uses the current level to choose the
            // start position.
            SetMouse();
            deadMouseTimer = TimeSpan.Zero;
            CheeseObjects = new List<Cheese>();

            livesSprite = new Sprite(2, 4, 30, 53, 8, 11.0f);
            livesBackground = new Sprite();
            scoreBackground = new Sprite();
        }

        /// <summary>
        /// Loads all assets necessary for the entire game
        /// </summary>
        public override void LoadContent()
        {
            // rand.Next(4) returns 0 to 3, so every case is reachable and one background is always
            // loaded.
            switch (rand.Next(4))
            {
                case 0:
                    background.LoadContent(screenManager.Content, "woodenBackground");
                    break;
                case 1:
                    background.LoadContent(screenManager.Content, "marbleBackground");
                    break;
                case 2:
                    background.LoadContent(screenManager.Content, "metalBackground");
                    break;
                case 3:
                    background.LoadContent(screenManager.Content, "BlackBackground");
                    break;
            }

            songNumber = songRandom.Next(0, 3);
            // Asset names follow the level number; level 3 gives Map3 and Map3Collision.
            string mapName = "Maps Redone//Map" + (screenManager.CurrentData.Level).ToString();
            string collisionMapName = "Maps Redone//Map" + (screenManager.CurrentData.Level).ToString() + "Collision";

            mouse.LoadContent();
            map.LoadContent(screenManager.Content, mapName);
            collisionMap.LoadContent(screenManager.Content, collisionMapName);
            LoadObjects(screenManager.CurrentData.Level);

            livesSprite.LoadContent(screenManager.Content, "mouseSprite");
            livesBackground.LoadContent(screenManager.Content, "livesBackground");
            scoreBackground.LoadContent(screenManager.Content, "scoreBackground");

            // Created after mouse.LoadContent because their sizes come from its sprite. The square
            // target is as wide as the sprite is tall, and the second matches the sprite exactly
            // so its pixels line up with the sprite texture.
            collisionMapRenderRotated = new RenderTarget2D(screenManager.Graphics.GraphicsDevice,
            mouse.MouseSprite.Height, mouse.MouseSprite.Height , false, SurfaceFormat.Color, DepthFormat.None);
            collisionMapRender = new RenderTarget2D(screenManager.Graphics.GraphicsDevice,
            mouse.MouseSprite.Width, mouse.MouseSprite.Height, false, SurfaceFormat.Color, DepthFormat.None);
        }

        /// <summary>
        /// When a collision with mouse and map occurs, checks collision for inactive black pixel
        /// If so, mouse is now active and animate shock sprite. 
        /// If deadMouseTimer is at 0, mouse is not collided. Then finds collided blue pixel.
        /// If detected, mouse is finished with level and level is a win.
        /// Subtracts lives and reinitializes mouse
        /// </summary>
        /// <param name="gameTime"></param>
        private void CollisionOccured(GameTime gameTime)
        {
            float xPos = mouse.position.X;
            float yPos = mouse.position.Y;
            // The returned texture is the map patch under the mouse, turned to the mouse's own
            // orientation and the same size as the sprite.
            Texture2D mapCollision = CreateCollisionTexture(xPos, yPos);

            // Only a horizontal band is compared: it starts 8 rows down, is 25 rows shorter than
            // the sprite and ends 17 rows above its bottom. For a 40×80 sprite that is 40×55 =
            // 2200 pixels.
            int mouseColorSize = mouse.MouseSprite.Width * (mouse.MouseSprite.Height - 25);
            Color[] mouseMapData = new Color[mouseColorSize];
            mapCollision.GetData(0, new Rectangle(0, 8, mouse.MouseSprite.Width, mouse.MouseSprite.Height - 25), mouseMapData, 0, mouseColorSize);

            Texture2D mouseSprite = mouse.MouseSprite.texture;
            Color[] mouseData = new Color[mouseColorSize];
            // The same band is read from the mouse texture, so index x in both arrays refers to
            // the same pixel.
            mouseSprite.GetData(0, new Rectangle(0, 8, mouse.MouseSprite.Width, mouse.MouseSprite.Height - 25), mouseData, 0, mouseColorSize);

            for (int x = 0; x < mouseColorSize; x++)
            {
                // Black map pixels count only while no death timer is running, so a shocked mouse
                // is not shocked again during its delay.
                if (mouseMapData[x] == Color.Black && deadMouseTimer == TimeSpan.Zero)
                {
                    // Only fully opaque mouse pixels collide, so transparent parts of the sprite
                    // can overlap walls.
                    if (mouseData[x].A == 255)
                    {
                        mouse.HasCollided = true;
                        mouse.MouseSprite.PlayAnimation("Shock");
                        screenManager.AudioManager.PlaySound("electrocute3");
                        // Stopping at the first hit also skips the blue test for the remaining
                        // pixels in this frame.
                        break;
                    }
                }


                // Blue anywhere in the band finishes the level, whether or not the mouse pixel
                // there is opaque, and the loop keeps scanning afterward.
                if (mouseMapData[x] == Color.Blue)
                {
                    mouse.HasCompleted = true;
                    mouse.velocity = Vector2.Zero;
                }
            }

            // After more than two seconds of shock, one life is spent and the mouse returns to the
            // level start. With Lives at 0 this makes it -1, which Update treats as game over.
            if (deadMouseTimer > TimeSpan.FromSeconds(2.0f))
            {
                screenManager.CurrentData.Lives--;
                SetMouse();
                deadMouseTimer = TimeSpan.Zero;
                mouse.HasCollided = false;
            }

            // The timer grows only while collided and is checked on the next call, so the reset
            // happens on the first frame after two seconds have passed.
            if (mouse.HasCollided)
                deadMouseTimer += gameTime.ElapsedGameTime;
        }

        /// <summary>
        /// Rotates texture to its current orientation to know if mouse collision is on track or not.
        /// If so, mouse is not disabled. Else, if mouse goes off track, mouse is disabled for a certain time
        /// and returns to start position.
        /// </summary>
        /// <param name="xPos"></param>
        /// <param name="yPos"></param>
        /// <returns></returns>
        private Texture2D CreateCollisionTexture(float xPos, float yPos)
        {
            // First pass: takes a square of the collision map, as wide as the sprite is tall and
            // centred on the mouse position, and draws it rotated by the negative of the mouse
            // rotation about its centre, which lands at the centre of the target. Undoing the
            // rotation lays the map out as the upright sprite sees it.
            screenManager.Graphics.GraphicsDevice.SetRenderTarget(collisionMapRenderRotated);
            // Red fills any part the map does not cover; red is neither black nor blue, so it
            // triggers nothing.
            screenManager.Graphics.GraphicsDevice.Clear(ClearOptions.Target, Color.Red, 0, 0);
            screenManager.SpriteBatch.Begin();
            screenManager.SpriteBatch.Draw(collisionMap.texture,
                new Rectangle(mouse.MouseSprite.Height/2, mouse.MouseSprite.Height / 2, mouse.MouseSprite.Height, mouse.MouseSprite.Height),
                new Rectangle((int)mouse.position.X - mouse.MouseSprite.Height / 2, (int)mouse.position.Y - mouse.MouseSprite.Height / 2, 
                    mouse.MouseSprite.Height, mouse.MouseSprite.Height), Color.White, -mouse.MouseSprite.Rotation, new Vector2(mouse.MouseSprite.Height / 2, mouse.MouseSprite.Height / 2), 
                    SpriteEffects.None, 0f);
            screenManager.SpriteBatch.End();
            screenManager.Graphics.GraphicsDevice.SetRenderTarget(null);

            // Second pass: copies the middle columns of the square, as wide as the sprite. For a
            // 40×80 sprite that is x from 20 to 60.
            screenManager.Graphics.GraphicsDevice.SetRenderTarget(collisionMapRender);
            screenManager.Graphics.GraphicsDevice.Clear(ClearOptions.Target, Color.Red, 0, 0);
            screenManager.SpriteBatch.Begin();
            screenManager.SpriteBatch.Draw(collisionMapRenderRotated,
                new Rectangle(0, 0, mouse.MouseSprite.Width, mouse.MouseSprite.Height),
                new Rectangle(mouse.MouseSprite.Height / 2 - mouse.MouseSprite.Width / 2, 0, mouse.MouseSprite.Width, mouse.MouseSprite.Height), Color.White);
            screenManager.SpriteBatch.End();
            screenManager.Graphics.GraphicsDevice.SetRenderTarget(null);
            // The same render target is reused on every call, so the caller must read its data
            // before the next call redraws it.
            return collisionMapRender;
        }

        /// <summary>
        /// Checks cheese if it is active with mouse collision rectangle. If so, add cheese value into score.
        /// Cheese is now inactive.
        /// </summary>
        public void ObjectCollision()
        {
            foreach (var cheese in CheeseObjects)
            {
                // Clearing IsActive means each cheese scores only once; inactive cheese is also no
                // longer drawn.
                if (mouse.CollisionRect.Intersects(cheese.CollisionRect) && cheese.IsActive)
                {
                    score += cheese.PointValue;
                    cheese.IsActive = false;
                }
            }
        }

        /// <summary>
        /// Opens pause screen if start button is pressed.
        /// </summary>
        public override void HandleInput()
        {
            if (screenManager.Input.ButtonPressed(screenManager.Player.Index, Buttons.Start))//if player presses start
            {
                screenManager.CoverScreen(ScreenManager.SINGLEPLAYERSCREEN, ScreenManager.PAUSESCREEN);
            }

            base.HandleInput();
        }

        /// <summary>
        /// Updates mice, music, collision, gamer profile, mouse completed for level,
        /// checks if lives are less than 0.
        /// Also game over screen
        /// </summary>
        /// <param name="gameTime"></param>
        public override void Update(GameTime gameTime)
        {
            if (!alreadyPlayed && CurrentScreenState == ScreenState.Active)
            {
                alreadyPlayed = true;
                screenManager.AudioManager.PlaySong("music"+songNumber, true);
            }

            // Mouse movement, collisions and pickups run only while the screen is active.
            if (currentScreenState == ScreenState.Active)
                mouse.Update(gameTime);

            if (currentScreenState == ScreenState.Active)
            {
                CollisionOccured(gameTime);
                ObjectCollision();
            }

            // Opening the system guide also brings up the pause screen.
            if (Guide.IsVisible)
            {
                screenManager.CoverScreen(ScreenManager.SINGLEPLAYERSCREEN, ScreenManager.PAUSESCREEN);
            }

            if (currentScreenState == ScreenState.Active)
            {
                // Prompts sign-in when no profile is signed in at the player's index, or when the
                // signed-in gamertag differs from the one stored for the player.
                if (Gamer.SignedInGamers[screenManager.Player.Index] == null || (Gamer.SignedInGamers[screenManager.Player.Index] != null && Gamer.SignedInGamers[screenManager.Player.Index].Gamertag != screenManager.Player.Gamertag))
                {
                    CheckProfile();
                }
            }

            // Set when CollisionOccured found blue. The flag is cleared first so completion is
            // handled once. Score and time are saved only while active, then a new end-level
            // screen is registered before the swap to it.
            if (mouse.HasCompleted)
            {
                mouse.HasCompleted = false;
                if (currentScreenState == ScreenState.Active)
                {
                    screenManager.CurrentData.Score += score;
                    screenManager.TimeToBeat = levelTimer;

                }

                screenManager.ReplaceScreen(new EndLevelScreen(screenManager), ScreenManager.ENDLEVELSCREEN);
                screenManager.SwapScreen(ScreenManager.SINGLEPLAYERSCREEN, ScreenManager.ENDLEVELSCREEN);
            }


            // Game over needs Lives below zero, so at 0 lives the player still has one attempt;
            // the level score is added before the swap.
            if (screenManager.CurrentData.Lives < 0 && currentScreenState == ScreenState.Active)
            {
                screenManager.CurrentData.Score += score;
                screenManager.ReplaceScreen(new GameOverScreen(screenManager), ScreenManager.GAMEOVERSCREEN);
                screenManager.SwapScreen(ScreenManager.SINGLEPLAYERSCREEN, ScreenManager.GAMEOVERSCREEN);
            }

            // A disconnected controller for the player also pauses the game.
            if(!screenManager.Input.GamePads[(int)screenManager.Player.Index].IsConnected)
                screenManager.CoverScreen(ScreenManager.SINGLEPLAYERSCREEN, ScreenManager.PAUSESCREEN);
            // The level timer advances on every Update call, whatever the screen state.
            levelTimer += gameTime.ElapsedGameTime;
            HandleInput();
            base.Update(gameTime);
        }


        /// <summary>
        /// Draws the level, background, cheeses, mouse, and lives
        /// </summary>
        /// <param name="spriteBatch"></param>
        public override void Draw(SpriteBatch spriteBatch)
        {
            spriteBatch.Begin();
            
            // Drawing order: background, map, cheese and mouse, then the lives and score display
            // on top.
            background.Draw(spriteBatch, 0, 0, screenManager.ScreenWidth, screenManager.ScreenHeight, new Color(Color.White, (byte)alphaValue));
            map.Draw(spriteBatch, 0, 0, screenManager.ScreenWidth, screenManager.ScreenHeight, new Color(Color.White, (byte)alphaValue));

            foreach (var cheese in CheeseObjects)
                cheese.Draw(spriteBatch, alphaValue);

            mouse.Draw(spriteBatch, alphaValue);


            // The lives panel sits one icon step right of 25% of the screen width; on a 1280-wide
            // screen with 30-wide icons that is 320 + 40 = 360.
            livesBackground.SetPosition(screenManager.ScreenWidth * 0.25f + livesSprite.Width + 10f, screenManager.safeArea.Top + livesSprite.Height);
            livesBackground.Draw(screenManager.SpriteBatch, new Color(Color.White, (byte)alphaValue));

            // One icon is drawn per remaining life, spaced by the icon width plus 10; with no
            // lives left, none are drawn.
            for (int x = 0; x < screenManager.CurrentData.Lives; x++)
            {
                livesSprite.SetPosition(screenManager.ScreenWidth * 0.25f + x * (livesSprite.Width + 10), screenManager.safeArea.Top + livesSprite.Height);
                livesSprite.Draw(screenManager.SpriteBatch);
            }

            scoreBackground.SetPosition(screenManager.ScreenCenter.X, screenManager.safeArea.Top + scoreBackground.Origin.Y + 10f);
            scoreBackground.Draw(screenManager.SpriteBatch, new Color(Color.White, (byte)alphaValue));
            // Shows the running total plus this level's points, centred by subtracting half the
            // measured text width from the screen centre.
            screenManager.GameText.Draw((screenManager.CurrentData.Score + score).ToString(), new Vector2(screenManager.ScreenCenter.X - screenManager.GameText.Measure((screenManager.CurrentData.Score + score).ToString()).X / 2f, screenManager.safeArea.Top + 25), Color.White);
            

            spriteBatch.End();
        }

        /// <summary>
        /// According to level, set position of mouse and stop its velocity.
        /// </summary>
        public void SetMouse()
        {
            // Resets the animation so the shock animation stops after a death.
            mouse.MouseSprite.PlayAnimation("None");
            // Levels 0 to 18 have fixed start points; any other level keeps the current position
            // and velocity.
            switch (screenManager.CurrentData.Level)
            {
                case 0:
                    mouse.position = new Vector2(208, 400);
                    mouse.velocity = Vector2.Zero;
                    break;
                case 1:
                    mouse.position = new Vector2(547, 575);
                    mouse.velocity = Vector2.Zero;
                    break;
               case 2:
                   mouse.position = new Vector2(197, 403);
                   mouse.velocity = Vector2.Zero;
                    break;
                case 3:
                   mouse.position = new Vector2(1083, 402);
                   mouse.velocity = Vector2.Zero;
                    break;
                case 4:
                   mouse.position = new Vector2(400, 393);
                   mouse.velocity = Vector2.Zero;
                    break;
                case 5:
                    mouse.position = new Vector2(200, 501);
                    mouse.velocity = Vector2.Zero;
                    break;
                case 6:
                    mouse.position = new Vector2(196, 226);
                    mouse.velocity = Vector2.Zero;
                    break;
                case 7:
                    mouse.position = new Vector2(200, 225);
                    mouse.velocity = Vector2.Zero;
                    break;
                case 8:
                    mouse.position = new Vector2(200, 223);
                    mouse.velocity = Vector2.Zero;
                    break;
                case 9:
                    mouse.position = new Vector2(200, 220);
                    mouse.velocity = Vector2.Zero;
                    break;
                case 10:
                    mouse.position = new Vector2(640, 555);
                    mouse.velocity = Vector2.Zero;
                    break;
                case 11:
                    mouse.position = new Vector2(200, 220);
                    mouse.velocity = Vector2.Zero;
                    break;
                case 12:
                    mouse.position = new Vector2(205, 205);
                    mouse.velocity = Vector2.Zero;
                    break;
                case 13:
                    mouse.position = new Vector2(207, 196);
                    mouse.velocity = Vector2.Zero;
                    break;
                case 14:
                    mouse.position = new Vector2(1086, 585);
                    mouse.velocity = Vector2.Zero;
                    break;
                case 15:
                    mouse.position = new Vector2(202, 571);
                    mouse.velocity = Vector2.Zero;
                    break;
                case 16:
                    mouse.position = new Vector2(1082, 579);
                    mouse.velocity = Vector2.Zero;
                    break;
                case 17:
                    mouse.position = new Vector2(640, 360);
                    mouse.velocity = Vector2.Zero;
                    break;
                case 18:
                    mouse.position = new Vector2(640, 360);
                    mouse.velocity = Vector2.Zero;
                    break;
            }
        }

        /// <summary>
        /// Load objects of cheese
        /// </summary>
        /// <param name="levelIndex"></param>
        public void LoadObjects(int levelIndex)
        {
            // Level 3 reads Cheesefile3.txt from the title's install folder.
            string filepath = "Cheesefile" + levelIndex + ".txt";
            filepath = System.IO.Path.Combine(Microsoft.Xna.Framework.Storage.StorageContainer.TitleLocation, filepath);
            LoadCheese(filepath);
        }
        /// <summary>
        /// Initializes cheese objects from text file
        /// </summary>
        /// <param name="filename"></param>
        public void LoadCheese(string filename)
        {
            List<string> lines = new List<string>();
            List<Vector2> cheesePos = new List<Vector2>();

            // The whole file is read before parsing; if opening it throws, no cheese is added.
            using (System.IO.StreamReader reader = new System.IO.StreamReader(filename))
            {
                string line = reader.ReadLine();

                while (line != null)
                {
                    lines.Add(line);
                    line = reader.ReadLine();
                }
            }

            for (int i = 0; i < lines.Count(); i++)
            {
                string[] dimensions;

                // Each line must start with two comma-separated integers; an empty or malformed
                // line makes Convert or the index throw.
                dimensions = lines[i].Split(',');
                int x = Convert.ToInt32(dimensions[0]);
                int y = Convert.ToInt32(dimensions[1]);
                x-=12;
                y-=12;
                Console.WriteLine(x);
                Console.WriteLine(y);
                cheesePos.Add(new Vector2(x, y));
            }

            for (int i = 0; i < cheesePos.Count();i++)
            {
                // Each cheese is worth 100 plus 100 per difficulty step, so difficulty 2 gives
                // 300.
                CheeseObjects.Add(new Cheese(screenManager, 100 + 100 * screenManager.CurrentData.Difficulty, cheesePos[i]));
                // Index i matches the new cheese only while the list was empty before this loop,
                // as it is after construction.
                CheeseObjects[i].LoadContent();
            }
        }

        /// <summary>
        /// Opens a one-pane sign-in prompt unless the guide is already showing, so later frames do
        /// not open it again.
        /// </summary>
        public void CheckProfile()
        {
            if (!Guide.IsVisible)
            {
                Guide.ShowSignIn(1, false);
            }
        }


    }
}
