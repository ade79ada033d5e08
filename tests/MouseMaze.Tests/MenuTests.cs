/*
 * Drives the main menu through the Driver. Each test starts a fresh game, presses player one's pad
 * and waits for the expected screen to become active. The tests check which screens open and
 * close, and how the trial flag changes the menu.
 */
extern alias game;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Xunit;
using Guide = game::Microsoft.Xna.Framework.GamerServices.Guide;

namespace MouseMaze.Tests
{
    public class MenuTests
    {
        [Fact]
        public void StartsOnTheLogoWithTheThemeAndAGoesToTheMainMenu()
        {
            using (Driver game = new Driver())
            {
                Assert.Equal(1280, game.Manager.ScreenWidth);
                Assert.Equal(720, game.Manager.ScreenHeight);
                // MediaPlayer already reports a song playing after the single frame the Driver
                // constructor runs.
                Assert.Equal(MediaState.Playing, MediaPlayer.State);
                game.Active(ScreenManager.LOGOSCREEN);

                game.ToMainMenu();
                // The test expects the logo to have faded fully to Hidden by the time the main
                // menu is active.
                Assert.Equal(Screen.ScreenState.Hidden, game[ScreenManager.LOGOSCREEN].CurrentScreenState);
            }
        }

        [Fact]
        public void HowToPlayReturnsOnAOrB()
        {
            using (Driver game = new Driver().ToMainMenu())
            {
                foreach (Buttons back in new[] { Buttons.A, Buttons.B })
                {
                    game.Press(Buttons.DPadDown);
                    game.Press(Buttons.Start);
                    game.Active(ScreenManager.HOWTOPLAYSCREEN);
                    game.Press(back);
                    game.Active(ScreenManager.MAINMENUSCREEN);
                    // Moving the selection back up makes the second pass start from the same entry
                    // as the first.
                    game.Press(Buttons.DPadUp);
                }
            }
        }

        [Fact]
        public void CreditsScrollAndBReturns()
        {
            using (Driver game = new Driver().ToMainMenu())
            {
                game.Press(Buttons.DPadDown);
                game.Press(Buttons.DPadDown);
                game.Press(Buttons.Start);
                game.Active(ScreenManager.CREDITSSCREEN);
                game.Press(Buttons.B);
                game.Active(ScreenManager.MAINMENUSCREEN);
            }
        }

        [Fact]
        public void PurchaseLeavesATrialAndTheFullGameMenuHasNoPurchase()
        {
            using (Driver game = new Driver().ToMainMenu())
            {
                MainMenuScreen menu = (MainMenuScreen)game[ScreenManager.MAINMENUSCREEN];
                game.Press(Buttons.DPadUp);
                game.Press(Buttons.DPadUp);
                game.Press(Buttons.Start);
                // Thirty frames give the purchase entry time to act. The game stays a trial and
                // the menu stays active, so choosing it opens no other screen.
                game.Frames(30);
                Assert.True(Guide.IsTrialMode);
                Assert.Equal("Purchase", menu.menuEntries[3].EntryText);
                Assert.Equal(Screen.ScreenState.Active, menu.CurrentScreenState);

                // Trial mode is static and shared by every test, so it is restored in finally. One
                // frame later the same entry reads Quit Game, and Start on it now opens the exit
                // screen.
                Guide.IsTrialMode = false;
                try
                {
                    game.Frames(1);
                    Assert.Equal("Quit Game", menu.menuEntries[3].EntryText);
                    game.Press(Buttons.Start);
                    game.Active(ScreenManager.EXITGAMESCREEN);
                }
                finally
                {
                    Guide.IsTrialMode = true;
                }
            }
        }

        [Fact]
        public void QuitAsksFirstThenCloses()
        {
            using (Driver game = new Driver().ToMainMenu())
            {
                bool exiting = false;
                game.Game.Exiting += (sender, args) => exiting = true;
                game.Press(Buttons.DPadUp);
                game.Press(Buttons.Start);
                game.Active(ScreenManager.EXITGAMESCREEN);
                // A on the exit screen's first selection goes back to the menu without raising
                // Exiting.
                game.Press(Buttons.A);
                game.Active(ScreenManager.MAINMENUSCREEN);
                Assert.False(exiting);

                game.Press(Buttons.Start);
                game.Active(ScreenManager.EXITGAMESCREEN);
                // Down moves to the other choice, and A on it raises Exiting.
                game.Press(Buttons.DPadDown);
                game.Press(Buttons.A);
                Assert.True(exiting);
            }
        }
    }
}
