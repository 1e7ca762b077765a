/*
 * Runs the play field, where germs chase the player's antibody. init must come first: it sets the
 * shared GameState, sizes the field from the viewport, loads both models, aims a camera down at
 * the field's centre and spawns the first wave. update is called once a frame with the pad: it
 * charges or drains the shield, steers each live germ at the player, settles hits against score
 * and lives, and starts the next wave once every germ has gone. draw renders the player and the
 * germs.
 */
using System;
using System.Collections;
using System.IO;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Antibody
{
    /// <summary>
    /// The play field: the antibody and the waves of germs that chase it
    /// </summary>
    class ThreeDScene
    {
        /// <summary>
        /// Levels run from 0 to 19; once the level 19 wave is gone, update sets clear instead of
        /// raising level to 20.
        /// </summary>
        private const int LAST_LEVEL = 20;
        /// <summary>
        /// Shield charge, counted in update calls: a full shield lasts 300 calls, and a lowered one
        /// refills one per call.
        /// </summary>
        public int SHIELD_POWER_MAX = 300;
        public bool shieldOn = false;
        public int shieldPower;

        static Random r = new Random();
        private GameState gamestate;
        private ArrayList germs = new ArrayList();
        private Model antibody;
        private Model germ;
        private Matrix view;
        private Matrix proj;
        private int width, height;

        public void init(GraphicsDeviceManager graphics, ContentManager content, GameState gamestate, String name)
        {
            this.gamestate = gamestate;
            // The integer steps truncate in order: an 800-pixel viewport gives 800 / 100 = 8,
            // times 80 is 640, over 16 columns is a 40-pixel tile, so the field is 640 by 480.
            int tilew = graphics.GraphicsDevice.Viewport.Width / 100 * 80 / GameState.grid_width;
            width = GameState.grid_width * tilew;
            height = GameState.grid_height * tilew;

            antibody = content.Load<Model>("models" + Path.DirectorySeparatorChar + "antibody");
            germ = content.Load<Model>("models" + Path.DirectorySeparatorChar + "germ");

            //look straight down on the middle of the field
            view = Matrix.CreateLookAt(new Vector3(width / 2, height / 2, 600), new Vector3(width / 2, height / 2, 0), Vector3.Up);
            proj = Matrix.CreatePerspectiveFieldOfView(MathHelper.PiOver4,
                        graphics.GraphicsDevice.Viewport.AspectRatio, 1f, 2000f);

            shieldPower = SHIELD_POWER_MAX;
            newWave();
        }

        private void newWave()
        {
            // A wave holds dificulty + level germs, so at level 0 and dificulty 0 it is empty and
            // the next update moves straight on to level 1.
            for (int i = 0; i < gamestate.dificulty + gamestate.level; i++)
            {
                // r.Next(3) yields 0 to 2, which picks one of three type values starting at
                // TYPE_ONE.
                Character c = new Character(Character.TYPE_ONE + r.Next(3));
                c.randomiseLocationGem(width, height);
                germs.Add(c);
            }
        }

        public void update(GamePadState pad)
        {
            // B raises the shield only when it is full. A raised shield drops when its charge
            // reaches 0, after 300 calls from full. Holding B therefore raises it again as soon as
            // it has refilled.
            if (shieldOn)
            {
                shieldPower--;
                if (shieldPower == 0)
                {
                    shieldOn = false;
                }
            }
            else if (pad.Buttons.B == ButtonState.Pressed && shieldPower == SHIELD_POWER_MAX)
            {
                shieldOn = true;
            }
            else if (shieldPower < SHIELD_POWER_MAX)
            {
                shieldPower++;
            }

            Rectangle me = gamestate.player.locSize;
            // Germs that have finished are collected here and removed after the loop, because
            // removing from an ArrayList inside its own foreach throws.
            ArrayList gone = new ArrayList();
            foreach (Character c in germs)
            {
                // A germ with shrink set has already hit the player, so it neither steers nor
                // scores again.
                if (c.shrink == 0)
                {
                    //turn toward the antibody, keeping my own pace
                    Vector2 toward = new Vector2(me.X - c.locSize.X, me.Y - c.locSize.Y);
                    float distance = toward.Length();
                    if (distance > 0)
                    {
                        // This keeps the germ's speed and only turns it toward the player: with a
                        // speed of length 2 and toward = (30, 40), distance 50, the new speed is
                        // (1.2, 1.6). The distance check avoids a division by zero when the two
                        // corners meet.
                        c.speed = toward * (c.speed.Length() / distance);
                    }
                    if (c.locSize.Intersects(me))
                    {
                        c.shrink = 1;
                        // A hit while flying is 1 or the shield is up scores 10. Otherwise it
                        // costs a life, and the hit that takes lives to 0 sets state 6, game over.
                        // With lives already at 0, a hit changes nothing.
                        if (gamestate.flying == 1 || shieldOn)
                        {
                            gamestate.score += 10;
                        }
                        else if (gamestate.lives > 0)
                        {
                            gamestate.lives--;
                            if (gamestate.lives == 0)
                            {
                                gamestate.state = 6;
                            }
                        }
                    }
                }
                if (c.update(width, height))
                {
                    gone.Add(c);
                }
            }
            foreach (Character c in gone)
            {
                germs.Remove(c);
            }

            //wave gone, let the next one in
            if (germs.Count == 0)
            {
                // Clearing level 18 moves to level 19 with dificulty + 19 germs. Clearing level 19
                // sets clear and leaves level at 19.
                if (gamestate.level + 1 == LAST_LEVEL)
                {
                    gamestate.clear = true;
                }
                else
                {
                    gamestate.level++;
                    newWave();
                }
            }
        }

        public void draw(GraphicsDevice device)
        {
            drawModel(antibody, gamestate.player);
            foreach (Character c in germs)
            {
                drawModel(germ, c);
            }
        }

        /// <summary>
        /// The model is scaled to the rectangle's width, turned about Y, then moved to the
        /// rectangle's centre. For example, a 40-wide rectangle at (40, 0) on a 480-high field
        /// lands at (60, 460), near the top of the view since the camera's up is +Y.
        /// </summary>
        private void drawModel(Model model, Character c)
        {
            //the field's y runs down the screen, the world's up
            Matrix world = Matrix.CreateScale(c.locSize.Width) * Matrix.CreateRotationY(c.rotation)
                * Matrix.CreateTranslation(c.locSize.X + c.locSize.Width / 2, height - c.locSize.Y - c.locSize.Height / 2, 0);
            // Each effect of each mesh gets the same three matrices before that mesh draws.
            foreach (ModelMesh mesh in model.Meshes)
            {
                foreach (BasicEffect effect in mesh.Effects)
                {
                    effect.World = world;
                    effect.View = view;
                    effect.Projection = proj;
                }
                mesh.Draw();
            }
        }
    }
}
