/*
 * Provides the shared behaviour of menu screens on top of GameScreen. Update stacks text entries
 * from Y 175 down, centred on the viewport and one font line apart, and leaves image entries where
 * they were placed. HandleInput moves a wrapping selection with Up/Down or the D-pad, fires the
 * selected entry on Enter or A, and fires any clicked entry. Draw renders the title, the entries
 * and an optional back entry inside one sprite batch. Both fades take 500 ms.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace GameStateManagement
{
    /// <summary>
    /// A screen with a title and entries stacked centred under it, chosen by Up/Down and Enter
    /// (gamepad too) or a click; when it can go back, Escape, gamepad Back or the back entry leave it.
    /// </summary>
    public abstract class MenuScreen : GameScreen
    {
        private readonly List<MenuEntry> _menuEntries = new List<MenuEntry>();
        private readonly string _menuTitle;
        private readonly bool _canGoBack;
        /// <summary>
        /// An index into _menuEntries, kept within 0..count-1 by the wrapping steps and by click
        /// handling.
        /// </summary>
        private int _selectedEntry;

        /// <summary>
        /// Subclasses set this. It is hit-tested and drawn only when the screen can go back, and it
        /// is not in MenuEntries, so it is never stacked or selected by keys.
        /// </summary>
        protected MenuEntry backMenuEntry;

        protected IList<MenuEntry> MenuEntries => _menuEntries;

        protected MenuScreen(string menuTitle, bool canGoBack)
        {
            _menuTitle = menuTitle;
            _canGoBack = canGoBack;
            TransitionOnTime = TimeSpan.FromMilliseconds(500);
            TransitionOffTime = TimeSpan.FromMilliseconds(500);
        }

        // The entry's rectangle, centred horizontally on its Position as text entries are drawn.
        protected virtual Rectangle GetMenuEntryHitBounds(MenuEntry entry)
        {
            int width = entry.GetWidth(this);
            return new Rectangle((int) entry.Position.X - width / 2, (int) entry.Position.Y, width, entry.GetHeight(this));
        }

        /// <summary>
        /// True only on the frame a key or button goes down, so holding it does not repeat.
        /// </summary>
        private static bool IsNewPress(InputService input, Keys key, Buttons button)
        {
            return input.CurrentKeyboardState.IsKeyDown(key) && input.LastKeyboardState.IsKeyUp(key) ||
                   input.CurrentGamePadState.IsButtonDown(button) && input.LastGamePadState.IsButtonUp(button);
        }

        public override void HandleInput(GameTime gameTime, InputService input)
        {
            int count = _menuEntries.Count;
            if (count > 0)
            {
                if (IsNewPress(input, Keys.Up, Buttons.DPadUp))
                    _selectedEntry = (_selectedEntry + count - 1) % count;
                if (IsNewPress(input, Keys.Down, Buttons.DPadDown))
                    _selectedEntry = (_selectedEntry + 1) % count;
                if (IsNewPress(input, Keys.Enter, Buttons.A))
                    _menuEntries[_selectedEntry].OnSelected();
            }
            // Clicks are tested against every entry after the keys, and a clicked entry also
            // becomes the selection.
            for (int i = 0; i < count; i++)
            {
                if (input.IsClickIn(GetMenuEntryHitBounds(_menuEntries[i])))
                {
                    _selectedEntry = i;
                    _menuEntries[i].OnSelected();
                }
            }
            // Backing out goes through ExitScreen, so the menu slides off over 500 ms before it is
            // removed.
            if (_canGoBack && (IsNewPress(input, Keys.Escape, Buttons.Back) ||
                               backMenuEntry != null && input.IsClickIn(GetMenuEntryHitBounds(backMenuEntry))))
                ExitScreen();
        }

        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);
            // Positions are recomputed every frame from the current viewport width, so any
            // Position set elsewhere on a text entry is overwritten.
            var position = new Vector2(ScreenManager.GraphicsDevice.Viewport.Width / 2f, 175);
            foreach (var entry in _menuEntries)
            {
                if (entry is MenuTextEntry)
                {
                    entry.Position = position;
                    position.Y += entry.GetHeight(this);
                }
            }
        }

        public override void Draw(GameTime gameTime)
        {
            var spriteBatch = ScreenManager.SpriteBatch;
            var font = ScreenManager.Font;
            spriteBatch.Begin();
            if (!string.IsNullOrEmpty(_menuTitle))
                spriteBatch.DrawString(font, _menuTitle, new Vector2(ScreenManager.GraphicsDevice.Viewport.Width / 2f, 80),
                                       Color.White * TransitionAlpha, 0, font.MeasureString(_menuTitle) / 2, 1.25f,
                                       SpriteEffects.None, 0);
            for (int i = 0; i < _menuEntries.Count; i++)
                _menuEntries[i].Draw(this, IsActive && i == _selectedEntry, gameTime);
            if (_canGoBack && backMenuEntry != null)
                backMenuEntry.Draw(this, false, gameTime);
            spriteBatch.End();
        }
    }
}
