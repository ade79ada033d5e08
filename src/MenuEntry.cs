/*
 * Pairs a menu entry's position index with its label text. Also declares enums that name text
 * effects (standard, pulsing, scrolling left or right) and the Source, Target and Current options
 * for cancelling a fade.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace MouseMaze
{
    public class MenuEntry
    {
        private int entryIndex;
        public int EntryIndex
        {
            get { return entryIndex; }
            set { entryIndex = value; }
        }
        private string entryText;
        public string EntryText
        {
            get { return entryText; }
            set { entryText = value; }
        }
        /// <summary>
        /// Stores both values as given; the index is not checked against any range or for
        /// duplicates.
        /// </summary>
        public MenuEntry(int entryIndex, string entryText)
        {
            this.entryIndex = entryIndex;
            this.entryText = entryText;
        }
    }

    public enum TextEffect
    {
        standard,
        pulsing,
        scroll_left,
        scroll_right
    }

    public enum FadeCancelOptions
    {
        Source,
        Target,
        Current
    }
}
