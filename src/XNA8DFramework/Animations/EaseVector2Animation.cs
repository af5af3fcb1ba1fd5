/*
 * Moves an AnimatableTexture's Position from one point to another along an ease-out curve, fast at
 * first and slowing into the end, as the base Animation passes in progress t from 0 to 1.
 */
using System;
using Microsoft.Xna.Framework;

namespace XNA8DFramework.Animations
{
    /// <summary>
    /// Moves a texture's Position with an ease-out of the given power: 1 - (1 - t)^power.
    /// </summary>
    public class EaseVector2Animation : Animation
    {
        private readonly AnimatableTexture _target;
        private readonly Vector2 _from;
        private readonly Vector2 _to;
        private readonly int _power;

        public EaseVector2Animation(AnimatableTexture target, Vector2 from, Vector2 to, int duration, int power,
                                    int delay = 0)
            : base(duration, delay)
        {
            _target = target;
            _from = from;
            _to = to;
            _power = power;
        }

        protected override void Apply(float t)
        {
            // With power 2 at t 0.5, 1 - 0.5² = 0.75, three quarters of the way; power 1 is
            // linear.
            _target.Position = Vector2.Lerp(_from, _to, 1 - (float) Math.Pow(1 - t, _power));
        }
    }
}
