using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.GamerServices;

namespace MouseMaze
{
    /// <summary>
    /// Shown when the mouse reaches the exit: the level's time and the score. A, Enter or Start goes
    /// on to the next level, or back to a new main menu after the last level or the trial's levels.
    /// </summary>
    public class EndLevelScreen : Screen
    {
        /// <summary>
        /// SetMouse's last case.
        /// </summary>
        const int lastLevel = 18;
        /// <summary>
        /// The last level a trial player may play.
        /// </summary>
        const int lastTrialLevel = 3;

        private bool alreadyPlayed = false;

        public EndLevelScreen(ScreenManager screenManager)
        {
            this.screenManager = screenManager;
            currentScreenState = ScreenState.Hidden;
        }

        public override void HandleInput()
        {
            if (currentScreenState != ScreenState.Active) return;

            if (screenManager.Input.keyPressed(Keys.A) || screenManager.Input.keyPressed(Keys.Enter) ||
                screenManager.Input.ButtonPressed(screenManager.Player.Index, Buttons.A) ||
                screenManager.Input.ButtonPressed(screenManager.Player.Index, Buttons.Start))
            {
                screenManager.CurrentData.Level++;
                if ((Guide.IsTrialMode && screenManager.CurrentData.Level > lastTrialLevel) || screenManager.CurrentData.Level > lastLevel)
                {
                    // The main menu offers the purchase screen to a trial player from here.
                    screenManager.ReplaceScreen(new MainMenuScreen(screenManager), ScreenManager.MAINMENUSCREEN);
                    screenManager.SwapScreen(ScreenManager.ENDLEVELSCREEN, ScreenManager.MAINMENUSCREEN);
                }
                else
                {
                    screenManager.ReplaceScreen(new SinglePlayerScreen(screenManager), ScreenManager.SINGLEPLAYERSCREEN);
                    screenManager.SwapScreen(ScreenManager.ENDLEVELSCREEN, ScreenManager.SINGLEPLAYERSCREEN);
                }
            }

            base.HandleInput();
        }

        public override void Update(GameTime gameTime)
        {
            if (!alreadyPlayed)
            {
                alreadyPlayed = true;
                screenManager.AudioManager.PlaySound("fanfare");
            }

            HandleInput();
            base.Update(gameTime);
        }

        public override void Draw(SpriteBatch spriteBatch)
        {
            spriteBatch.Begin();

            string title = "Level Complete!";
            string time = "Time - " + screenManager.TimeToBeat.ToString(@"mm\:ss");
            string score = "Score - " + screenManager.CurrentData.Score.ToString();
            string pressAText = "Press A to continue";
            Color color = new Color(Color.White, (byte)alphaValue);

            screenManager.GameText.Draw(title, new Vector2(screenManager.ScreenCenter.X - screenManager.GameText.Measure(title).X / 2, screenManager.ScreenCenter.Y - 100), color);
            screenManager.GameText.Draw(time, new Vector2(screenManager.ScreenCenter.X - screenManager.GameText.Measure(time).X / 2, screenManager.ScreenCenter.Y), color);
            screenManager.GameText.Draw(score, new Vector2(screenManager.ScreenCenter.X - screenManager.GameText.Measure(score).X / 2, screenManager.ScreenCenter.Y + 50), color);
            screenManager.GameText.Draw(pressAText, new Vector2(screenManager.ScreenCenter.X - screenManager.GameText.Measure(pressAText).X / 2, screenManager.safeArea.Height - 50), color);

            spriteBatch.End();
        }
    }
}
