extern alias game;
using System;
using System.IO;
using System.Linq;
using Microsoft.Xna.Framework.Input;
using Xunit;
using GamePad = game::Microsoft.Xna.Framework.Input.GamePad;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace MouseMaze.Tests
{
    /// <summary>
    /// Runs the real Game1 frame by frame under Xvfb and presses player one's pad through the GamePad stand-in.
    /// Saves go to a fresh folder for each driver.
    /// </summary>
    sealed class Driver : IDisposable
    {
        public readonly Game1 Game = new Game1();
        public readonly ScreenManager Manager;

        public Driver()
        {
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", SaveHome);
            GamePad.Held = 0;
            Game.RunOneFrame();
            Manager = Game.Components.OfType<ScreenManager>().Single();
        }

        public static readonly string SaveHome = Path.Combine(Path.GetTempPath(), "MouseMazeTests", Guid.NewGuid().ToString());

        public Screen this[int index] => Manager.Screens[index];

        public void Frames(int count)
        {
            for (int i = 0; i < count; i++)
                Game.RunOneFrame();
        }

        /// <summary>Runs frames until the condition holds; fails after the given seconds of game time.</summary>
        public void Until(Func<bool> condition, double seconds = 3)
        {
            for (int i = 0; i < seconds * 60 && !condition(); i++)
                Game.RunOneFrame();
            Assert.True(condition());
        }

        /// <summary>Waits for the screen at index to be active, and one frame more, as a player would.</summary>
        public void Active(int index)
        {
            Until(() => this[index].CurrentScreenState == Screen.ScreenState.Active);
            Frames(1);
        }

        public void Press(Buttons button)
        {
            GamePad.Held = button;
            Frames(1);
            GamePad.Held = 0;
            Frames(1);
        }

        /// <summary>Holds the buttons until the condition holds.</summary>
        public void Hold(Buttons button, Func<bool> condition, double seconds)
        {
            GamePad.Held = button;
            Until(condition, seconds);
            GamePad.Held = 0;
        }

        /// <summary>From the logo to the main menu.</summary>
        public Driver ToMainMenu()
        {
            Press(Buttons.A);
            Active(ScreenManager.MAINMENUSCREEN);
            return this;
        }

        /// <summary>New Game, the difficulty changed by the given press, the first colour, and level 0 runs.</summary>
        public Driver ToLevel(Buttons difficulty = 0)
        {
            ToMainMenu();
            Press(Buttons.Start);
            Active(ScreenManager.SINGLEPLAYERMENUSCREEN);
            Press(Buttons.Start);
            Active(ScreenManager.CHARACTERSELECTSCREEN);
            Press(difficulty);
            Press(Buttons.DPadDown);
            Press(Buttons.A);
            Active(ScreenManager.SINGLEPLAYERSCREEN);
            return this;
        }

        public void Dispose()
        {
            GamePad.Held = 0;
            Game.Dispose();
        }
    }
}
