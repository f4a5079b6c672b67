/*
 * Reads the controlling gamepad to move, turn and fire the player ship and to switch time warp or
 * bombs on, and keeps a short trail of past placements. Movement changes position, logs the step
 * in a TimeMachine, rebuilds world from position and stick angle, and copies position into
 * direction, which enemies of modes 1 and 3 chase. Collisiondetection sets or clears death, and
 * Movement reads death to stop steering and firing.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace SpaceShooter3D
{
    public class Player
    {

        public Model model { get; protected set; }
        public Matrix world = Matrix.Identity;
        private ModelManager modelmanager;

        public Vector3 position = new Vector3(0, 0, 0);
        public Vector3 direction = new Vector3(0, 0, 0);
        public Vector3 shotdirection;

        public Vector3 shotdirection2;
        public Vector3 shotdirection3;
        /// <summary>
        /// This is the cooldown threshold compared against timesincelastshot, which this class only
        /// resets to zero.
        /// </summary>
        public int timenextshot = 250;
        public int timesincelastshot;
        private float speed = .1f;
        public int bombs = 3;
        public TimeMachine timemachine;

        public bool death;

        /// <summary>
        /// Holds up to four recent world matrices, oldest first. The newest entry is the current
        /// frame's world.
        /// </summary>
        List<Matrix> trail = new List<Matrix>();

        private Vector2 pastforward;

        private float pastrotation;

        public float elapsedplayerotation;

        private float pastyx;

        private float pasty;

        public Player(ModelManager modelmanager1, Model m)
        {

            this.model = m;
            modelmanager = modelmanager1;
            timemachine = new TimeMachine(modelmanager, 0);
            world *= Matrix.CreateScale(.3f);
        }


        public void Movement()
        {
            GamePadState state = GamePad.GetState(((Game1)modelmanager.game).controllingPlayer);   
            if (!death)
            {
                // Stick values run from -1 to 1, so each axis moves at most half a unit per call.
                // Each bound is checked before the step, so X at 29.9 with a full stick ends at
                // 30.4.
                if (state.ThumbSticks.Left.X > 0 && !modelmanager.timewarpactived && position.X <= 30)
                {
                    position.X += state.ThumbSticks.Left.X / 2;

                }

                if (state.ThumbSticks.Left.X < 0 && !modelmanager.timewarpactived && position.X >= -30)
                {
                    position.X += state.ThumbSticks.Left.X / 2;

                }

                if (state.ThumbSticks.Left.Y > 0 && !modelmanager.timewarpactived && position.Y <= 18)
                {
                    position.Y += state.ThumbSticks.Left.Y / 2;

                }

                if (state.ThumbSticks.Left.Y < 0 && !modelmanager.timewarpactived && position.Y > -18)
                {
                    position.Y += state.ThumbSticks.Left.Y / 2;

                }
            }
            // Warp stays on only while A is held, warpgone is below warpstorage and the game is
            // not in the menu. Releasing A clears warp and stops the vibration.
            if (state.IsButtonDown(Buttons.A) && modelmanager.warpgone < modelmanager.warpstorage && ((Game1)modelmanager.game).machinestate != Game1.TheGamestate.Menu)
            {
                modelmanager.timewarpactived = true;
                GamePad.SetVibration(((Game1)modelmanager.game).controllingPlayer, .1f, .1f);
            }
            if (state.IsButtonUp(Buttons.A))
            {
                modelmanager.timewarpactived = false;
                GamePad.SetVibration(((Game1)modelmanager.game).controllingPlayer, 0, 0);
            }
            // Logs this frame's half-stick step only while the ship is alive and not warping.
            if (!modelmanager.timewarpactived && !death)
                timemachine.Add(state.ThumbSticks.Left.X / 2, state.ThumbSticks.Left.Y / 2);






            if (!death)
            {

                if (state.ThumbSticks.Right.X != 0 || state.ThumbSticks.Right.Y != 0)
                {
                    // A shot fires only once timesincelastshot exceeds timenextshot, and firing
                    // restarts the count. Above 1000 points, shots of kinds 1 and 2 go out as well
                    // with the same aim.
                    if (timesincelastshot > timenextshot)
                    {
                        timesincelastshot = 0;
                        float aimx = state.ThumbSticks.Right.X;
                        float aimy = state.ThumbSticks.Right.Y;

                        shotdirection = new Vector3(aimx, aimy, 0);
                        shotdirection.Normalize();
                        modelmanager.Fire(shotdirection, position, 0);
                        if (modelmanager.level1.score > 1000)
                        {
                            modelmanager.Fire(shotdirection, position, 1);
                            modelmanager.Fire(shotdirection, position, 2);
                        }

                    }
                }
            }


            if(!death && ((Game1)modelmanager.game).machinestate != Game1.TheGamestate.Menu)
            {
                // Either trigger past half pressure sets bombactived while bombs remain. This
                // method never clears that flag.
                if (bombs > 0 && (state.Triggers.Left > .5 || state.Triggers.Right > .5))
                    modelmanager.bombactived = true;    
                if (modelmanager.bombactived)
                    GamePad.SetVibration(((Game1)modelmanager.game).controllingPlayer, .125f, .125f);
                else if (!modelmanager.timewarpactived)
                    GamePad.SetVibration(((Game1)modelmanager.game).controllingPlayer, 0, 0);


            }

           



            float angle = 0;

            Vector2 v = Vector2.Zero;

            if (!death)
                v = state.ThumbSticks.Left;

            if (v != Vector2.Zero)
            {
                // Acos gives the angle between the stick and straight down, from 0 to pi. The
                // second dot product equals v.X, so sticks pushed right get a positive angle: (1,
                // 0) gives +90 degrees and (0, 1) gives 180.
                angle = (float)Math.Acos(Vector2.Dot(new Vector2(0, -1), Vector2.Normalize(v)));
                angle *= Vector2.Dot(new Vector2(0, -1), new Vector2(v.Y, -v.X)) > 0 ? 1 : -1;

            }


            world = Matrix.CreateScale(.3f);
            // With the stick at rest the previous angle is reused, so the ship keeps its last
            // heading.
            if (v == Vector2.Zero)
                angle = pastrotation;
            // These exact-axis cases give the same angles the formula produces. For example, (-1,
            // 0) gives -90 degrees.
            if (v.X == -1)
            {
                angle =MathHelper.ToRadians(-90);
                world = Matrix.Identity;
                world *= Matrix.CreateScale(.3f);

            }
            if (v.Y == 1)
            {
                angle = MathHelper.ToRadians(180);
                world = Matrix.Identity;
                world *= Matrix.CreateScale(.3f);

            }
            if (v.X == 1)
            {
                angle = MathHelper.ToRadians(90);
                world = Matrix.Identity;
                world *= Matrix.CreateScale(.3f);

            }
            if (v.Y == -1)
            {
                angle = MathHelper.ToRadians(0);
                world = Matrix.Identity;
                world *= Matrix.CreateScale(.3f);

            }
            // Adds 180 degrees to the stick angle. The order of scale, turn and then translate
            // keeps the turn about the ship's own center.
            world *= Matrix.CreateRotationZ(angle + MathHelper.ToRadians(180));
            pastrotation = angle;
            world *= Matrix.CreateTranslation(position);
            // During warp the trail is frozen.
            if (!modelmanager.timewarpactived)
            {
                // The oldest entry is dropped once more than three exist, so at most four remain
                // after the add.
                if (trail.Count > 3)
                    trail.Remove(trail[0]);
                trail.Add(world);
            }

            // Enemies of modes 1 and 3 read this as their target point.
            direction = position;



        }

        /// <summary>
        /// Returns true on the first mesh overlap with any listed enemy. With a bomb active, that
        /// enemy is removed from modelmanager.enemies, the level count drops and 1000 points are
        /// added. A mode 3 enemy also adds 500 warp while warpstorage is under 5000, so warpstorage
        /// can reach 5499. Without a bomb the player dies. One call handles at most one hit, and a
        /// call that finds nothing sets death back to false.
        /// </summary>
        public bool Collisiondetection(List<Enemy> enemy)
        {
            for (int i = 0; i < enemy.Count; i++)
            {
                foreach (ModelMesh mesh in model.Meshes)
                    foreach (ModelMesh mesh1 in enemy[i].model.Meshes)
                    {
                        BoundingSphere boundingSphere = mesh.BoundingSphere;
                        BoundingSphere sphere = boundingSphere.Transform(GetWorld());
                        if (sphere.Intersects(mesh1.BoundingSphere.Transform(enemy[i].GetWorld())))
                        {
                            if(modelmanager.bombactived)
                            {
                                if (enemy[i].type == 3)
                                {
                                    if (modelmanager.warpstorage < 5000)
                                        modelmanager.warpstorage += 500;
                                }
                                modelmanager.enemies.Remove(enemy[i]);
                                modelmanager.level1.numbenem--;
                                modelmanager.level1.score += 1000;
                            }
                            else
                                death = true;
                            return true;
                        }
                    }
            }
            death = false;
            return false;
        }

        public void Draw(camera cameras)
        {


            Matrix[] transforms = new Matrix[model.Bones.Count];
            model.CopyAbsoluteBoneTransformsTo(transforms);



            foreach (ModelMesh mesh in model.Meshes)
            {
                foreach (BasicEffect effect in mesh.Effects)
                {
                    effect.EnableDefaultLighting();
                    effect.Projection = cameras.projection;
                    effect.View = cameras.view;
                    effect.World = transforms[mesh.ParentBone.Index] * GetWorld();

                }
                mesh.Draw();
            }




            // The trail is hidden during warp, when the trail list is also frozen.
            if (trail.Count != 0 && !modelmanager.timewarpactived)
                DrawTrail(cameras);
        }

        /// <summary>
        /// Draws the whole model once per stored matrix. The newest entry is this frame's world, so
        /// the ship's own spot is drawn a second time.
        /// </summary>
        public void DrawTrail(camera cameras)
        {
            foreach (Matrix trailworld in trail)
            {
                Matrix[] transforms = new Matrix[model.Bones.Count];
                model.CopyAbsoluteBoneTransformsTo(transforms);



                foreach (ModelMesh mesh in model.Meshes)
                {
                    foreach (BasicEffect effect in mesh.Effects)
                    {
                        effect.EnableDefaultLighting();
                        effect.Projection = cameras.projection;
                        effect.View = cameras.view;
                        effect.World = transforms[mesh.ParentBone.Index] * trailworld;

                    }
                    mesh.Draw();
                }
            }
        }

        public virtual Matrix GetWorld()
        {

            return world;


        }
    }
}
