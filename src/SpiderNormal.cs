using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace SpaceShooter3D
{
    /// <summary>
    /// Once more than timetoevolve milliseconds have passed, it calls Spawn(3, position) at its own
    /// position and removes itself from the manager.
    /// </summary>
    public class Spidernormal
    {
        /// <summary>
        /// The Model of the spider
        /// </summary>
        Model model;

        /// <summary>
        /// This matrix is fundamental to map the model into the game, it includes transformations of the model
        /// </summary>
        Matrix world = Matrix.Identity;

        /// <summary>
        /// Defines the time passed since the spider was created
        /// </summary>
        public int timepassed;

        /// <summary>
        /// The time after which the spider turns into an enemy
        /// </summary>
        public int timetoevolve = 2500;

        /// <summary>
        /// This class handling all the models in the game
        /// </summary>
        ModelManager modelmanager;

        /// <summary>
        ///  Defines the position
        /// </summary>
        public Vector3 position;

        /// <summary>
        /// The constructor
        /// </summary>
        /// <param name="model1"></param>
        /// <param name="modelmanager1"></param>
        /// <param name="x"></param>
        /// <param name="y"></param>
        public Spidernormal(Model model1, ModelManager modelmanager1, int x, int y)
        {
            model = model1;
            modelmanager = modelmanager1;
            // world is built only here, scale 0.3 then translation. Later changes to position move
            // neither the drawn model nor its collision spheres.
            position = new Vector3(x, y, 0);
            world *= Matrix.CreateScale(.3f);
            world *= Matrix.CreateTranslation(position);
        }

        /// <summary>
        /// This allows to increment the timepassed and to check the ttie for the creation
        /// </summary>
        /// <param name="milliseconds"></param>
        public void Update(int milliseconds)
        {
            // Milliseconds accumulate and the test is strictly greater than. With 16 ms frames,
            // 156 frames give 2496, and the spider evolves on frame 157 at 2512.
            timepassed += milliseconds;
            if (timepassed > timetoevolve)
            {
                modelmanager.Spawn(3, position);
                modelmanager.deletespider(this);
            }

        }

        /// <summary>
        /// This is used to check the collision between the spider and the player
        /// </summary>
        /// <param name="player"></param>
        /// <returns></returns>
        public bool Collisiondetection(List<Player> player)
        {
            for (int i = 0; i < player.Count; i++)
            {
                foreach (ModelMesh mesh in model.Meshes)
                {
                    foreach (ModelMesh mesh1 in player[i].model.Meshes)
                    {
                        BoundingSphere boundSphere = mesh.BoundingSphere;

                        BoundingSphere boundSphereModified =
                             boundSphere.Transform(GetWorld());

                        // Every spider mesh is tested against every player mesh. The first overlap
                        // adds 1000 times the multiplier (3000 at X3) and returns, so one call
                        // scores at most once. Calling it again while the spider still overlaps
                        // scores again.
                        if (boundSphereModified.Intersects
                            (mesh1.BoundingSphere.Transform(player[i].GetWorld())))
                        {
                            modelmanager.level1.score += 1000 * modelmanager.level1.multiplier;
                            return true;
                        }

                    }
                }
            }
            return false;
        }

        /// <summary>
        /// This method allows to load the model on the screen
        /// </summary>
        /// <param name="cameras"></param>
        public void Draw(camera cameras)
        {
            Matrix[] transforms = new Matrix[model.Bones.Count];
            model.CopyAbsoluteBoneTransformsTo(transforms);
            // Draw the model. A model can have multiple meshes, so loop.
            foreach (ModelMesh mesh in model.Meshes)
            {
                // This is where the mesh orientation is set, as well 
                // as our camera and projection. A real scene would involve
                // transformations for the object, relative polotions for each
                // part of the object, etc. However, since we only have one 
                // object, this suffices.
                foreach (BasicEffect effect in mesh.Effects)
                {
                    effect.EnableDefaultLighting();
                    effect.Projection = cameras.projection;
                    effect.View = cameras.view;
                    // Drawing and collision both go through GetWorld, so an override changes both.
                    effect.World = transforms[mesh.ParentBone.Index] * GetWorld();
                }
                // Draw the mesh, using the effects set above.
                mesh.Draw();
            }
        }

        /// <summary>
        /// Allows you to get the position and give it to outside classes
        /// </summary>
        /// <returns></returns>
        public virtual Matrix GetWorld()
        {

            return world;
        }
    }
}
