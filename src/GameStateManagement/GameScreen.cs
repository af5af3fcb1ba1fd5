/*
 * Defines the screen life cycle that ScreenManager drives. Each Update moves one transition
 * position between 1 (off) and 0 (on) by elapsed time over TransitionOnTime or TransitionOffTime,
 * and sets ScreenState from whether that move is still in progress. An exiting screen slides off
 * and then asks the manager to remove it. A covered screen slides to Hidden, and any other screen
 * slides to Active. TransitionAlpha turns the position into the opacity that screens draw with.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;

namespace GameStateManagement
{
    public enum ScreenState
    {
        TransitionOn,
        Active,
        TransitionOff,
        Hidden,
    }

    /// <summary>
    /// One layer of the game (menu, game, popup); the ScreenManager updates, draws and removes it.
    /// </summary>
    public abstract class GameScreen
    {
        // 1 is fully off, 0 fully on.
        private float _transitionPosition = 1;
        /// <summary>
        /// Stored on each Update so IsActive can tell whether a screen above took input this frame.
        /// </summary>
        private bool _otherScreenHasFocus;

        /// <summary>
        /// ScreenManager.AddScreen gives each screen a fresh ContentManager here. Unload frees
        /// everything loaded through it, so it is not usable before the screen is added.
        /// </summary>
        protected internal ContentManager content;

        public bool IsPopup { get; protected set; }
        public TimeSpan TransitionOnTime { get; protected set; }
        public TimeSpan TransitionOffTime { get; protected set; }
        public float TransitionAlpha => 1f - _transitionPosition;
        public ScreenState ScreenState { get; protected set; } = ScreenState.TransitionOn;
        public bool IsExiting { get; protected internal set; }
        public ScreenManager ScreenManager { get; internal set; }

        public bool IsActive =>
            !_otherScreenHasFocus && (ScreenState == ScreenState.TransitionOn || ScreenState == ScreenState.Active);

        public virtual void Activate(bool instancePreserved)
        {
        }

        public virtual void Unload()
        {
            content.Unload();
        }

        public virtual void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            _otherScreenHasFocus = otherScreenHasFocus;
            if (IsExiting)
            {
                ScreenState = ScreenState.TransitionOff;
                // Once the slide off reaches 1, the screen removes itself. Removal also takes it
                // out of the manager's pending update list.
                if (!UpdateTransition(gameTime, TransitionOffTime, 1))
                    ScreenManager.RemoveScreen(this);
            }
            else if (coveredByOtherScreen)
                ScreenState = UpdateTransition(gameTime, TransitionOffTime, 1) ? ScreenState.TransitionOff : ScreenState.Hidden;
            else
                ScreenState = UpdateTransition(gameTime, TransitionOnTime, -1) ? ScreenState.TransitionOn : ScreenState.Active;
        }

        // Moves the transition towards its end; false once it is there.
        private bool UpdateTransition(GameTime gameTime, TimeSpan time, int direction)
        {
            // A zero duration jumps the whole way in one step. For example, 16 ms elapsed over a
            // 500 ms transition moves 0.032, which takes about 31 frames.
            float delta = time == TimeSpan.Zero ? 1 : (float) (gameTime.ElapsedGameTime / time);
            _transitionPosition += delta * direction;
            // A position strictly between the ends means the transition is still moving. At or
            // past an end, the position is clamped back into 0..1 and false reports completion, so
            // overshoot from a long frame never reaches TransitionAlpha.
            if (_transitionPosition > 0 && _transitionPosition < 1)
                return true;
            _transitionPosition = MathHelper.Clamp(_transitionPosition, 0, 1);
            return false;
        }

        public virtual void HandleInput(GameTime gameTime, InputService input)
        {
        }

        public virtual void Draw(GameTime gameTime)
        {
        }

        public void ExitScreen()
        {
            // With no off transition there is nothing to animate, so the screen is removed at
            // once. Otherwise Update runs the slide off and removes it at the end.
            if (TransitionOffTime == TimeSpan.Zero)
                ScreenManager.RemoveScreen(this);
            else
                IsExiting = true;
        }
    }
}
