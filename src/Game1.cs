using System.IO;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Storage;

namespace MouseMaze
{
    /// <summary>
    /// The game: sets up the 1280x720 screen, the input handler, the audio and the screen manager,
    /// which holds every screen.
    /// </summary>
    public class Game1 : Microsoft.Xna.Framework.Game
    {
        GraphicsDeviceManager graphics;
        InputHandler input;
        AudioManager audioManager;
        ScreenManager screenManager;

        public Game1()
        {
            graphics = new GraphicsDeviceManager(this);
            graphics.PreferredBackBufferWidth = 1280;
            graphics.PreferredBackBufferHeight = 720;
            Content.RootDirectory = "Content";

            input = new InputHandler(this);
            Components.Add(input);
            audioManager = new AudioManager(Path.Combine(StorageContainer.TitleLocation, Content.RootDirectory));
        }

        /// <summary>
        /// The screen manager reads the viewport in its constructor, so it is made here, once the
        /// graphics device exists. Screens are added in the order of ScreenManager's index constants.
        /// </summary>
        protected override void Initialize()
        {
            screenManager = new ScreenManager(this, input, audioManager, Content, graphics);
            Components.Add(screenManager);

            screenManager.AddScreen(new LogoScreen(screenManager));
            screenManager.AddScreen(new MainMenuScreen(screenManager));
            screenManager.AddScreen(new SinglePlayerScreen(screenManager));
            screenManager.AddScreen(new SinglePlayerMenuScreen(screenManager));
            screenManager.AddScreen(new PauseScreen(screenManager));
            screenManager.AddScreen(new SaveGameScreen(screenManager));
            screenManager.AddScreen(new LoadGameScreen(screenManager));
            screenManager.AddScreen(new EndLevelScreen(screenManager));
            screenManager.AddScreen(new HowToPlayScreen(screenManager));
            screenManager.AddScreen(new GameOverScreen(screenManager));
            screenManager.AddScreen(new CharacterSelectScreen(screenManager));
            screenManager.AddScreen(new CreditsScreen(screenManager));
            screenManager.AddScreen(new ExitGameScreen(screenManager));
            screenManager.AddScreen(new PurchaseGameScreen(screenManager));

            base.Initialize();
        }

        protected override void Draw(GameTime gameTime)
        {
            GraphicsDevice.Clear(Color.Black);
            base.Draw(gameTime);
        }
    }
}
