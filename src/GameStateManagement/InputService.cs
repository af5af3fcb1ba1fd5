using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace GameStateManagement
{
    /// <summary>
    /// This and last frame's keyboard, mouse and player-one gamepad, read once a frame by the ScreenManager.
    /// </summary>
    public class InputService
    {
        public KeyboardState CurrentKeyboardState, LastKeyboardState;
        public MouseState CurrentMouseState, LastMouseState;
        public GamePadState CurrentGamePadState, LastGamePadState;

        public void Update()
        {
            LastKeyboardState = CurrentKeyboardState;
            LastMouseState = CurrentMouseState;
            LastGamePadState = CurrentGamePadState;
            CurrentKeyboardState = Keyboard.GetState();
            CurrentMouseState = Mouse.GetState();
            CurrentGamePadState = GamePad.GetState(PlayerIndex.One);
        }

        // A click is the left button let go this frame, inside bounds.
        public bool IsClickIn(Rectangle bounds)
        {
            return CurrentMouseState.LeftButton == ButtonState.Released &&
                   LastMouseState.LeftButton == ButtonState.Pressed &&
                   bounds.Contains(CurrentMouseState.Position);
        }
    }
}
