/*
 * Holds one name and score pair. A new entry has the name "blank" and a score of 1 until its
 * properties are set.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;

namespace MouseMaze
{
    public class HighScore
    {
        private string name;
        public string Name
        {
            get { return name; }
            set { name = value; }
        }
        private int score;
        public int Score
        {
            get { return score; }
            set { score = value; }
        }

        public HighScore()
        {
            name = "blank";
            score = 1;
        }
    }
}
