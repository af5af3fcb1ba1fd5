using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;

namespace XNA8DFramework.Animations
{
    /// <summary>
    /// Advances the started animations it holds and drops the finished ones.
    /// </summary>
    public class Animator : GameComponent
    {
        private readonly List<Animation> _animations = new List<Animation>();

        public Animator(Game game)
            : base(game)
        {
        }

        public void AddAnimation(Animation animation, bool start = true)
        {
            if (start)
                animation.Start();
            _animations.Add(animation);
        }

        public override void Update(GameTime gameTime)
        {
            // A copy: an end handler may add a new animation meanwhile.
            foreach (var animation in _animations.Where(a => a.Started).ToList())
                animation.Update(gameTime);
            _animations.RemoveAll(a => a.Finished);
        }
    }
}
