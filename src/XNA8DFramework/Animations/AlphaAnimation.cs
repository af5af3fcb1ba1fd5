/*
 * Fades an AnimatableTexture's Alpha along a straight line between two values, as the base
 * Animation passes in progress t from 0 to 1.
 */
namespace XNA8DFramework.Animations
{
    /// <summary>
    /// Fades a texture's Alpha linearly from one value to another.
    /// </summary>
    public class AlphaAnimation : Animation
    {
        private readonly AnimatableTexture _target;
        private readonly float _from;
        private readonly float _to;

        public AlphaAnimation(AnimatableTexture target, double from, double to, int duration, int delay = 0)
            : base(duration, delay)
        {
            _target = target;
            _from = (float) from;
            _to = (float) to;
        }

        protected override void Apply(float t)
        {
            // For example, from 1 to 0 at t 0.25 gives Alpha 0.75.
            _target.Alpha = _from + (_to - _from) * t;
        }
    }
}
