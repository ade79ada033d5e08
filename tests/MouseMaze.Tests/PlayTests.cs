/*
 * Plays levels of the real game through the Driver: holding a direction on the pad moves the mouse
 * until a condition holds. The tests then check score, lives, level and which screen is active.
 * Some tests set CurrentData fields or the trial flag directly to reach a case quickly. They
 * restore the static trial flag and sign-in state that later tests share.
 */
extern alias game;
using System;
using System.IO;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Xunit;
using Guide = game::Microsoft.Xna.Framework.GamerServices.Guide;

namespace MouseMaze.Tests
{
    public class PlayTests
    {
        /// <summary>
        /// Looked up on each call because EndLevelScreen and EndLevel replace the screen at this
        /// index with a new instance.
        /// </summary>
        static SinglePlayerScreen Level(Driver game) => (SinglePlayerScreen)game[ScreenManager.SINGLEPLAYERSCREEN];

        static bool Shows(Driver game, int index) => game[index].CurrentScreenState == Screen.ScreenState.Active;

        [Fact]
        public void NewGameSignsInAndStartsLevelZeroInTheChosenColourAndDifficulty()
        {
            // Sign-in state is static and outlives earlier tests. Player one is signed out so the
            // new game must go through sign-in, which signs in a gamer named after the user's
            // login.
            Gamer.SignedInGamers.SignIn(PlayerIndex.One, null);
            // Right from Easy wraps round to Hard.
            using (Driver game = new Driver().ToLevel(Buttons.DPadRight))
            {
                Assert.Equal(Environment.UserName, Gamer.SignedInGamers[PlayerIndex.One].Gamertag);
                Assert.Equal(Environment.UserName, game.Manager.Player.Gamertag);
                Assert.Equal(0, game.Manager.CurrentData.Level);
                Assert.Equal(3, game.Manager.CurrentData.Lives);
                Assert.Equal(Color.WhiteSmoke, game.Manager.CurrentData.MouseColor);
                // Difficulty 2 is Hard. There each of the three cheeses is worth 300, against the
                // 100 the first cheese scores at ToLevel's default difficulty.
                Assert.Equal(2, game.Manager.CurrentData.Difficulty);
                Assert.Equal(new[] { 300, 300, 300 }, Level(game).CheeseObjects.Select(cheese => cheese.PointValue));
            }
        }

        [Fact]
        public void CheeseScoresAndTheExitEndsTheLevel()
        {
            using (Driver game = new Driver().ToLevel())
            {
                game.Hold(Buttons.DPadRight, () => Level(game).Score > 0, 4);
                Assert.Equal(100, Level(game).Score);
                Assert.False(Level(game).CheeseObjects[0].IsActive);

                game.Hold(Buttons.DPadRight, () => Shows(game, ScreenManager.ENDLEVELSCREEN), 8);
                Assert.Equal(300, game.Manager.CurrentData.Score);
                Assert.True(game.Manager.TimeToBeat > TimeSpan.FromSeconds(5));

                // A on the end screen raises Level from 0 to 1 and builds a new level screen. Its
                // own score starts at 0, while the running total of 300 in CurrentData is kept.
                game.Press(Buttons.A);
                game.Active(ScreenManager.SINGLEPLAYERSCREEN);
                Assert.Equal(1, game.Manager.CurrentData.Level);
                Assert.Equal(300, game.Manager.CurrentData.Score);
                Assert.Equal(0, Level(game).Score);
            }
        }

        [Fact]
        public void TouchingTheWallShocksAndTakesALifeTwoSecondsLater()
        {
            using (Driver game = new Driver().ToLevel())
            {
                game.Hold(Buttons.DPadUp, () => game.Manager.CurrentData.Lives < 3, 6);
                // Only one life is taken although up stays held through the shock and the wait.
                Assert.Equal(2, game.Manager.CurrentData.Lives);

                // Back at the start: going right eats the first cheese again.
                game.Hold(Buttons.DPadRight, () => Level(game).Score > 0, 4);
            }
        }

        [Fact]
        public void LosingTheLastLifeEndsTheGame()
        {
            using (Driver game = new Driver().ToLevel())
            {
                // With no lives left, the next wall touch ends the game rather than taking a life.
                // The score of 1234 is the target the rolling score must reach.
                game.Manager.CurrentData.Lives = 0;
                game.Manager.CurrentData.Score = 1234;
                game.Hold(Buttons.DPadUp, () => Shows(game, ScreenManager.GAMEOVERSCREEN), 6);
                GameOverScreen over = (GameOverScreen)game[ScreenManager.GAMEOVERSCREEN];
                // The frame texture takes the video's width from the content file, expected to be
                // 640.
                Assert.Equal(640, over.gameOverVideoTexture.Width);
                game.Until(() => over.rollingScore == 1234);

                // The pad's A, as the prompt asks.
                game.Press(Buttons.A);
                game.Active(ScreenManager.MAINMENUSCREEN);
            }
        }

        [Fact]
        public void StartPausesAndReturnToGameOrBResumes()
        {
            using (Driver game = new Driver().ToLevel())
            {
                foreach (Buttons resume in new[] { Buttons.A, Buttons.B })
                {
                    game.Press(Buttons.Start);
                    game.Active(ScreenManager.PAUSESCREEN);
                    Assert.Equal(Screen.ScreenState.Covering, Level(game).CurrentScreenState);
                    game.Press(resume);
                    game.Active(ScreenManager.SINGLEPLAYERSCREEN);
                }
            }
        }

        [Fact]
        public void QuitToMenuLeavesTheLevel()
        {
            using (Driver game = new Driver().ToLevel())
            {
                game.Press(Buttons.Start);
                game.Active(ScreenManager.PAUSESCREEN);
                game.Press(Buttons.DPadUp);
                game.Press(Buttons.A);
                game.Active(ScreenManager.MAINMENUSCREEN);
                Assert.Equal(Screen.ScreenState.Hidden, Level(game).CurrentScreenState);
            }
        }

        [Fact]
        public void ASavedGameLoadsAfterARestart()
        {
            using (Driver game = new Driver().ToLevel())
            {
                game.Manager.CurrentData.Level = 2;
                game.Manager.CurrentData.Lives = 1;
                game.Manager.CurrentData.Score = 700;
                game.Press(Buttons.Start);
                game.Active(ScreenManager.PAUSESCREEN);
                game.Press(Buttons.DPadDown);
                game.Press(Buttons.A);
                game.Active(ScreenManager.SAVEGAMESCREEN);
                // The player is still signed in from the new game, so one A on the save screen
                // asks for a device, writes the file and returns to the level.
                game.Press(Buttons.A);
                game.Active(ScreenManager.SINGLEPLAYERSCREEN);
                // The Driver points XDG_DATA_HOME at SaveHome, so the file lands in
                // SaveHome/SavedGames/MouseMaze/<login>.xml. SaveHome is static, so the second
                // driver below reads the same folder.
                Assert.True(File.Exists(Path.Combine(Driver.SaveHome, "SavedGames", "MouseMaze", Environment.UserName + ".xml")));
            }

            // Signing out makes the second game start like a fresh launch, with no gamer signed
            // in.
            Gamer.SignedInGamers.SignIn(PlayerIndex.One, null);
            using (Driver game = new Driver().ToMainMenu())
            {
                game.Press(Buttons.Start);
                game.Active(ScreenManager.SINGLEPLAYERMENUSCREEN);
                game.Press(Buttons.DPadDown);
                game.Press(Buttons.Start);
                game.Active(ScreenManager.LOADGAMESCREEN);
                // The first confirm only signs in.
                game.Press(Buttons.A);
                Assert.True(Shows(game, ScreenManager.LOADGAMESCREEN));
                game.Press(Buttons.A);
                game.Active(ScreenManager.SINGLEPLAYERSCREEN);
                SaveGameData data = game.Manager.CurrentData;
                Assert.Equal((2, 1, 700, Color.WhiteSmoke), (data.Level, data.Lives, data.Score, data.MouseColor));
            }
        }

        [Fact]
        public void LoadingWithNoSaveStartsAFreshGame()
        {
            using (Driver game = new Driver().ToMainMenu())
            {
                // No save exists under this gamertag. Lives are zeroed first, so the check shows
                // LoadGame returned new data rather than the current game's.
                game.Manager.Player.Gamertag = "nobody";
                game.Manager.CurrentData.Lives = 0;
                // EndShowStorageDeviceSelector ignores its argument and returns a device, so
                // LoadGame can be called directly.
                SaveGameData data = ((LoadGameScreen)game[ScreenManager.LOADGAMESCREEN]).LoadGame(Guide.EndShowStorageDeviceSelector(null));
                Assert.Equal((0, 3, 0), (data.Level, data.Lives, data.Score));
            }
        }

        [Fact]
        public void TheTrialEndsAfterLevelThree()
        {
            using (Driver game = new Driver().ToLevel())
            {
                // Leaving level 3 raises Level to 4, past the trial's last level, so play goes to
                // the main menu. The test then expects the purchase screen, with the level back at
                // 0.
                EndLevel(game, 3);
                game.Active(ScreenManager.PURCHASEGAMESCREEN);
                Assert.Equal(0, game.Manager.CurrentData.Level);
            }
        }

        [Fact]
        public void TheFullGameGoesOnAfterLevelThreeAndEndsAfterLevelEighteen()
        {
            Guide.IsTrialMode = false;
            try
            {
                using (Driver game = new Driver().ToLevel())
                {
                    EndLevel(game, 3);
                    game.Active(ScreenManager.SINGLEPLAYERSCREEN);
                    Assert.Equal(4, game.Manager.CurrentData.Level);

                    // Leaving level 18 raises Level to 19, past the last level, which leads to a
                    // main menu without a Purchase entry.
                    EndLevel(game, 18);
                    game.Active(ScreenManager.MAINMENUSCREEN);
                    Assert.DoesNotContain(((MainMenuScreen)game[ScreenManager.MAINMENUSCREEN]).menuEntries, entry => entry.EntryText == "Purchase");
                }
            }
            finally
            {
                Guide.IsTrialMode = true;
            }
        }

        /// <summary>Shows the end of the given level, then presses A on it.</summary>
        static void EndLevel(Driver game, int level)
        {
            // The level is set before a new SinglePlayerScreen is built, so the new screen plays
            // that level. SwapScreen is then called with the same index on both sides to show it.
            game.Manager.CurrentData.Level = level;
            game.Manager.ReplaceScreen(new SinglePlayerScreen(game.Manager), ScreenManager.SINGLEPLAYERSCREEN);
            game.Manager.SwapScreen(ScreenManager.SINGLEPLAYERSCREEN, ScreenManager.SINGLEPLAYERSCREEN);
            game.Active(ScreenManager.SINGLEPLAYERSCREEN);
            // The exit lies straight left or right of the start.
            game.Hold(level == 3 ? Buttons.DPadLeft : Buttons.DPadRight, () => Shows(game, ScreenManager.ENDLEVELSCREEN), 9);
            game.Press(Buttons.A);
        }
    }
}
