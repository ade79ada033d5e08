/*
 * Wraps a sprite font loaded by name through the screen manager's content manager. Measures and
 * draws strings with that font, using the manager's shared SpriteBatch.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;

namespace MouseMaze
{
    public class Text
    {
        private ScreenManager screenManager;
        public ScreenManager ScreenManager
        {
            get { return screenManager; }
            set { screenManager = value; }
        }
        private SpriteFont font;
        public SpriteFont Font
        {
            get { return font; }
        }
        private string fontName;

        public Text(ScreenManager screenManager, string fontName)
        {
            this.screenManager = screenManager;
            this.fontName = fontName;
        }

        /// <summary>
        /// Must run before Measure or Draw, because the font field stays null until then.
        /// </summary>
        public void LoadContent()
        {
            font = screenManager.Content.Load<SpriteFont>(fontName);
        }

        //Returns the size of the text
        public Vector2 Measure(string text)
        {
            return font.MeasureString(text);
        }

        /// <summary>
        /// Draws through screenManager.SpriteBatch, so the call must fall between that batch's
        /// Begin and End. The position is the top-left corner of the text.
        /// </summary>
        public void Draw(string text, Vector2 position, Color color)
        {
            screenManager.SpriteBatch.DrawString(font, text, position, color);
        }
    }
}
