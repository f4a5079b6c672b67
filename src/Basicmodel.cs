/*
 * Draws one model whose world transform is fixed when it is built: a 90 degree turn about X, a
 * scale of 15, then a move to the given position. Draw lights each mesh with the camera's view and
 * projection and places it through GetWorld, which can be overridden along with the empty Update.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace SpaceShooter3D
{
    public class BasicModel
    {
        public Model model;
        protected Matrix world = Matrix.Identity;
        private Vector3 position;
        private float percentage;
        private Matrix direction = Matrix.Identity;
       
        public BasicModel(Model m,Vector3 pos)
        {
            position = pos;
            model = m;
            direction = Matrix.CreateTranslation(pos);
            // XNA applies these from left to right, so the model is turned, then scaled, then
            // moved. Putting the translation before the scale would multiply the offset by 15 as
            // well.
            world *= Matrix.CreateRotationX(MathHelper.ToRadians(90));
            world *= Matrix.CreateScale(15);
            world *= direction;
        }

        public virtual void Update()
        {

        
           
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
                    // The bone transform comes before the world matrix so each part keeps its
                    // place inside the model.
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
