using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace MouseMaze
{

    /// <summary>
    /// Saved game structure.  Holds information to continue a saved game.
    /// </summary>
    public class SaveGameData
    {
        #region Private Members

        private int score;
        private int level;
        private Color mouseColor;
        private int lives;

        /// <summary>
        /// Difficulty score:  0 = Easy, 1 = Medium, 2 = Hard
        /// </summary>
        private int difficulty;

        #endregion

        #region Properties

        public int Score
        {
            get { return score; }
            set { score = value; }
        }

        public int Level
        {
            get { return level; }
            set { level = value; }
        }

        public Color MouseColor
        {
            get { return mouseColor; }
            set { mouseColor = value; }
        }

        public int Lives
        {
            get { return lives; }
            set { lives = value; }
        }

        public int Difficulty
        {
            get { return difficulty; }
            set { difficulty = value; }
        }

        #endregion

        /// <summary>
        /// Constructor
        /// </summary>
        public SaveGameData()
        {
            score = 0;
            level = 0;
            // Starting lives for a new run; a new run in the character select screen also sets
            // lives back to 3.
            lives = 3;
            difficulty = 0;
            mouseColor = Color.Gray;
        }

        /// <summary>
        /// Returns this object to the same values the constructor sets, so an object can be reused
        /// for a new game.
        /// </summary>
        public void Reset()
        {
            score = 0;
            level = 0;
            lives = 3;
            difficulty = 0;
            mouseColor = Color.Gray;
        }
    }

    /// <summary>
    /// Player data strucutre.  Holds information to record player information
    /// </summary>
    public class PlayerData
    {
        #region Private Members

        private PlayerIndex index;
        private GamerProfile profile;
        private string gamertag;

        #endregion

        #region Properties

        public PlayerIndex Index
        {
            get { return index; }
            set { index = value; }
        }

        public GamerProfile Profile
        {
            get { return profile; }
            set { profile = value; }
        }

        public string Gamertag
        {
            get { return gamertag; }
            set { gamertag = value; }
        }

        #endregion

        /// <summary>
        /// Constructor
        /// </summary>
        public PlayerData()
        {
            // Defaults to the first controller; the logo screen overwrites it with whichever pad
            // pressed A.
            index = PlayerIndex.One;
        }
    }

    public class ScreenManager : DrawableGameComponent
    {
		
		#region Constants
		
		// Contains the indexes of all Screens
		public static int LOGOSCREEN = 0;
		/// <summary>
		/// These values are positions in the screens list, so screens must be added in exactly this
		/// order for SwapScreen and CoverScreen to reach the intended screen.
		/// </summary>
		public static int MAINMENUSCREEN = 1;
		public static int SINGLEPLAYERSCREEN = 2;
		public static int SINGLEPLAYERMENUSCREEN = 3;
		public static int PAUSESCREEN = 4;
		public static int SAVEGAMESCREEN = 5;
		public static int LOADGAMESCREEN = 6;
		public static int ENDLEVELSCREEN = 7;
		public static int HOWTOPLAYSCREEN = 8;
		public static int GAMEOVERSCREEN = 9;
		public static int CHARACTERSELECTSCREEN = 10;
		public static int CREDITSSCREEN = 11;
		public static int EXITGAMESCREEN = 12;
		public static int PURCHASEGAMESCREEN = 13;

		#endregion
		
		#region Members
		
		/// <summary>
		/// Captured once from the viewport in the constructor and not refreshed if the viewport
		/// changes later.
		/// </summary>
		public Rectangle safeArea;

		public HighScore[] HighScoreList;
		// Controls the number of highscores to be displayed
		public int scoreCount = 10;
		public int Score;
		public TimeSpan TimeToBeat;
		public int CurrentLevel;
		public SaveGameData CurrentData;
		
		#endregion
		
		#region Private Members
		
		// Contains all the Screen objects
		private List<Screen> screens = new List<Screen>();
		
		private InputHandler input;
		private AudioManager audioManager;
		private ContentManager content;
		private SpriteBatch spriteBatch;
		private Text gameText;
		private GraphicsDeviceManager graphics;
		private PlayerData player;
		private int screenWidth;
		private int screenHeight;
		private Vector2 screenCenter;
		
		#endregion
		
		#region Properties
		
		public Screen[] Screens
		{
            // Returns a copy, so adding to or removing from the returned array does not change the
            // managed list.
            get { return screens.ToArray(); }
		}

        public InputHandler Input
        {
            get { return input; }
            set { input = value; }
        }

        public AudioManager AudioManager
        {
            get { return audioManager; }
            set { audioManager = value; }
        }

        public ContentManager Content
        {
            get { return content; }
            set { content = value; }
        }

        public SpriteBatch SpriteBatch
        {
            get { return spriteBatch; }
            set { spriteBatch = value; }
        }

        public Text GameText
        {
            get { return gameText; }
            set { gameText = value; }
        }

        /// <summary>
        /// Returns the graphics device manager, which communicates with the Game1 class
        /// </summary>
        public GraphicsDeviceManager Graphics
        {
            get { return graphics; }
        }

        public PlayerData Player {
            get { return player; }
            set { player = value; }
        }

        /// <summary>
        /// Returns the width of the target screen
        /// </summary>
        public int ScreenWidth
        {
            get { return screenWidth; }
        }

        /// <summary>
        /// Returns the height of the target screen
        /// </summary>
        public int ScreenHeight
        {
            get { return screenHeight; }
        }

        /// <summary>
        /// Returns the center of the target screen
        /// </summary>
        public Vector2 ScreenCenter
        {
            get { return screenCenter; }
        }

		#endregion
		
		/// <summary>
        /// Constructor
        /// </summary>
        /// <param name="game">The game object containing this ScreenManager</param>
		public ScreenManager(Game game, InputHandler input, AudioManager audioManager, ContentManager content, 
		                     GraphicsDeviceManager graphics)
            : base(game)
        {
            this.input = input;           
			this.audioManager = audioManager;
            // Sound and song names must match content asset names; they are loaded here, before
            // any screen can ask for them.
            this.audioManager.LoadSound("electrocute3");
            this.audioManager.LoadSound("fanfare");
            this.audioManager.LoadSound("wah");

            this.audioManager.LoadSong("theme");
            this.audioManager.LoadSong("blanksong");
            this.audioManager.LoadSong("music0");
            this.audioManager.LoadSong("music1");
            this.audioManager.LoadSong("music2");
			this.content = content;			
			this.graphics = graphics;
   
            // Text is built here but its font loads only in LoadContent, so Font must not be read
            // before then.
            gameText = new Text(this, "Pricedown");

            screenWidth = this.graphics.GraphicsDevice.Viewport.Width;
            screenHeight = this.graphics.GraphicsDevice.Viewport.Height;
            // Integer division before conversion: a 1280x720 viewport gives a centre of (640,
            // 360), and odd sizes lose the half pixel.
            screenCenter = new Vector2(screenWidth / 2, screenHeight / 2);

            CurrentData = new SaveGameData();

            player = new PlayerData();
			
			// Every slot is filled with an empty HighScore, so the list never holds null entries.
			HighScoreList = new HighScore[scoreCount];
			for(int i=0; i< scoreCount; i++)
				HighScoreList[i] = new HighScore();
            safeArea = this.graphics.GraphicsDevice.Viewport.TitleSafeArea;
			
            // Overwrites the graphics manager passed in with the one registered in the game
            // services.
            this.graphics = (GraphicsDeviceManager)Game.Services.GetService(typeof(IGraphicsDeviceManager));
        }

		protected override void LoadContent()
		{
			spriteBatch = new SpriteBatch(graphics.GraphicsDevice);
			gameText.LoadContent();
			// Tightens the font's line spacing once; calling LoadContent again would shrink it by
			// another 5 each time.
			gameText.Font.LineSpacing -= 5;
			foreach (Screen screen in screens)
			{
				// Screens that are currently Hidden are skipped here; AddScreen and ReplaceScreen
				// have already loaded their own content.
				if (screen.CurrentScreenState != Screen.ScreenState.Hidden)
					screen.LoadContent();
			}
			base.LoadContent();
		}
        #region Screen Management Methods

        /// <summary>
        /// Adds a screen to the screens list
        /// </summary>
        /// <param name="screen">Add a screen of type Screen to the screens list</param>
        public void AddScreen(Screen screen)
		{
			// The manager must be set before LoadContent, because screens load through
			// screenManager.Content.
			screen.ScreenManager = this;
			screen.LoadContent();
			screens.Add(screen);
		}
		
		/// <summary>
        /// Replaces a given screen in the list with another screen
        /// </summary>
        /// <param name="screen">The screen to replace another screen with</param>
		/// <param name="index">The index of the screen to be replaced</param>
		public void ReplaceScreen(Screen screen, int index)
		{
			screen.ScreenManager = this;
			screen.LoadContent();
			// The index must already exist in the list; ReplaceScreen cannot append.
			screens.RemoveAt(index);
			screens.Insert(index, screen);
		}

        /// <summary>
        /// Allows each screen to run logic
        /// </summary>
        /// <param name="gameTime">provides a snapshot of timing values</param>
		public override void Update(GameTime gameTime)
		{
			for (int i = 0; i < screens.Count; i++)
			{
				// Hidden screens are skipped, so only active, transitioning or covering screens
				// take input and advance.
				if (screens[i].CurrentScreenState == Screen.ScreenState.Active || screens[i].CurrentScreenState ==
				    Screen.ScreenState.TransitionOff || screens[i].CurrentScreenState == Screen.ScreenState.TransitionOn ||
				    screens[i].CurrentScreenState == Screen.ScreenState.Covering)
					screens[i].Update(gameTime);
			}
			base.Update(gameTime);
		}

        /// <summary>
        /// This is called when the game should draw itself.
        /// </summary>
        /// <param name="gameTime">Provides a snapshot of timing values.</param>
		public override void Draw(GameTime gameTime)
		{
			// Screens draw in list order, so a screen with a higher index draws on top of one with
			// a lower index.
			for (int i = 0; i < screens.Count; i++)
			{
				if (screens[i].CurrentScreenState != Screen.ScreenState.Hidden)
					screens[i].Draw(spriteBatch);
			}
		}

        /// <summary>
        /// Swaps one screen for another.  Effectively changes screens.
        /// </summary>
        /// <param name="fromScreen">The screen to hide</param>
        /// <param name="toScreen">The screen to swap in</param>
        public void SwapScreen(int fromScreen, int toScreen)
		{
			// Hides every screen first, so any covered or transitioning screen is cleared before
			// the two named screens are set.
			for (int i = 0; i < screens.Count; i++)
			{
				screens[i].CurrentScreenState = Screen.ScreenState.Hidden;
			}
			screens[fromScreen].CurrentScreenState = Screen.ScreenState.TransitionOff;
			screens[toScreen].CurrentScreenState = Screen.ScreenState.TransitionOn;
		}
        
        /// <summary>
        /// One screen goes in front of another.  Allows for a Pause effect.
        /// </summary>
        /// <param name="fromScreen">The screen to draw</param>
        /// <param name="toScreen">The screen to go in front</param>
		public void CoverScreen(int fromScreen, int toScreen)
		{
			// Remembers the screen underneath so the covering screen can hand control back to it
			// later.
			screens[toScreen].CoveringScreen = fromScreen;
			// Unlike SwapScreen, other screens keep their state, and the covered screen stays
			// visible behind the new one.
			screens[fromScreen].CurrentScreenState = Screen.ScreenState.Covering;
			screens[toScreen].CurrentScreenState = Screen.ScreenState.TransitionOn;
		}

        #endregion
    }
    
}
