/*
 * Animates one AnimatableTexture from the start values taken in Initialize toward the particle's
 * targets. Position drifts by ParticleDistance along the direction of ParticleSpread over the
 * life, plus a gravity fall built up on each update. Alpha holds for DurationWaitAlpha and then
 * fades over DurationAlpha. Scale reaches ParticleScale over DurationScale, and angle reaches
 * ParticleAngle over the life. Initialize must run before the first Update, or the start values
 * are the fields' zero defaults.
 */
using System;
using Microsoft.Xna.Framework;

namespace XNA8DFramework.Particles
{
    /// <summary>
    /// A drawable that drifts, falls, turns, scales and fades from the values it had at Initialize.
    /// Its life ends when the alpha fade does (DurationWaitAlpha + DurationAlpha).
    /// </summary>
    public class Particle
    {
        private Vector2 _startPosition;
        private float _startAlpha;
        private float _startScale;
        private float _startAngle;
        private Vector2 _fall;
        private Vector2 _fallVelocity;
        private TimeSpan _elapsed;

        public Particle(AnimatableTexture drawableTex)
        {
            DrawableTex = drawableTex;
        }

        public AnimatableTexture DrawableTex { get; }
        public TimeSpan DurationWaitAlpha { get; set; }
        public TimeSpan DurationAlpha { get; set; }
        public float ParticleAlpha { get; set; }
        public TimeSpan DurationScale { get; set; }
        public float ParticleScale { get; set; } = 1;
        public float ParticleDistance { get; set; }
        public Vector2 ParticleSpread { get; set; }
        public Vector2 ParticleGravity { get; set; }
        public float ParticleAngle { get; set; }

        /// <summary>Takes the drawable's current values as the start.</summary>
        public void Initialize()
        {
            _startPosition = DrawableTex.Position;
            _startAlpha = DrawableTex.Alpha;
            _startScale = DrawableTex.Scale;
            _startAngle = DrawableTex.Angle;
            _fall = _fallVelocity = Vector2.Zero;
            _elapsed = TimeSpan.Zero;
        }

        /// <summary>Advances the particle; true once its life has ended.</summary>
        internal bool Update(GameTime gameTime)
        {
            _elapsed += gameTime.ElapsedGameTime;
            var life = DurationWaitAlpha + DurationAlpha;
            var lifeT = Progress(_elapsed, life);
            // Normalizing a zero vector gives NaN, so a zero spread means no drift instead.
            var direction = ParticleSpread == Vector2.Zero ? Vector2.Zero : Vector2.Normalize(ParticleSpread);
            // Gravity is added once per call, not per millisecond, so the fall counts updates:
            // gravity (0, 0.1) gives 0.1 after one update and 0.3 after two, whatever their
            // lengths.
            _fallVelocity += ParticleGravity;
            _fall += _fallVelocity;
            DrawableTex.Position = _startPosition + direction * ParticleDistance * lifeT + _fall;
            DrawableTex.Alpha = MathHelper.Lerp(_startAlpha, ParticleAlpha,
                                                Progress(_elapsed - DurationWaitAlpha, DurationAlpha));
            DrawableTex.Scale = MathHelper.Lerp(_startScale, ParticleScale, Progress(_elapsed, DurationScale));
            DrawableTex.Angle = MathHelper.Lerp(_startAngle, ParticleAngle, lifeT);
            // Life is only the alpha timeline, so a DurationScale longer than it is cut off at the
            // end.
            return _elapsed >= life;
        }

        private static float Progress(TimeSpan time, TimeSpan duration)
        {
            // A zero or negative duration counts as complete, so the value jumps to its target on
            // the first update; a DurationScale left at zero does this to the scale.
            return duration <= TimeSpan.Zero ? 1 : MathHelper.Clamp((float) (time / duration), 0, 1);
        }
    }
}
