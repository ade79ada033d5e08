using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace MouseMaze
{
    /// <summary>
    /// Draws one texture either whole (frameNum == 0) or as frames cut from a sheet laid out left
    /// to right, top to bottom. Frame index i sits at column i % columns and row i / columns.
    /// </summary>
    public class Sprite
    {
        //===============================================================//
        // VARIABLES //
        //===============================================================//

        /// <summary>
        /// SpriteSheet/Texture for a sprite
        /// </summary>
        public Texture2D texture;

        /// <summary>
        /// Variable for the width of a sprite
        /// </summary>
        private int width;

        /// <summary>
        /// Variable for the height of a sprite
        /// </summary>
        private int height;

        /// <summary>
        /// Enumeration for how to flip/mirror/reverse a sprite
        /// </summary>
        SpriteEffects effect;

        /// <summary>
        /// Color to tint a sprite, default set to white
        /// </summary>
        private Color tint;

        /// <summary>
        /// The tint that PlayAnimation("none") goes back to. Setting Tint also overwrites this, so
        /// set DefaultTint after Tint if the two should differ.
        /// </summary>
        private Color defaultTint;

        /// <summary>
        /// Layer Depth, set between 0 and 1
        /// </summary>
        float depth;

        /// <summary>
        /// Screen position of a sprite
        /// </summary>
        private Vector2 position;

        /// <summary>
        /// Origin of a sprite - used for rotation
        /// </summary>
        private Vector2 origin;

        /// <summary>
        /// How much to scale the height / width of a sprite - used for bigger or smaller
        /// </summary>
        private Vector2 scale;

        /// <summary>
        /// How much a sprite is rotated set to in radians
        /// </summary>
        private float rotation;

        /// <summary>
        /// Number of rows in a sprite sheet
        /// </summary>
        private int rows;

        /// <summary>
        /// Number of columns in a sprite sheet
        /// </summary>
        private int columns;

        /// <summary>
        /// Starting width of one frame in a spritesheet to make sure it is not stretched.
        /// </summary>
        private int frameWidth;

        /// <summary>
        /// Starting height of one frame in a spritesheet to make sure it is not stretched.
        /// </summary>
        private int frameHeight;

        /// <summary>
        /// Number of frames in a sprite sheet
        /// </summary>
        private int frameNum;

        /// <summary>
        /// Current frame of the Sprite Sheet the game is on
        /// </summary>
        private float currentFrame;

        /// <summary>
        /// How many frames per second are shown 
        /// </summary>
        public float fps;

        /// <summary>
        /// Rectangle of the frame set to what is in the spritesheet texture
        /// </summary>
        private Rectangle frameRect;

        /// <summary>
        /// The first frame in the spriteSheet the animation will start at
        /// </summary>
        private int frameStart;

        /// <summary>
        /// The last frame in the spriteSheet the animation will end at
        /// </summary>
        private int frameStop;

        /// <summary>
        /// List of animations
        /// </summary>
        private Dictionary<string, Animation> animations = new Dictionary<string, Animation>();

        //===============================================================//
        // PROPERTIES //
        //===============================================================//

        /// <summary>
        /// Get / return the Width of the sprite, if not animated set the width of the sprite
        /// </summary>
        public int Width
        {
            get
            {
                // frameNum == 0 marks a still image, whose size LoadContent takes from the
                // texture. Before LoadContent runs, a still image reports width 0.
                if (frameNum == 0)
                {
                    return width;
                }
                else
                {
                    return frameWidth;
                }
            }
        }

        /// <summary>
        /// Get / return the Height of the sprite, if not animated set the height of the sprite
        /// </summary>
        public int Height
        {
            get
            {
                // Same rule as Width. A still image reports 0 until LoadContent has read the
                // texture.
                if (frameNum == 0)
                {
                    return height;
                }
                else
                {
                    return frameHeight;
                }
            }
        }

        /// <summary>
        /// For drawing the sprite
        /// </summary>
        public SpriteEffects Effect
        {
            get { return effect; }
            set { effect = value; }
        }

        /// <summary>
        /// For changing color of the sprite to different colors, per sprite
        /// A red Enemy and a Blue Enemy, where you have a white teddy bear and tint it blue/red
        /// </summary>
        public Color Tint
        {
            get { return tint; }
            // Both fields change together so a later PlayAnimation("none") keeps this tint. Use
            // DefaultTint to change only the fallback.
            set
            {
                tint = value;
                defaultTint = value;
            }
        }

        public Color DefaultTint
        {
            get { return defaultTint; }
            set { defaultTint = value; }
        }

        /// <summary>
        /// Set the layer depth, where lower numbers are on top of higher ones.
        /// Lower numbers are closer to camera
        /// </summary>
        public float Depth
        {
            get { return depth; }
            set { depth = value; }
        }

        /// <summary>
        /// Position of the sprite, set X and Y locations
        /// </summary>
        public Vector2 Position
        {
            get { return position; }
            set { position = value; }
        }

        /// <summary>
        /// Set the X and Y position of the sprite
        /// </summary>
        public void SetPosition(float x, float y)
        {
            position.X = x;
            position.Y = y;
        }

        /// <summary>
        /// Origin of the sprite, used for rotation
        /// </summary>
        public Vector2 Origin
        {
            get { return origin; }
            set { origin = value; }
        }

        /// <summary>
        /// Set the X and Y origin of the sprite
        /// </summary>
        public void SetOrigin(float x, float y)
        {
            origin.X = x;
            origin.Y = y;
        }

        /// <summary>
        /// How much we want to scale the sprite larger or smaller
        /// </summary>
        public Vector2 Scale
        {
            get { return scale; }
            set { scale = value; }
        }

        /// <summary>
        /// Set the X and Y scale of the sprite
        /// </summary>
        public void SetScale(float x, float y)
        {
            scale.X = x;
            scale.Y = y;
        }

        /// <summary>
        /// How much to rotate the sprite
        /// </summary>
        public float Rotation
        {
            get { return rotation; }
            set { rotation = value; }
        }

        /// <summary>
        /// Number of rows for a sprite sheet
        /// </summary>
        public int Rows
        {
            get { return rows; }
            set { rows = value;  }
        }

        /// <summary>
        /// Number of columns for a sprite sheet
        /// </summary>
        public int Columns
        {
            get { return columns; }
            set { columns = value; }
        }

        /// <summary>
        /// Frame width in a spritesheet so that it doesn't stretch
        /// </summary>
        public int FrameWidth
        {
            get { return frameWidth; }
            set { frameWidth = value;  }
        }

        /// <summary>
        /// Frame height in a spriteSheet so that it doesn't stretch
        /// </summary>
        public int FrameHeight
        {
            get { return frameHeight; }
            set { frameHeight = value; }
        }

        /// <summary>
        /// Number of frames a spritesheet has
        /// </summary>
        public int FrameNum
        {
            get { return frameNum; }
            set { frameNum = value;  }
        }

        /// <summary>
        /// Get and Set the current sprite integer you want
        /// </summary>
        public float CurrFrame
        {
            get { return currentFrame; }
            set { currentFrame = value; }
        }

        /// <summary>
        /// Set the frames per second the sprite should play animations at
        /// </summary>
        public float FPS
        {
            get { return fps; }
            set { fps = value; }
        }

        /// <summary>
        /// A rectangle for the current frame wanted to be displayed
        /// </summary>
        public Rectangle FrameRect
        {
            get { return frameRect; }
            set { frameRect = value; }
        }

        /// <summary>
        /// Negative values are clamped to 0. There is no check against FrameStop, so a start past
        /// the stop is still stored.
        /// </summary>
        public int FrameStart
        {
            get { return frameStart; }
            set
            {
                if(value >= 0)//in range
                    frameStart = value;//change
                else//less than
                    frameStart = 0;
            }
        }

        /// <summary>
        /// Values above frameNum are clamped to frameNum. Set FrameNum first, because the clamp
        /// uses the frame count held at the time of the set.
        /// </summary>
        public int FrameStop
        {
            get { return frameStop; }
            set
            {
                if (value <= frameNum)//in range
                    frameStop = value;//change
                else//greater than
                    frameStop = frameNum;
            }
        }

        /// <summary>
        /// Exposes the live dictionary, so callers can add or remove entries directly without going
        /// through AddAnimation.
        /// </summary>
        public Dictionary<string, Animation> Animations
        {
            get { return animations; }
        }

        /// <summary>
        /// Enumeration for showing current sprite animations state
        /// </summary>
        public enum state
        {
            Stopped,
            Animating
        };

        /// <summary>
        /// state for a sprite
        /// </summary>
        private state spriteState;

        /// <summary>
        /// Get or set the state of the sprite animation
        /// </summary>
        public state SpriteState
        {
            get { return spriteState; }
            set { spriteState = value; }
        }

        /// <summary>
        /// Loop count as Update reads it: -1 loops forever, a positive value counts down once per
        /// wrap, and 0 freezes the frame even while the state is Animating.
        /// </summary>
        private int loopNumber;//0 is false, we are not looping
        public int LoopNumber
        {
            get { return loopNumber; }
            set { loopNumber = value; }
        }

        //===============================================================//
        // FUNCTIONS //
        //===============================================================//
        public Sprite()
        {
            //Set all properties to default values
            tint = Color.White;
            defaultTint = tint;//default for reseting
            // The parameterless constructor leaves rows, columns and the frame sizes at 0. Update
            // then does % columns and / columns with columns at 0, which yields NaN and an
            // undefined frame position. So this constructor only fits still images that are never
            // updated.
            depth = 0.0f;
            effect = SpriteEffects.None;
            position = Vector2.Zero;
            origin = Vector2.Zero;
            scale = Vector2.One;
            rotation = 0.0f;
            spriteState = state.Stopped;

            //Animation
            spriteState = state.Stopped;
        }

        /// <summary>
        /// fps is in frames per second. For example, at 10 fps with a 60 Hz update, each Update
        /// adds about 0.167 to currentFrame.
        /// </summary>
        public Sprite(int rows, int columns, int frameWidth, int frameHeight, int frameNum, float fps)
        {
            //Set passed in values
            this.rows = rows;
            this.columns = columns;
            this.frameWidth = frameWidth;
            this.frameHeight = frameHeight;
            this.frameNum = frameNum;
            this.fps = fps;
            currentFrame = 0.0f;
            spriteState = state.Stopped;

            //Set all properties to default values
            tint = Color.White;//base color
            defaultTint = tint;//default for reseting
            depth = 0.0f;//depth to zero, top most value in 2D
            effect = SpriteEffects.None;//no mirroring at first
            position = Vector2.Zero;//starting at a point in screen
            origin = Vector2.Zero;//origin at the top left corner
            scale = Vector2.One;//no scale to make object smaller/larger
            rotation = 0.0f;//0 radians no rotation
            spriteState = state.Animating;//start animating sprite

            //Animation
            frameStart = 0;//first position in spritesheet
            // frameStop is exclusive. With frameNum 8, the frames played are 0 to 7, and the frame
            // counter wraps once it reaches 8.
            frameStop = frameNum;//last position in spritesheet
            // -1 means loop without limit. Any other negative value stops Update from animating.
            loopNumber = -1;//no limit to number of loops

        }
                
        /// <summary>
        /// Load a sprite from the the content pipeline
        /// </summary>
        /// <param name="contentManager">manages loading the texture</param>
        /// <param name="assetName">name of the texture to load</param>
        public void LoadContent(ContentManager contentManager, string assetName)
        {
            texture = contentManager.Load<Texture2D>(assetName);
            // Starts as the whole texture. The branch below narrows it to a single frame when the
            // sprite is a sheet.
            frameRect = new Rectangle(0, 0, texture.Width, texture.Height);
            if (frameNum == 0)
            {
                // The origin is the centre, so Position marks the middle of the image, and
                // rotation and scale pivot there. Integer division drops the half pixel on odd
                // sizes: 33 / 2 gives 16.
                origin = new Vector2(texture.Width/2, texture.Height/2);
                width = texture.Width;
                height = texture.Height;
                // A still image never reaches Update's animation step, so this frame number has no
                // effect on the drawn rectangle here.
                currentFrame = 1.0f;
                frameRect.X = 0;
                frameRect.Y = 0;
                frameRect.Width = width;
                frameRect.Height = height;
            }
            else
            {
                origin = new Vector2(frameWidth / 2, frameHeight / 2);
                width = frameWidth;
                height = frameHeight;
                // The rectangle for the current frame. With columns 4 and frame 6.7, the column is
                // 6.7 % 4 = 2.7, which truncates to 2, and the row is 6.7 / 4 = 1.675, which
                // truncates to 1.
                frameRect.X = (int)(currentFrame % columns) * frameWidth;
                frameRect.Y = (int)(currentFrame / columns) * frameHeight;
                frameRect.Width = frameWidth;
                frameRect.Height = frameHeight;
            }
        }

        /// <summary>
        /// Update function for a sprite, used to update an animated sprite
        /// </summary>
        /// <param name="gameTime">reference to amount of time passed in elaspedGameTime</param>
        public void Update(GameTime gameTime)
        {
            //our update code
            if (spriteState == state.Animating && (loopNumber > 0 || loopNumber == -1))//range to be animating
            {
                // The frame advances with elapsed time, not per call, so the speed does not depend
                // on the frame rate. currentFrame stays a float so fractions add up across
                // updates.
                currentFrame += (float)gameTime.ElapsedGameTime.TotalSeconds * fps;

                // On reaching frameStop, the counter wraps back by the range length and keeps the
                // fraction. For example, with start 2, stop 6 and a current frame of 6.3, it
                // becomes 2.3. Only one range length is subtracted per update, so a very large
                // time step can leave the counter still at or past frameStop.
                if (currentFrame >= frameStop)//high end point
                {
                    currentFrame -= (frameStop - frameStart);
                    // Each wrap uses up one loop. When the count reaches 0, the animation holds on
                    // its last computed frame.
                    if (loopNumber != -1)//not infinite looping
                        loopNumber--;
                }
                // Pulls the counter up into the range after a switch to an animation that starts
                // later, and covers an FPS of 0 or below.
                if (currentFrame <= frameStart)//low end point
                {
                    currentFrame = frameStart;
                }
            }
            // Runs even when the sprite is stopped, so a manual change to CurrFrame or to the
            // frame size shows up in the next draw. This line relies on columns being non-zero.
            frameRect.X = (int)(currentFrame % columns) * frameWidth;
            frameRect.Y = (int)(currentFrame / columns) * frameHeight;
            frameRect.Width = frameWidth;
            frameRect.Height = frameHeight;
        }
        /// <summary>
        /// Overloaded Update function for a sprite, used to update an animated sprite, and or to pass in a new position
        /// </summary>
        /// <param name="gameTime">reference to amount of time passed in elaspedGameTime</param>
        /// <param name="pos">passed in position a vector2 for x and y coordinates to use for position variable</param>
        public void Update(GameTime gameTime, Vector2 pos)
        {
            //our update code
            position = pos;
            // Same animation step as Update(GameTime). The only difference is that this overload
            // also sets position first, so any change to the frame logic must be made in both.
            if (spriteState == state.Animating && (loopNumber > 0 || loopNumber == -1))//range to be animating
            {
                currentFrame += (float)gameTime.ElapsedGameTime.TotalSeconds * fps;

                if (currentFrame >= frameStop)//high end point
                {
                    currentFrame -= (frameStop - frameStart);
                    if (loopNumber != -1)//not infinite looping
                        loopNumber--;
                }
                if (currentFrame <= frameStart)//low end point
                {
                    currentFrame = frameStart;
                }
            }
            // Runs even when the sprite is stopped, just as in the other overload, and it also
            // needs columns to be non-zero.
            frameRect.X = (int)(currentFrame % columns) * frameWidth;
            frameRect.Y = (int)(currentFrame / columns) * frameHeight;
            frameRect.Width = frameWidth;
            frameRect.Height = frameHeight;
        }

        /// <summary>
        /// Base draw function for the sprite, passing in a spriteBatch.
        /// A spritebatch batches draw calls made so they are all at once.
        /// </summary>
        /// <param name="spriteBatch">manager pointer that sorts out how sprite to draw</param>
        public void Draw(SpriteBatch spriteBatch)
        {
            // Uses frameRect, which stays unset until LoadContent runs, so LoadContent must come
            // first.
            spriteBatch.Draw(texture, position, frameRect, tint, rotation, origin, scale, effect, depth);
        }

        /// <summary>
        /// Overloaded Draw function for the sprite, passing in a spriteBatch and color.
        /// A spritebatch batches draw calls made so they are all at once.
        /// </summary>
        /// <param name="spriteBatch">manager pointer that sorts out how sprite to draw</param>
        /// <param name="color">pass in color to set what color the sprite is</param>
        public void Draw(SpriteBatch spriteBatch, Color color)
        {
            spriteBatch.Draw(texture, position, frameRect, color, rotation, origin, scale, effect, depth);
        }

        /// <summary>
        /// Overloaded Draw function for the sprite, passing in a spriteBatch, a new position and a color.
        /// A spritebatch batches draw calls made so they are all at once.
        /// </summary>
        /// <param name="spriteBatch">manager pointer that sorts out how sprite to draw</param>
        /// <param name="pos">the new position of the sprite</param>
        /// <param name="color">pass in color to set what color the sprite is</param>
        public void Draw(SpriteBatch spriteBatch, Vector2 pos, Color color)
        {
            // The pos argument is used only for this draw. The stored Position stays as it was.
            spriteBatch.Draw(texture, pos, frameRect, color, rotation, origin, scale, effect, depth);

        }
        /// <summary>
        /// Overloaded Draw function for the sprite, passing in a spriteBatch, a rectangle for width and height
        /// and a color. A spritebatch batches draw calls made so they are all at once.
        /// </summary>
        /// <param name="spriteBatch">manager pointer that sorts out how sprite to draw</param>
        /// <param name="xPos">xPos to draw</param>
        /// <param name="yPos">yPos to draw</param>
        /// <param name="width">width of a sprite</param>
        /// <param name="height">height of a sprite</param>
        /// <param name="color">pass in color to set what color the sprite is</param>
        public void Draw(SpriteBatch spriteBatch, int xPos, int yPos, int width, int height, Color color)
        {
            // Draws the whole texture stretched to the rectangle. This ignores frameRect,
            // rotation, origin, scale, effect and depth, so on a sheet it draws every frame.
            spriteBatch.Draw(texture, new Rectangle(xPos, yPos, width, height), color);
        }
        /// <summary>
        /// Overloaded Draw function for the sprite, passing in a spriteBatch, a rectangle for width and height
        /// and a color. A spritebatch batches draw calls made so they are all at once.
        /// </summary>
        /// <param name="spriteBatch">manager pointer that sorts out how sprite to draw</param>
        /// <param name="rect">the rectangle used to draw a spites x,y,width and height</param>
        /// <param name="color">pass in color to set what color the sprite is</param>
        public void Draw(SpriteBatch spriteBatch, Rectangle rect, Color color)
        {
            spriteBatch.Draw(texture, rect, color);
        }

        /// <summary>
        /// Setting loopNumber to 0 also blocks animation if the state is later set back to
        /// Animating without calling Play.
        /// </summary>
        public void Stop()
        {
            spriteState = state.Stopped;
            loopNumber = 0;
        }

        /// <summary>
        /// Pass -1 to loop without limit. A value of 0 or any other negative count leaves the
        /// sprite marked Animating but frozen.
        /// </summary>
        public void Play(int numOfTimes)
        {
            spriteState = state.Animating;
            loopNumber = numOfTimes;
        }

        /// <summary>
        /// Throws if the key is already stored, because it uses Dictionary.Add. The frames are not
        /// checked against frameNum at this point.
        /// </summary>
        public void AddAnimation(string animationKey, int frameStart, int frameStop, Color animationTint)
        {
            animations.Add(animationKey, new Animation(frameStart, frameStop, animationTint));
        }

        /// <summary>
        /// The three spellings of "none" go back to the full sheet and the default tint. Any other
        /// key that is not stored throws KeyNotFoundException. The current frame is not reset here,
        /// because Update moves it back into the new range.
        /// </summary>
        public void PlayAnimation(string animationKey)
        {
            if(animationKey == "none" || animationKey == "None" || animationKey == "NONE")
            {
                frameStart = 0;
                frameStop = frameNum;
                tint = defaultTint;
                
            }
            else
            {
                // These bypass the FrameStart and FrameStop clamps, so the stored values are used
                // exactly as given.
                frameStart = animations[animationKey].AnimationStart;
                frameStop = animations[animationKey].AnimationStop;
                tint = animations[animationKey].AnimationTint;
            }
        }
    }
}
