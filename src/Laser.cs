/*
 * A laser shot fired from the player's position. The constructor plays its sound, turns its
 * heading by two degrees for types 1 and 2, and builds its world matrix. Each Update moves the
 * shot by its heading and records that step in its own TimeMachine, so a time warp can replay it
 * backwards. Update also removes the shot from ModelManager.shots once it leaves the ±500 square.
 * Collisiondetection tests it against an enemy list mesh by mesh; on a hit it spawns an explosion,
 * removes the enemy and adds score. Draw renders it through GetWorld.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using System;
using System.Collections.Generic;

namespace SpaceShooter3D
{
    public class Laser
    {
        Game game;
        public Model model { get; protected set; }
        public Matrix world = Matrix.Identity;
        private Matrix direction = Matrix.Identity;
        private Matrix initpos = Matrix.Identity;
        ModelManager modelmanager;


        public Vector3 shotpos;
        public TimeMachine timemachine;
        int type;
        float speed = 1.7f;
        float rotation2;
        SoundEffect hat;
        SoundEffectInstance instance;
        /// <summary>
        /// Displacement applied on each Update. The constructor may rotate it, and Update adds it
        /// to shotpos.
        /// </summary>
        private Vector3 directionshot;
        public Laser(Game game1, ModelManager modelmanager1,Model m, Vector3 directionshot1, Vector3 playerpos, int type1,SoundEffectInstance hatInstance)
        {
            game = game1;
            model = m;
            modelmanager = modelmanager1;
            // Two degrees in radians: the turn applied to type 1 and type 2 shots.
            float rotation = MathHelper.ToRadians(2);
            world *= Matrix.CreateScale(2.4f);
            
            initpos *= Matrix.CreateTranslation(playerpos);
            this.directionshot = directionshot1;
            this.shotpos = playerpos;
            timemachine = new TimeMachine(modelmanager, 2, this);
            type = type1;
            instance = hatInstance;
            // The sound plays only when no bomb is active and the menu's second music flag is on,
            // at the menu's volume2.
            if (!modelmanager.bombactived)
            if (((Game1)game).menu.musica[1])
            {
                instance.Volume = ((Game1)game1).menu.volume2;
                instance.Play();
            }


            if (type == 1)
            {
               
                // Angle of the heading measured from (0,-1). Math.Acos returns NaN when the dot
                // product falls outside [-1,1], so the heading is expected to be unit length.
                float angle1 = (float)Math.Acos(Vector2.Dot(new Vector2(0, -1), new Vector2(directionshot.X,directionshot.Y)));
                // This dot product works out to directionshot.X, so a heading with X > 0 keeps a
                // positive angle and any other gets a negative one. For example, (1,0) gives π/2.
                angle1 *= Vector2.Dot(new Vector2(0, -1), new Vector2(directionshot.Y,-directionshot.X)) > 0 ? 1 : -1;
                // Rebuilds the heading from the angle minus two degrees, which turns it by two
                // degrees. (sin a, -cos a) maps angle 0 back to (0,-1) and π/2 back to (1,0).
                Vector2 resultangle = new Vector2((float)Math.Sin(angle1-rotation),-(float)Math.Cos(angle1-rotation));
                rotation2 = angle1;
                directionshot = new Vector3(resultangle.X, resultangle.Y,0);
           }
            if (type == 2)
            {

                float angle1 = (float)Math.Acos(Vector2.Dot(new Vector2(0, -1), new Vector2(directionshot.X, directionshot.Y)));
                angle1 *= Vector2.Dot(new Vector2(0, -1), new Vector2(directionshot.Y,-directionshot.X)) > 0 ? 1 : -1;
                // Same as type 1, but adds the two degrees, so the shot turns the other way.
                Vector2 resultangle = new Vector2((float)Math.Sin(angle1 + rotation), -(float)Math.Cos(angle1 + rotation));
                rotation2 = angle1;
                directionshot = new Vector3(resultangle.X, resultangle.Y, 0);
            }
            this.shotpos = playerpos;
            timemachine = new TimeMachine(modelmanager, 2, this);
            type = type1;
            // Math.Atan only yields angles in (-π/2, π/2), so opposite headings get the same model
            // rotation.
            float angle = (float)Math.Atan(directionshot.Y/directionshot.X);
            // The order matters: scale, then rotate about the origin, then move to the firing
            // position. The world matrix already holds the 2.4 scale applied above.
            world *= Matrix.CreateScale(0.2f);
            world *= Matrix.CreateRotationZ(angle);
            world *=  initpos;
        }

        
        /// <summary>
        /// shotpos advances on every call, but the step is recorded and the world matrix moves only
        /// while no time warp is running. This lets the TimeMachine walk the shot back.
        /// </summary>
        public virtual void Update()
        {
            direction = Matrix.Identity;
            this.shotpos.X += directionshot.X;
            this.shotpos.Y += directionshot.Y;
            direction = Matrix.CreateTranslation(directionshot);
            if (modelmanager.timewarpactived == false)
            {
                timemachine.Add(directionshot.X, directionshot.Y);
            }

            if (modelmanager.timewarpactived == false)
            {
                world *= direction;
            }
            for (int i = 0; i < modelmanager.shots.Count; i++)
            {
                // A shot outside -500 to 500 on X or Y is dropped from ModelManager.shots.
                if (shotpos.X > 500 || shotpos.X < -500 || shotpos.Y > 500 || shotpos.Y < -500)
                {
                    if (modelmanager.shots[i] == this)
                    {
                        modelmanager.shots.RemoveAt(i);
                    }
                }
            }

        }


        /// <summary>
        /// Tests every mesh of this shot against every mesh of each enemy, using bounding spheres
        /// moved by each object's world matrix. The first overlap ends the call with true, so at
        /// most one enemy is removed per call.
        /// </summary>
        public bool  Collisiondetection(List<Enemy> enemy)
        {

            for (int i = 0; i < enemy.Count; i++)
            {
             
                foreach (ModelMesh mesh in model.Meshes)
                {
                    foreach (ModelMesh mesh1 in enemy[i].model.Meshes)
                    {
                        BoundingSphere boundingSphere = mesh.BoundingSphere;
                        
                  

                        BoundingSphere sphere = boundingSphere.Transform(GetWorld());
                        if (sphere.Intersects(mesh1.BoundingSphere.Transform(enemy[i].GetWorld())))
                        {


                            // Explosion at the enemy's position. Its lifetime, round time and
                            // particle counts are drawn from the ranges in
                            // particleExplosionSettings.
                            modelmanager.explosions.Add(new ParticleExplosion(game.GraphicsDevice, enemy[i].GetWorld().Translation, modelmanager.rnd.Next(modelmanager.particleExplosionSettings.minLife, modelmanager.particleExplosionSettings.maxLife), modelmanager.rnd.Next(modelmanager.particleExplosionSettings.minRoundTime, modelmanager.particleExplosionSettings.maxRoundTime), modelmanager.rnd.Next(modelmanager.particleExplosionSettings.minParticlesPerRound, modelmanager.particleExplosionSettings.maxParticlesPerRound), modelmanager.rnd.Next(modelmanager.particleExplosionSettings.minParticles, modelmanager.particleExplosionSettings.maxParticles), new Vector2(modelmanager.explosionTexture.Width, modelmanager.explosionTexture.Height), modelmanager.particleSettings));
                            enemy[i] = null;
                            enemy.RemoveAt(i);
                            // Each hit is worth 25 times the multiplier, for example 75 at
                            // multiplier 3.
                            modelmanager.level1.score += 25*modelmanager.level1.multiplier;
                            return true;
                        }

                       
                           


                    }

                }
            }
            return false;
        }

        public void Draw(camera cameras)
        {
            Matrix[] transforms = new Matrix[model.Bones.Count];                        //Load up all of models bones(parts of the model)
            model.CopyAbsoluteBoneTransformsTo(transforms);                             //Grab the bones and their position and direction
            foreach (ModelMesh mesh in model.Meshes)
            {
                foreach (BasicEffect effect in mesh.Effects)
                {                                                                       //Apply the position and rotation of our model
                    effect.EnableDefaultLighting();
                    effect.Projection = cameras.projection;
                    effect.View = cameras.view;
                    // The bone transform comes first and then the shot's world, so each mesh keeps
                    // its place within the model.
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
