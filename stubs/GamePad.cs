// Stand-in for the Xbox 360 controller (Microsoft.Xna.Framework.Input.GamePad), which is not there
// under Xvfb: player one's pad is always connected and driven by the keyboard (arrow keys are the
// D-pad, Enter is Start, A is A, B is B); the other pads are not connected.
namespace Microsoft.Xna.Framework.Input
{
    public static class GamePad
    {
        /// <summary>
        /// Buttons held on player one's pad besides those the keyboard holds; tests press the pad here.
        /// </summary>
        internal static Buttons Held;

        public static GamePadState GetState(PlayerIndex playerIndex)
        {
            if (playerIndex != PlayerIndex.One)
                return GamePadState.Default;

            KeyboardState keyboard = Keyboard.GetState();
            Buttons buttons = Held;
            if (keyboard.IsKeyDown(Keys.Up)) buttons |= Buttons.DPadUp;
            if (keyboard.IsKeyDown(Keys.Down)) buttons |= Buttons.DPadDown;
            if (keyboard.IsKeyDown(Keys.Left)) buttons |= Buttons.DPadLeft;
            if (keyboard.IsKeyDown(Keys.Right)) buttons |= Buttons.DPadRight;
            if (keyboard.IsKeyDown(Keys.Enter)) buttons |= Buttons.Start;
            if (keyboard.IsKeyDown(Keys.A)) buttons |= Buttons.A;
            if (keyboard.IsKeyDown(Keys.B)) buttons |= Buttons.B;
            return new GamePadState(Vector2.Zero, Vector2.Zero, 0f, 0f, buttons);
        }
    }
}
