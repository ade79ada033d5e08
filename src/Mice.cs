/*
 * The player's mouse: each frame, unless it is shocked, Update turns the left thumbstick and D-pad
 * into a velocity, moves the centre position by it and turns the sprite to face the way it moves.
 * It then refreshes the sprite and the collision rectangle. Other code sets HasCollided and
 * HasCompleted; Update reads only hasCollided. LoadContent must run before the sprite can draw.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace MouseMaze
{
    /// <summary>
    /// The player's mouse. Steered by the left thumbstick and the D-pad; rotation 0 faces up.
    /// </summary>
    public class Mice
    {
        /// <summary>
        /// Pixels per second at full tilt.
        /// </summary>
        const float speed = 150f;

        ScreenManager screenManager;
        Sprite mouseSprite;
        bool hasCollided;
        bool hasCompleted;
        Rectangle collisionRect;

        /// <summary>
        /// Centre of the sprite in screen pixels, which are also collision map pixels.
        /// </summary>
        public Vector2 position;
        public Vector2 velocity;

        public Sprite MouseSprite
        {
            get { return mouseSprite; }
        }

        public bool HasCollided
        {
            get { return hasCollided; }
            set { hasCollided = value; }
        }

        public bool HasCompleted
        {
            get { return hasCompleted; }
            set { hasCompleted = value; }
        }

        public Rectangle CollisionRect
        {
            get { return collisionRect; }
        }

        public Mice(ScreenManager screenManager)
        {
            this.screenManager = screenManager;
            mouseSprite = new Sprite(2, 4, 30, 53, 8, 11f);
            mouseSprite.AddAnimation("Shock", 4, 8, Color.White);
        }

        public void LoadContent()
        {
            mouseSprite.LoadContent(screenManager.Content, "mouseSprite");
        }

        /// <summary>
        /// Steers and moves the mouse unless it is shocked, and turns it to face where it goes.
        /// </summary>
        public void Update(GameTime gameTime)
        {
            if (!hasCollided)
            {
                PlayerIndex index = screenManager.Player.Index;
                Vector2 stick = screenManager.Input.ThumbStickPosition(index, false);
                // The stick's Y is negated because stick up is positive while screen Y grows
                // downward.
                velocity = new Vector2(stick.X, -stick.Y);
                // A held D-pad direction replaces the stick on that axis. Down wins over up
                // because it is checked later. Two held directions give full speed on both axes,
                // for example (150, 150).
                if (screenManager.Input.IsButtonDown(index, Buttons.DPadUp))
                    velocity.Y = -1f;
                if (screenManager.Input.IsButtonDown(index, Buttons.DPadDown))
                    velocity.Y = 1f;
                if (screenManager.Input.IsButtonDown(index, Buttons.DPadLeft))
                    velocity.X = -1f;
                if (screenManager.Input.IsButtonDown(index, Buttons.DPadRight))
                    velocity.X = 1f;
                velocity *= speed;

                // At 60 frames per second, full tilt moves 150 × 1/60 = 2.5 pixels a frame.
                position += velocity * (float)gameTime.ElapsedGameTime.TotalSeconds;
                // Facing up, (0, -150) gives Atan2(0, 150) = 0; facing right gives π/2. A still
                // mouse keeps its last rotation.
                if (velocity != Vector2.Zero)
                    mouseSprite.Rotation = (float)Math.Atan2(velocity.X, -velocity.Y);
            }

            // This step runs even while shocked, so the sprite and the rectangle still follow the
            // position.
            mouseSprite.Update(gameTime, position);
            collisionRect = new Rectangle((int)position.X - mouseSprite.Width / 2, (int)position.Y - mouseSprite.Height / 2,
                mouseSprite.Width, mouseSprite.Height);
        }

        public void Draw(SpriteBatch spriteBatch, float alpha)
        {
            mouseSprite.Draw(spriteBatch, position, new Color(screenManager.CurrentData.MouseColor, (byte)alpha));
        }
    }
}
