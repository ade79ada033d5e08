/*
 * Shows the end-of-game screen: a video centred on screen, a score that counts up to the stored
 * score, and a prompt to continue. LoadContent must run before Update or Draw, because it creates
 * the player, loads the video and sizes its rectangle. The first Update starts the sounds and the
 * video, and every Update steps rollingScore and polls input. Confirming builds a fresh
 * MainMenuScreen and swaps to it. Draw keeps the last frame it fetched, so the picture stays on
 * screen after playback stops.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Media;

namespace MouseMaze
{
    public class GameOverScreen : Screen
    {
        public Sprite PressA;
        public Video gameOverVideo;
        public Texture2D gameOverVideoTexture;
        public VideoPlayer player;
        public Rectangle videoRect;
        /// <summary>
        /// Displayed score. It starts at 0 and climbs on each Update until it equals
        /// CurrentData.Score, and it never passes that score (see Update).
        /// </summary>
        public int rollingScore;

        /// <summary>
        /// Stays true until the first Update starts playback. While it is true and the screen is
        /// not active, HandleInput ignores input.
        /// </summary>
        public bool playVideo;

        private IAsyncResult result;

        private bool alreadyPlayed = false;

        public GameOverScreen(ScreenManager screenManager)
        {
            this.screenManager = screenManager;
            CurrentScreenState = ScreenState.Hidden;

            playVideo = true;

            PressA = new Sprite();
        }

        public override void LoadContent()
        {
            PressA.LoadContent(screenManager.Content, "ButtonA");

            gameOverVideo = screenManager.Content.Load<Video>("GameOverVideo");
            player = new VideoPlayer();
            // Centres the video at its own size on ScreenCenter. For example, a 640x360 video with
            // centre (640,360) gets the rectangle (320,180,640,360).
            videoRect = new Rectangle((int)screenManager.ScreenCenter.X - gameOverVideo.Width / 2, (int)screenManager.ScreenCenter.Y - gameOverVideo.Height / 2,
                    gameOverVideo.Width, gameOverVideo.Height);

            base.LoadContent();
        }

        public override void HandleInput()
        {
            // Input is skipped only when the screen is inactive and playback has not begun. Once
            // playVideo is false, presses are read in any screen state.
            if (currentScreenState != ScreenState.Active && playVideo)
                return;

            if (screenManager.Input.ButtonPressed(screenManager.Player.Index, Buttons.Start) || screenManager.Input.keyPressed(Keys.A) || screenManager.Input.ButtonPressed(screenManager.Player.Index, Buttons.A) || screenManager.Input.ButtonPressed(screenManager.Player.Index, Buttons.B))
            {
                // A new MainMenuScreen is built and passed in under the MAINMENUSCREEN key before
                // the swap to that key.
                screenManager.ReplaceScreen(new MainMenuScreen(screenManager), ScreenManager.MAINMENUSCREEN);
                screenManager.SwapScreen(ScreenManager.GAMEOVERSCREEN, ScreenManager.MAINMENUSCREEN);
            }

            base.HandleInput();
        }

        public override void Update(GameTime gameTime)
        {
            // The song and the sound start only on the first Update of this instance.
            if (!alreadyPlayed)
            {
                screenManager.AudioManager.PlaySong("blanksong");
                screenManager.AudioManager.PlaySound("wah");
                alreadyPlayed = true;
            }

            if (playVideo)
            {
                player.Play(gameOverVideo);
                playVideo = false;
            }

            if (rollingScore < screenManager.CurrentData.Score)
            {
                // Steps by a twentieth of the remaining gap, clamped to 1..1000, so the count
                // slows near the end and lands exactly on the score. A score of 1000 from 0 gives
                // +50, then +47 (950/20); any gap under 20 gives +1; a gap of 100000 is capped at
                // +1000. The step is never larger than the gap, so rollingScore never passes the
                // score.
                rollingScore += MathHelper.Clamp((screenManager.CurrentData.Score - rollingScore) / 20, 1, 1000);
            }

            HandleInput();

            base.Update(gameTime);
        }

        public override void Draw(SpriteBatch spriteBatch)
        {
            spriteBatch.Begin();

            // A new frame is fetched only while the player is running; after it stops, the last
            // fetched texture keeps being drawn.
            if (player.State != MediaState.Stopped)
                gameOverVideoTexture = player.GetTexture(); 

            spriteBatch.Draw(gameOverVideoTexture, videoRect, new Color(Color.White, (byte)alphaValue));

            string title = "Game Over!";
            string score = "Score - " + rollingScore.ToString();
            string pressAText = "Press A to continue";

            // Each line is centred by half its measured width. The title's top sits half the
            // texture's height above the centre, which is the video's top edge when the texture
            // matches the video size.
            screenManager.GameText.Draw(title, new Vector2(screenManager.ScreenCenter.X - screenManager.GameText.Measure(title).X/2, screenManager.ScreenCenter.Y - (gameOverVideoTexture.Height / 2)), Color.White);
            // The score line sits 100 above safeArea.Height and the prompt sits 50 above it.
            screenManager.GameText.Draw(score, new Vector2(screenManager.ScreenCenter.X - screenManager.GameText.Measure(score).X/2, screenManager.safeArea.Height - 100), Color.White);
            screenManager.GameText.Draw(pressAText, new Vector2(screenManager.ScreenCenter.X - screenManager.GameText.Measure(pressAText).X/2, screenManager.safeArea.Height - 50), Color.White);
                        
            spriteBatch.End();
        }
    }
}
