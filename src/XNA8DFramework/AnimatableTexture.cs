/*
 * Draws one texture, or the part SourceRectangle picks, as a game component that turns and scales
 * about a pivot. Origin is a point in texture pixels that is placed at Position + Origin, so Angle
 * and Scale act around it; with Position (20, 20) and Origin (0, 10), the pivot is (20, 30). Width
 * and Height start as the texture's size, and subclasses may set them to one frame. Initialize
 * must run before Draw to fetch the shared SpriteBatch.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace XNA8DFramework
{
    /// <summary>
    /// A texture with position, pivot, angle, scale and alpha, drawn into the batch its caller has begun.
    /// </summary>
    public class AnimatableTexture : DrawableGameComponent, IDrawable8D
    {
        private readonly Texture2D _texture;
        private SpriteBatch _spriteBatch;

        public AnimatableTexture(Game game, Texture2D texture)
            : this(game, texture, Vector2.Zero)
        {
        }

        public AnimatableTexture(Game game, Texture2D texture, Vector2 position)
            : base(game)
        {
            _texture = texture;
            Position = position;
            Width = texture.Width;
            Height = texture.Height;
        }

        public Vector2 Position { get; set; }
        /// <summary>Pivot offset from Position: Position + Origin is the pivot in the world.</summary>
        public Vector2 Origin { get; set; }
        public float Angle { get; set; }
        public float Scale { get; set; } = 1;
        public float Alpha { get; set; } = 1;
        public SpriteEffects Effects { get; set; }
        public int Width { get; protected set; }
        public int Height { get; protected set; }

        protected virtual Rectangle? SourceRectangle => null;

        public override void Initialize()
        {
            base.Initialize();
            _spriteBatch = Game.Services.GetService<SpriteBatch>();
        }

        public AnimatableTexture Clone()
        {
            // A shallow copy: the clone shares the texture and holds the same SpriteBatch
            // reference and property values.
            return (AnimatableTexture) MemberwiseClone();
        }

        public override void Draw(GameTime gameTime)
        {
            // Alpha scales White, so 0.5 draws the texture at half opacity.
            if (Visible)
                _spriteBatch.Draw(_texture, Position + Origin, SourceRectangle, Color.White * Alpha, Angle, Origin, Scale,
                                  Effects, 0);
        }
    }
}
