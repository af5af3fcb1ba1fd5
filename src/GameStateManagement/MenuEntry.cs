/*
 * Defines the items a menu screen lists. Each entry holds a position and reports its size so the
 * menu can stack and hit-test it. It draws itself through the menu's sprite batch with the menu's
 * transition alpha, and raises Selected when the menu calls OnSelected. There are two kinds: text
 * lines centred on Position.X, and images placed at a fixed top-left.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace GameStateManagement
{
    /// <summary>
    /// One choice of a MenuScreen; raises Selected when chosen.
    /// </summary>
    public abstract class MenuEntry
    {
        public Vector2 Position { get; set; }

        public event EventHandler Selected;

        /// <summary>
        /// MenuScreen calls this on Enter, gamepad A or a click. With no subscribers, nothing
        /// happens.
        /// </summary>
        internal void OnSelected()
        {
            Selected?.Invoke(this, EventArgs.Empty);
        }

        public abstract int GetWidth(MenuScreen screen);
        public abstract int GetHeight(MenuScreen screen);
        public abstract void Draw(MenuScreen screen, bool isSelected, GameTime gameTime);
    }

    /// <summary>
    /// A line of text in the menu font, centred on Position's X; yellow while selected.
    /// </summary>
    public class MenuTextEntry : MenuEntry
    {
        private readonly string _text;

        public MenuTextEntry(string text)
        {
            _text = text;
        }

        /// <summary>
        /// The width is truncated to whole pixels. It feeds both the centring origin in Draw and
        /// MenuScreen's hit rectangle.
        /// </summary>
        public override int GetWidth(MenuScreen screen) => (int) screen.ScreenManager.Font.MeasureString(_text).X;

        public override int GetHeight(MenuScreen screen) => screen.ScreenManager.Font.LineSpacing;

        public override void Draw(MenuScreen screen, bool isSelected, GameTime gameTime)
        {
            // Multiplying by TransitionAlpha fades the text together with the screen.
            var color = (isSelected ? Color.Yellow : Color.White) * screen.TransitionAlpha;
            // An origin at half the width puts the middle of the text at Position.X, matching the
            // box MenuScreen hit-tests around the same point.
            screen.ScreenManager.SpriteBatch.DrawString(screen.ScreenManager.Font, _text, Position, color, 0,
                                                        new Vector2(GetWidth(screen) / 2f, 0), 1, SpriteEffects.None, 0);
        }
    }

    /// <summary>
    /// An image drawn with its top-left at Position.
    /// </summary>
    public class MenuImageEntry : MenuEntry
    {
        private readonly Texture2D _texture;

        public MenuImageEntry(Texture2D texture, Vector2 position)
        {
            _texture = texture;
            // The position is set once here. MenuScreen's Update restacks only text entries, so it
            // never moves this one.
            Position = position;
        }

        public override int GetWidth(MenuScreen screen) => _texture.Width;

        public override int GetHeight(MenuScreen screen) => _texture.Height;

        public override void Draw(MenuScreen screen, bool isSelected, GameTime gameTime)
        {
            // Drawn with Position as its top-left corner and faded by the screen's alpha.
            // isSelected has no effect on images.
            screen.ScreenManager.SpriteBatch.Draw(_texture, Position, Color.White * screen.TransitionAlpha);
        }
    }
}
