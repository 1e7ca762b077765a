/*
 * A game object that carries a square rectangle, a speed, a rotation and an age, and is advanced
 * one frame at a time by update, which moves, spins, slows and resizes it and reports when it
 * should be removed. The spawning helpers place it just off the left edge with a random size and a
 * rightward speed. An optional link list, created only by initLinkable, lets other characters be
 * attached with a distance, and isLinkable reports whether that list exists. bound clamps the
 * rectangle into a given area.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System.Collections;

namespace Antibody
{
    class Character
    {
        public int health = 100, type;
        static Random r = new Random();
        public int age = 0;
        public int shrink = 0, decay = 0, grow = 0, tsize=0;
        public float rotation=0.0f, rotspeed = 0.0f;
        public Vector2 speed = new Vector2();
        public static int TYPE_PLAYER = -1;
        public static int TYPE_CELL = 0;
        public static int TYPE_ONE = 1;
        public static int TYPE_TWO = 2;
        public static int TYPE_THREE = 3;
        public Rectangle locSize;
        public double distance = -1;
        //can link to me
        ArrayList linkedToMe;

        public Character(int type)
        {
            locSize=new Rectangle(0,0,100,100);
            health=100;
            this.type = type;
        }
        /// <summary>
        /// initLinkable must have been called first, or linkedToMe is still null when Add runs; the
        /// distance is stored on the linked character, not on this one.
        /// </summary>
        public void linkTo(Character charToLink, int distance)
        {
            charToLink.distance = distance;
            linkedToMe.Add(charToLink);
        }
        public void initLinkable(){
            linkedToMe = new ArrayList();
        }
        public bool isLinkable(){
            if (linkedToMe != null)
            {
                return true;
            }
            return false;
        }

        internal void randomiseLocation(int w, int h)
        {
            // Side s is 150 to 199 and X = -s starts it just off the left edge; Y runs from -s to
            // h-1, so with s=160 and h=600 the top is between -160 and 439.
            int s = r.Next(50) + 150;
            locSize = new Rectangle(-s, r.Next(h+s)-s,s,s);
            speed.X = r.Next(3) + 2;
            speed.Y = 0;
            // Spin lies between 0 and 0.05 per frame.
            rotspeed = (float)(r.NextDouble()/20);
        }
        internal void randomiseLocationGem(int w, int h)
        {
            // Same placement as randomiseLocation but with a smaller side of 50 to 99 and a speed
            // of 2 to 6.
            int s = r.Next(50) + 50;
            locSize = new Rectangle(-s, r.Next(h + s) - s, s, s);
            speed.X = r.Next(5) + 2;
            speed.Y = 0;
            rotspeed = (float)(r.NextDouble() / 20);
        }

        /// <summary>
        /// Returns true when the character should be removed: it has shrunk to nothing, it is older
        /// than 1000 frames, or it has moved more than three of its own sizes past the bottom or
        /// right edge.
        /// </summary>
        public bool update(int w, int h)
        {
            //update location
            locSize.Y += (int)speed.Y;
            // Speed is cast to int before it is added, so a speed of 2.98 moves 2 pixels and any
            // speed below 1 moves nothing.
            locSize.X += (int)speed.X;
            //update my age
            age++;
            //update my rotation
            rotation += rotspeed;
            //update my death speed
            if (decay == 1)
            {
                // While decay is 1, each speed component moves 0.02 toward zero every frame.
                if (speed.X > 0)
                {
                    speed.X -= 0.02f;
                }
                if (speed.X < 0)
                {
                    speed.X += 0.02f;
                }
                if (speed.Y > 0)
                {
                    speed.Y -= 0.02f;
                }
                if (speed.Y < 0)
                {
                    speed.Y += 0.02f;
                }
            }
        
            //update my Size
            if (grow == 1 && locSize.Width != tsize) { 
                //seem to be growing, target size is tsize
                if (locSize.Width > 0)
                {
                    // Grow takes priority over shrink and adds one pixel per side per frame while
                    // Width differs from tsize.
                    locSize.Width++;
                }
                if (locSize.Height > 0)
                {
                    locSize.Height++;
                }
                //if I'm finished..
                if (locSize.Width == tsize && locSize.Height == tsize)
                {
                    // Once Width equals tsize the grow branch is skipped, so shrink is cleared
                    // here to stop the shrink branch from taking over.
                    shrink = 0;
                }
            }
            else if (shrink == 1)
            {//seem to be shrunk
                if (locSize.Width > 0)
                {
                    locSize.Width--;
                }
                if (locSize.Height > 0)
                {
                    locSize.Height--;
                }
                if (locSize.Width == 0 && locSize.Height == 0)
                {
                    //if I'm dead, return true
                    return true;
                }
            }

                //if the RHS is at the edge, return true
                if (age > 1000 || locSize.Y > h + locSize.Height * 3 || locSize.X > w + locSize.Width*3){
                    return true;
                }else {
                    return false;
                }
        }

        internal void bound(int width, int height)
        {
            // The right and bottom edges are clamped first, so if the rectangle is larger than the
            // area, the later left and top clamps win and X and Y end up at 0.
            if (locSize.X > width - locSize.Width)
            {
                locSize.X = width - locSize.Width; ;
            }
            if (locSize.Y > height - locSize.Height)
            {
                locSize.Y = height - locSize.Height;
            }
            if (locSize.X < 0)
            {
                locSize.X = 0;
            }
            if (locSize.Y < 0)
            {
                locSize.Y = 0;
            }
        }
    }
}
