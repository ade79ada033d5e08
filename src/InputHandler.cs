/*
 * Polls the keyboard and all four gamepads once per Update and keeps each new snapshot beside the
 * one from the previous call, so every query can compare the two. Button, key and thumbstick
 * queries read these arrays by player index. Edge tests such as pressed or released are true only
 * for the single update on which the state changed. The constructor registers the instance as the
 * game's IInputHandler service, so other code can fetch the current states through the interface.
 */
#region Using Statements
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Storage;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input;
#endregion

namespace MouseMaze
{
    public class InputHandler : GameComponent,IInputHandler
    {
        /// <summary>
        /// Before the first Update, both keyboard snapshots are default states with no keys down.
        /// </summary>
        private KeyboardState keyboardState, prevKeyboardState;
        public KeyboardState KeyboardState
        {
            get { return keyboardState; }
        }
        public KeyboardState PrevKeyboardState
        {
            get { return prevKeyboardState; }
        }
        /// <summary>
        /// Both arrays are indexed by the integer value of PlayerIndex, with One through Four
        /// mapping to 0 through 3.
        /// </summary>
        private GamePadState[] gamePads = new GamePadState[4], prevGamePads = new GamePadState[4];
        public GamePadState[] GamePads
        {
            get { return gamePads; }
        }
        public GamePadState[] PrevGamePads
        {
            get { return prevGamePads; }
        }

        public InputHandler(Game game) : base(game)
        {           
            prevGamePads[(int)PlayerIndex.One] = GamePad.GetState(PlayerIndex.One);
            prevGamePads[(int)PlayerIndex.Two] = GamePad.GetState(PlayerIndex.Two);
            prevGamePads[(int)PlayerIndex.Three] = GamePad.GetState(PlayerIndex.Three);
            prevGamePads[(int)PlayerIndex.Four] = GamePad.GetState(PlayerIndex.Four);
            // Registering under the interface type means a service lookup for IInputHandler
            // returns this instance.
            game.Services.AddService(typeof(IInputHandler), this);
        }

        public override void Update(GameTime gameTime)
        {
            // The old state must be copied before the new poll. Otherwise both fields would hold
            // the same state and every edge test would be false.
            prevKeyboardState = keyboardState;
            keyboardState = Keyboard.GetState();

            prevGamePads[(int)PlayerIndex.One] = gamePads[(int)PlayerIndex.One];
            prevGamePads[(int)PlayerIndex.Two] = gamePads[(int)PlayerIndex.Two];
            prevGamePads[(int)PlayerIndex.Three] = gamePads[(int)PlayerIndex.Three];
            prevGamePads[(int)PlayerIndex.Four] = gamePads[(int)PlayerIndex.Four];

            // The pads are polled after the copy above, so gamePads and prevGamePads are always
            // exactly one update apart.
            gamePads[(int)PlayerIndex.One] = GamePad.GetState(PlayerIndex.One);
            gamePads[(int)PlayerIndex.Two] = GamePad.GetState(PlayerIndex.Two);
            gamePads[(int)PlayerIndex.Three] = GamePad.GetState(PlayerIndex.Three);
            gamePads[(int)PlayerIndex.Four] = GamePad.GetState(PlayerIndex.Four);

            base.Update(gameTime);
        }


        /// <summary>
        /// True only on the update where the button goes from up to down. Holding it returns false
        /// afterwards, so one press is not counted again on later frames.
        /// </summary>
        public bool ButtonPressed(PlayerIndex playerIndex, Buttons button)
        {
            return(gamePads[(int)playerIndex].IsButtonDown(button) && prevGamePads[(int)playerIndex].IsButtonUp(button));
        }
        /// <summary>
        /// A level test with no edge check: true on every update while the button stays down.
        /// </summary>
        public bool IsButtonDown(PlayerIndex playerIndex, Buttons button)
        {
            return (gamePads[(int)playerIndex].IsButtonDown(button));
        }
        /// <summary>
        /// Returns the stick axes from the latest poll, each from -1 to 1, with X growing to the
        /// right and Y growing upward.
        /// </summary>
        public Vector2 ThumbStickPosition(PlayerIndex playerIndex, bool isRightStick)
        {            
            if(isRightStick)
                return gamePads[(int)playerIndex].ThumbSticks.Right;
            else
                return gamePads[(int)playerIndex].ThumbSticks.Left;
        }
        public float ThumbStickPositionX(PlayerIndex playerIndex, bool isRightStick)
        {
            if (isRightStick)
                return gamePads[(int)playerIndex].ThumbSticks.Right.X;
            else
                return gamePads[(int)playerIndex].ThumbSticks.Left.X;
        }
        public float ThumbStickPositionY(PlayerIndex playerIndex, bool isRightStick)
        {
            if (isRightStick)
                return gamePads[(int)playerIndex].ThumbSticks.Right.Y;
            else
                return gamePads[(int)playerIndex].ThumbSticks.Left.Y;
        }
        /// <summary>
        /// The same as ThumbStickPosition, but read from the snapshot taken one update earlier.
        /// </summary>
        public Vector2 PrevThumbStickPosition(PlayerIndex playerIndex, bool isRightStick)
        {
            if (isRightStick)
                return prevGamePads[(int)playerIndex].ThumbSticks.Right;
            else
                return prevGamePads[(int)playerIndex].ThumbSticks.Left;
        }
        public float PrevThumbStickPositionX(PlayerIndex playerIndex, bool isRightStick)
        {
            if (isRightStick)
                return prevGamePads[(int)playerIndex].ThumbSticks.Right.X;
            else
                return prevGamePads[(int)playerIndex].ThumbSticks.Left.X;
        }
        public float PrevThumbStickPositionY(PlayerIndex playerIndex, bool isRightStick)
        {
            if (isRightStick)
                return prevGamePads[(int)playerIndex].ThumbSticks.Right.Y;
            else
                return prevGamePads[(int)playerIndex].ThumbSticks.Left.Y;
        }

        /// <summary>
        /// X is current minus previous, but Y is previous minus current, so the Y sign is flipped.
        /// For example, pushing the stick up from 0.2 to 0.5 gives -0.3, matching screen
        /// coordinates where Y grows downward. Each component lies between -2 and 2.
        /// </summary>
        public Vector2 ThumbStickSpeed(PlayerIndex playerIndex, bool isRightStick)
        {
            if (isRightStick)
            {
                return new Vector2(gamePads[(int)playerIndex].ThumbSticks.Right.X - prevGamePads[(int)playerIndex].ThumbSticks.Right.X,
                    prevGamePads[(int)playerIndex].ThumbSticks.Right.Y - gamePads[(int)playerIndex].ThumbSticks.Right.Y);
            }
            else
            {
                return new Vector2(gamePads[(int)playerIndex].ThumbSticks.Left.X - prevGamePads[(int)playerIndex].ThumbSticks.Left.X,
                    prevGamePads[(int)playerIndex].ThumbSticks.Left.Y - gamePads[(int)playerIndex].ThumbSticks.Left.Y);
            }
        }
        /// <summary>
        /// Returns current minus previous X, so pushing right from -0.1 to 0.4 gives 0.5.
        /// </summary>
        public float ThumbStickSpeedX(PlayerIndex playerIndex, bool isRightStick)
        {
            if (isRightStick)
            {
                return (gamePads[(int)playerIndex].ThumbSticks.Right.X - prevGamePads[(int)playerIndex].ThumbSticks.Right.X);
            }
            else
            {
                return (gamePads[(int)playerIndex].ThumbSticks.Left.X - prevGamePads[(int)playerIndex].ThumbSticks.Left.X);
            }
        }
        /// <summary>
        /// Uses the same flipped sign as ThumbStickSpeed, so its result equals the Y component of
        /// ThumbStickSpeed for the same stick.
        /// </summary>
        public float ThumbStickSpeedY(PlayerIndex playerIndex, bool isRightStick)
        {
            if (isRightStick)
            {
                //return the change in value
                return (prevGamePads[(int)playerIndex].ThumbSticks.Right.Y - gamePads[(int)playerIndex].ThumbSticks.Right.Y);
            }
            else
            {
                return (prevGamePads[(int)playerIndex].ThumbSticks.Left.Y - gamePads[(int)playerIndex].ThumbSticks.Left.Y);
            }
        }
        /// <summary>
        /// Returns trigger travel from the latest poll: 0 when released and 1 when fully pulled.
        /// </summary>
        public float TriggerPosition(PlayerIndex playerIndex, bool isRightTrigger)
        {
            if(isRightTrigger)
                return gamePads[(int)playerIndex].Triggers.Right;
            else
                return gamePads[(int)playerIndex].Triggers.Left;
        }

        /// <summary>
        /// A level test: true on every update while the key is down.
        /// </summary>
        public bool isKeyDown(Keys key)
        {
            return keyboardState.IsKeyDown(key);
        }

        /// <summary>
        /// True only when the key was down in both snapshots. It is false on the first update of a
        /// press, when keyPressed is true instead.
        /// </summary>
        public bool isHoldingKey(Keys key)
        {
            return (keyboardState.IsKeyDown(key) && prevKeyboardState.IsKeyDown(key));
        }

        public bool keyPressed(Keys key)
        {
            return (keyboardState.IsKeyDown(key) && prevKeyboardState.IsKeyUp(key));
        }
        /// <summary>
        /// True only on the update right after the key comes up, the mirror of keyPressed.
        /// </summary>
        public bool keyReleased(Keys key)
        {
            return (keyboardState.IsKeyUp(key) && prevKeyboardState.IsKeyDown(key));
        }
    }

    /// <summary>
    /// Exposes only the current snapshots. The previous states and edge queries need the concrete
    /// InputHandler.
    /// </summary>
    public interface IInputHandler
    {
        KeyboardState KeyboardState {get;}
        GamePadState[] GamePads {get;}
    }
}
