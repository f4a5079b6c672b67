/*
 * Handles a spinning star on the play plane. It kills the player on contact, pulls a nearby player
 * in and grants a reward, and a type 0 star hit by a laser becomes a type 1 star. Every distance
 * test uses only X and Y and is skipped while time warp or a bomb is active.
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
    public class Star
    {
        Model model;
        public Vector3 position;

        Matrix world = Matrix.Identity;
        Matrix rotation = Matrix.Identity;

        ModelManager modelmanager;
        private int time;
        int type;
        private Game game;
        /// <summary>
        /// Lets a type 0 star add time only once.
        /// </summary>
        private bool timeavailable = true;

        public Star(Game game1,ModelManager modelmanager1, int type1, Model model1, Vector3 position1)
        {
            model = model1;
            modelmanager = modelmanager1;
            position = position1;
            world *= Matrix.CreateTranslation(position);
            type = type1; 
            game = game1;
        }

        /// <summary>
        /// The spin grows by 0.01 radians per call and pauses while the player is dead or a bomb is
        /// active. The turn comes before the translation, so the star spins about its own center.
        /// </summary>
        public void Update()
        {
            world = Matrix.Identity;
            if (!modelmanager.models[0].death)
            {
                if (!modelmanager.bombactived)
                {
                    rotation *= Matrix.CreateRotationZ(.01f);
                    world *= rotation;
                }
            }
            world *= Matrix.CreateTranslation(position);
        }

        public bool Collisiondetection(Player player)
        {
            // The loop body runs once. Contact means a planar distance under 2.1, and death is set
            // only outside the menu, though true is returned in the menu too.
            for (int i = 0; i < 1; i++)
            {
                if (Math.Sqrt(Math.Pow(player.position.X - position.X,2) + Math.Pow(player.position.Y - position.Y,2)) < 2.1f && !modelmanager.timewarpactived && !modelmanager.bombactived)
                {
                    if (((Game1)game).machinestate != Game1.TheGamestate.Menu)
                    {
                        player.death = true;
                    }
                    return true;
                }
            }
            return false;
        }

        public bool Collisiondetection2(Player player)
        {
            

                // Within 10 units the player is pulled 0.15 per call toward the star. The change
                // to world lasts only until Movement rebuilds world from position, so the change
                // to position is what persists.
                if (Math.Sqrt(Math.Pow(player.position.X - position.X, 2) + Math.Pow(player.position.Y - position.Y, 2)) < 10 && !modelmanager.timewarpactived && !modelmanager.bombactived)
                {
                    Vector3 dirstar = position - player.position;
                    float speed = .15f;
                    dirstar.Normalize();
                    player.world *= Matrix.CreateTranslation(dirstar * speed);
                    player.position += dirstar * speed;
                    if (type == 0)
                    {
                        if (timeavailable && !modelmanager.models[0].death)
                        {
                            // Adds 50 seconds to the shared clock once per star. While the player
                            // is dead the bonus is held back, because the flag stays set.
                            modelmanager.Time += new System.TimeSpan(0, 0, 50);
                            timeavailable = false;
                        }
                    }
                    else
                    {
                        // Other types give a bomb on each call in range, up to a cap of 3.
                        if (player.bombs < 3)
                            player.bombs++;
                    }

                    return true;
                }
            
            return false;
        }

        public void Collisiondetection3(List<Laser> shots)
        {
           
                for (int i = 0; i < shots.Count; i++)
                    if (type == 0)
                    {
                        if (Math.Sqrt(Math.Pow(shots[i].world.Translation.X - position.X, 2) + Math.Pow(shots[i].world.Translation.Y - position.Y, 2)) < 2 && !modelmanager.timewarpactived && !modelmanager.bombactived)
                        {
                            // The first laser within 2 units of a type 0 star is removed, and a
                            // type 1 star replaces this one at its position.
                            shots.Remove(shots[i]);
                            modelmanager.stars.Add(new Star(game, modelmanager, 1, modelmanager.game.Content.Load<Model>("Models/star2"), this.position));
                            modelmanager.stars.Remove(this);
                            // The scan stops here because this star has already been removed from
                            // modelmanager.stars.
                            break;
                        }
                    }
                

        }

        public void Draw(camera camera1)
        {


            Matrix[] transforms = new Matrix[model.Bones.Count];
            model.CopyAbsoluteBoneTransformsTo(transforms);



            foreach (ModelMesh mesh in model.Meshes)
            {
                foreach (BasicEffect effect in mesh.Effects)
                {
                    effect.EnableDefaultLighting();
                    effect.Projection = camera1.projection;
                    effect.View = camera1.view;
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
