using System;
using GameStateManagement;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace XNA8DFramework.UI
{
    /// <summary>
    /// A texture that raises Click in Update when it is enabled, visible and clicked.
    /// </summary>
    public class Button : AnimatableTexture
    {
        public event EventHandler Click;

        public Button(Game game, Texture2D texture, Vector2 position)
            : base(game, texture, position)
        {
        }

        public override void Update(GameTime gameTime)
        {
            var input = Game.Services.GetService<InputService>();
            if (Enabled && Visible &&
                input.IsClickIn(new Rectangle(Position.ToPoint(), (new Vector2(Width, Height) * Scale).ToPoint())))
            {
                // The click is used up, so a button that this click shows on the same spot (mute/unmute)
                // does not answer it too.
                input.LastMouseState = input.CurrentMouseState;
                Click?.Invoke(this, EventArgs.Empty);
            }
        }
    }
}
