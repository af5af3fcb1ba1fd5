using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace XNA8DFramework.Particles
{
    /// <summary>
    /// Updates and draws its particles, dropping each when its life ends.
    /// </summary>
    public class ParticlesManager : DrawableGameComponent
    {
        private readonly List<Particle> _particles = new List<Particle>();

        public ParticlesManager(Game game)
            : base(game)
        {
        }

        /// <summary>Makes a particle of the drawable; it is shown once added.</summary>
        public Particle CreateParticle(AnimatableTexture drawable)
        {
            drawable.Initialize();
            return new Particle(drawable);
        }

        public Particle CreateParticle(Texture2D texture, Vector2 position)
        {
            return CreateParticle(new AnimatableTexture(Game, texture, position));
        }

        /// <summary>Starts the particle from its drawable's values at this moment.</summary>
        public void AddParticle(Particle particle)
        {
            particle.Initialize();
            _particles.Add(particle);
        }

        public void RemoveParticle(Particle particle)
        {
            _particles.Remove(particle);
        }

        public override void Update(GameTime gameTime)
        {
            _particles.RemoveAll(p => p.Update(gameTime));
        }

        public override void Draw(GameTime gameTime)
        {
            foreach (var particle in _particles)
                particle.DrawableTex.Draw(gameTime);
        }
    }
}
