/*
 * Represents a collectible cheese with a point value and a screen position. The constructor stores
 * both and marks the cheese active. LoadContent loads its texture and builds a collision rectangle
 * from the position and the texture size. Update advances the sprite each frame, and Draw renders
 * it only while it is active. The owning screen reads CollisionRect to detect pickups and clears
 * IsActive afterward, which also hides the cheese.
 */
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace MouseMaze
{
    public class Cheese
    {
        Sprite cheeseSprite;
        int pointValue;
        bool isActive = false;
        /// <summary>
        /// Stays a default empty rectangle until LoadContent runs, because it needs the texture's
        /// width and height.
        /// </summary>
        Rectangle collisionRect;
        Vector2 position;
        ScreenManager screenManager;

        public Sprite CheeseSprite
        {
            get { return cheeseSprite; }
            set { cheeseSprite = value; }
        }

        public int PointValue
        {
            get { return pointValue; }
            set { pointValue = value; }
        }

        public bool IsActive
        {
            get { return isActive; }
            set { isActive = value; }
        }

        public Rectangle CollisionRect
        {
            get { return collisionRect; }
            set { collisionRect = value; }
        }

        public Vector2 Position
        {
            get { return position; }
            set { position = value; }
        }

        /// <summary>
        /// Initializes cheese
        /// </summary>
        /// <param name="screenManager"></param>
        /// <param name="pointValue"></param>
        /// <param name="position"></param>
        public Cheese(ScreenManager screenManager, int pointValue, Vector2 position)
        {
            this.screenManager = screenManager;
            this.pointValue = pointValue;

            cheeseSprite = new Sprite();
            this.position = position;
            // Active from creation; only outside code turns it off.
            isActive = true;
        }

        /// <summary>
        /// Loads cheese from content location
        /// </summary>
        public void LoadContent()
        {
            cheeseSprite.LoadContent(screenManager.Content, "cheese");
            // The position is truncated to whole pixels, so (12.7, 8.2) gives a rectangle at (12,
            // 8).
            collisionRect = new Rectangle((int)position.X, (int)position.Y, cheeseSprite.Width, cheeseSprite.Height);
        }

        /// <summary>
        /// Updates cheese sprite
        /// </summary>
        /// <param name="gameTime"></param>
        public void Update(GameTime gameTime)
        {
            cheeseSprite.Update(gameTime, position);
        }

        /// <summary>
        /// Draws cheese if it is active
        /// </summary>
        /// <param name="spriteBatch"></param>
        public void Draw(SpriteBatch spriteBatch, float alphaValue)
        {
            if (isActive)
                cheeseSprite.Draw(spriteBatch, (int)position.X,(int)position.Y, cheeseSprite.Width, cheeseSprite.Height, new Color(Color.White, alphaValue));
        }

    }
}
