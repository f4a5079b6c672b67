/*
 * Moves, collides and draws enemies of four kinds, chosen by the mode number given when each one
 * is built. Modes 1 and 3 step toward the player's position, mode 2 bounces along diagonals while
 * it spins, and mode 4 circles its spawn point. While no time warp is active, each Update hands
 * this frame's movement to a TimeMachine. While warp is on, modes 1 to 3 stand still. Placement
 * lives in the public world matrix, which Draw and the collision tests read.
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
    public class Enemy
    {
        private Game game;
        public Model model { get; protected set; }
        public int type;

        /// <summary>
        /// This is the spawn point as given, Z included. World is translated by all of it, while
        /// enemypos keeps only X and Y.
        /// </summary>
        private Vector3 locsp;
        public Vector3 enemypos;
        private Vector3 playerpos;
        private ModelManager modelmanager;

        public Matrix world = Matrix.Identity;
        private Matrix directionstart = Matrix.Identity;
        private Matrix rotation = Matrix.Identity;
        private Matrix enemyworld = Matrix.Identity;
        /// <summary>
        /// Distance moved per Update. Modes 1 and 3 move this far along the chase direction, and
        /// mode 2 moves this far on each axis. Mode 3 raises it to 0.27.
        /// </summary>
        private float speed = 0.15f;
        public TimeMachine timemachine;
        public Matrix lastworld2 = Matrix.Identity;
        private float dirtimex;
        private float dirtimey;
        public float scale;
        private int x2;
        private int y2;

        /// <summary>
        /// The diagonal chosen for mode 2, with +Y as up: 0 is up-left, 1 up-right, 2 down-right
        /// and 3 down-left.
        /// </summary>
        private int movtype;

        /// <summary>
        /// Only modes 1 to 4 set a model and a transform. Any other mode sets nothing but type.
        /// </summary>
        public Enemy(Game game1, ModelManager modelmanager1, int mode, Vector3 locspawn)
        {
            game = game1;
            modelmanager = modelmanager1;
            if (mode == 1)
            {
                model = modelmanager.ufotex;

                locsp = locspawn;

                enemypos = new Vector3(locsp.X, locsp.Y, 0);


                directionstart *= Matrix.CreateTranslation(locsp);
                scale = .75f;
                world *= Matrix.CreateScale(scale);
                world *= directionstart;
                this.timemachine = new TimeMachine(modelmanager, 1, this);
                this.type = mode;

            }
            if (mode == 2)
            {
                model = modelmanager.cubenemy;

                locsp = locspawn;

                enemypos = locsp;
                enemypos = new Vector3(locsp.X, locsp.Y, 0);

                directionstart *= Matrix.CreateTranslation(locsp);
                scale = .28f;
                world *= Matrix.CreateScale(scale);
                world *= directionstart;
                this.timemachine = new TimeMachine(modelmanager, 1, this);
                this.type = mode;
                // Next(0, 3) yields 0 to 2, so a new cube never starts on diagonal 3. It reaches 3
                // only by bouncing.
                movtype = modelmanager.rnd.Next(0, 3);
            }
            if (mode == 3)
            {
                model = modelmanager.spider2;

                locsp = locspawn;

                enemypos = new Vector3(locsp.X, locsp.Y, 0);
                directionstart *= Matrix.CreateTranslation(locsp);
                scale = .35f;
                world *= Matrix.CreateScale(scale);
                world *= directionstart;
                this.timemachine = new TimeMachine(modelmanager, 1, this);
                this.type = mode;
                speed = .27f;
            }
            if (mode == 4)
            {
                // Mode 4 leaves enemypos at zero. It places the sphere 3 units along X and Y from
                // the spawn point, matching the orbit that Update rebuilds, and numenem4 on the
                // shared ModelManager counts these spheres.
                model = modelmanager.sphere;

                locsp = locspawn;
                this.type = mode;
                scale = .5f;
                
            world *= Matrix.CreateScale(.53f);
            world *= Matrix.CreateTranslation(3, 3, 0);
            rotation *= Matrix.CreateFromYawPitchRoll(0f, 0f, .04f);
            world *= Matrix.CreateTranslation(locsp);
            this.timemachine = new TimeMachine(modelmanager, 1, this);
                modelmanager.numenem4++;
            }
            this.type = mode;

        }

        public virtual void Update()
        {
            if (type == 1 || type == 3)
            {
                if (!modelmanager.timewarpactived)
                {
                    
                    
                    playerpos = modelmanager.models[0].position;
                    Matrix worldenemy = Matrix.Identity;

          


                    dirtimex = 0;
                    dirtimey = 0;

                    if (enemypos.Y > -18 || enemypos.Y < 18 || enemypos.X > -30 || enemypos.X < 30)
                    {
                        Vector3 dircalc = new Vector3();
                        // models[0].direction is set to the player's position on every
                        // Player.Movement call, so this heads for the player.
                        dircalc = modelmanager.models[0].direction - enemypos;
                        // Normalizing makes speed the true distance travelled. For example, from
                        // (0, 0) toward (3, 4) the step is (0.09, 0.12) at speed 0.15.
                        dircalc.Normalize();
                        worldenemy *= Matrix.CreateTranslation(dircalc * speed);
                        enemypos.Y += dircalc.Y * speed;
                        dirtimey += dircalc.Y * speed;
                        enemypos.X += dircalc.X * speed;
                        dirtimex += dircalc.X * speed;
                    }
                    timemachine.Add(dirtimex, dirtimey);
                    // World is not rebuilt here. The same step given to enemypos is appended to
                    // the existing matrix, so the two move together.
                    world *= worldenemy;
                }

            }
            if (type == 2)
            {
                if (!modelmanager.timewarpactived)
                {
                    playerpos = modelmanager.models[0].position;
                    Matrix worldenemy = Matrix.Identity;

                    // Mode 2 rebuilds world each frame from the scale, the growing spin and then
                    // enemypos, so the cube spins about its own center.
                    world = Matrix.Identity;
                    world *= Matrix.CreateScale(scale);
                    rotation *= Matrix.CreateFromYawPitchRoll(MathHelper.ToRadians(2), MathHelper.ToRadians(2), MathHelper.ToRadians(2));


                    dirtimex = 0;
                    dirtimey = 0;

                    // Leaving the 60 by 36 area moves the cube to the next diagonal, wrapping from
                    // 3 back to 0. For example, a cube on diagonal 1 (up-right) that passes Y 18
                    // turns to 2 (down-right).
                    if (enemypos.X < -30 || enemypos.X > 30 || enemypos.Y < -18 || enemypos.Y > 18)
                    {
                        if (movtype < 3)
                            movtype++;
                        else
                            movtype = 0;
                    }
                    if (movtype == 1)
                    {
                        worldenemy *= Matrix.CreateTranslation(speed, speed, 0);
                        enemypos.X += speed;
                        enemypos.Y += speed;
                        dirtimex += speed;
                        dirtimey += speed;
                    }
                    if (movtype == 0)
                    {
                        worldenemy *= Matrix.CreateTranslation(-speed, speed, 0);
                        enemypos.X += -speed;
                        enemypos.Y += speed;
                        dirtimex += -speed;
                        dirtimey += speed;
                    }

                    if (movtype == 2)
                    {
                        worldenemy *= Matrix.CreateTranslation(speed, -speed, 0);
                        enemypos.X += speed;
                        enemypos.Y += -speed;
                        dirtimex += speed;
                        dirtimey += -speed;
                    }
                    if (movtype == 3)
                    {
                        worldenemy *= Matrix.CreateTranslation(-speed, -speed, 0);
                        enemypos.X += -speed;
                        enemypos.Y += -speed;
                        dirtimex += -speed;
                        dirtimey += -speed;
                    }

                    if(!modelmanager.timewarpactived)
                        timemachine.Add(dirtimex, dirtimey);

                    if (!modelmanager.timewarpactived)
                    {

                        world *= rotation;
                        world *= Matrix.CreateTranslation(enemypos);
                        lastworld2 = world;
                    }
                }

            }
            if(type == 4)
            {
                // The spin is applied after the (3, 3) offset, so the offset point turns about the
                // origin and is then moved to locsp. That gives 0.04 radians per Update on a
                // circle of radius about 4.24, or one lap in about 157 calls.
                world = Matrix.Identity;
                world *= Matrix.CreateScale(.53f);

                world *= Matrix.CreateTranslation(3, 3, 0);
                rotation *= Matrix.CreateFromYawPitchRoll(0f, 0f, .04f);
                world *= rotation;
                if (!modelmanager.timewarpactived)
                {
                    // This is logged before locsp is added, so the TimeMachine receives the
                    // sphere's place on its circle rather than a per-frame step.
                    timemachine.Add(world.Translation.X, world.Translation.Y);
                }
                if (!modelmanager.timewarpactived)
                {
                    world *= Matrix.CreateTranslation(locsp);
                }
            }
        }

        /// <summary>
        /// Checks list entries in order and returns false as soon as it reaches itself, so only
        /// enemies earlier in the list are tested. Each mesh's bounding sphere is moved by its
        /// owner's world matrix, and the first overlap returns true.
        /// </summary>
        public bool Collisiondetection(List<Enemy> enemy)
        {
            for (int i = 0; i < enemy.Count; i++)
            {
                if (enemy[i] == this)
                    return false;
                foreach (ModelMesh mesh in model.Meshes)
                    foreach (ModelMesh mesh1 in enemy[i].model.Meshes)
                    {
                        BoundingSphere boundingSphere = mesh.BoundingSphere;
                        BoundingSphere sphere = boundingSphere.Transform(GetWorld());
                        if (sphere.Intersects(mesh1.BoundingSphere.Transform(enemy[i].world)))
                        {
                            return true;

                        }
                    }
            }
            return false;
        }

        /// <summary>
        /// foreach casts every mesh effect to BasicEffect, so the model must carry only that effect
        /// type.
        /// </summary>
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

        }

        public virtual Matrix GetWorld()
        {

            return world;


        }
    }
}
