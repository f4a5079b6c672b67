/*
 * Holds the view and projection used to draw the scene and pans the camera to follow the player.
 * The constructor sets a 45 degree perspective from the window's aspect ratio, with near and far
 * planes at 1 and 3000. Updatecam shifts the eye and the target by the same amount, so the view
 * pans without turning.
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
    public class camera : GameComponent
    {
        public Matrix view { get; protected set; }
        public Matrix projection { get; protected set; }

        private Vector3 pos;
        private Vector3 target;


        Vector3 camlastpos = new Vector3(0, 0, 0);
        Vector3 playerlastpos ;
        public Vector3 difference;
        public int rectx;
        public int recty;

        public camera(Game game, Vector3 pos1, Vector3 target, Vector3 up)
            : base(game)
        {
            this.view = Matrix.CreateLookAt(
                                            pos1,
                                                    target,
                                                                up
                                                                    );
            pos = pos1;
            this.target = target;
            playerlastpos = target;
            projection =
                Matrix.CreatePerspectiveFieldOfView(
                    MathHelper.PiOver4,
                    (float)Game.Window.ClientBounds.Width /
                    (float)Game.Window.ClientBounds.Height,
                    1.0f, 3000.0f
                );
           // Scales a 600 by 400 size from a 1280 by 720 layout to the window. The integer math
           // multiplies before dividing, so a window 1366 wide gives 640.
           rectx = 600 * Game.Window.ClientBounds.Width / 1280;
           recty = 400 * Game.Window.ClientBounds.Height / 720;
        }

        public override void Initialize()
        {


            base.Initialize();

        }

        public void Updatecam(Vector3 posplayer)
        {
            difference = posplayer - playerlastpos;
            view = Matrix.Identity;
            
            // The eye and target move by half of the player's total displacement from the
            // constructor's target. A player going from (0, 0, 0) to (4, 0, 0) shifts the view by
            // (2, 0, 0), and the view stays there while the player rests.
            view = Matrix.CreateLookAt( 
                                           pos + camlastpos + 
                                                   difference / 2, 
                                                              target + camlastpos +
                                                                       difference / 2,
                                                                                   Vector3.Up 
                                                               );
          
            playerlastpos = posplayer;
            camlastpos += difference / 2;
        }
    }
}
