using System;
using Microsoft.Xna.Framework;

namespace XNA8DFramework.Animations
{
    /// <summary>
    /// Runs over Duration ms after Delay ms (holding its target at the start value meanwhile) and
    /// raises EventoTerminouAnim once at its end.
    /// </summary>
    public abstract class Animation
    {
        private readonly double _duration;
        private readonly double _delay;
        private double _elapsed;

        protected Animation(int duration, int delay)
        {
            _duration = duration;
            _delay = delay;
        }

        public event EventHandler EventoTerminouAnim;
        public bool Started { get; private set; }
        public bool Finished { get; private set; }

        public void Start()
        {
            Started = true;
            Apply(0);
        }

        internal void Update(GameTime gameTime)
        {
            _elapsed += gameTime.ElapsedGameTime.TotalMilliseconds;
            Apply(MathHelper.Clamp((float) ((_elapsed - _delay) / _duration), 0, 1));
            if (!Finished && _elapsed >= _delay + _duration)
            {
                Finished = true;
                EventoTerminouAnim?.Invoke(this, EventArgs.Empty);
            }
        }

        /// <summary>Sets the target for progress t in 0..1.</summary>
        protected virtual void Apply(float t)
        {
        }
    }
}
