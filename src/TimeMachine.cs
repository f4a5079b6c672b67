/*
 * Records movement steps for one object and plays them back in reverse to rewind it. Add stores
 * each step negated at the front of the list. Each warp call takes the front entry, moves the
 * player model, enemy or shot by it, and drops it, so the latest move is undone first. typeobj
 * selects which object warp moves. An enemy or shot whose history is used up is removed from
 * ModelManager's lists.
 */
using Microsoft.Xna.Framework;
using System;
using System.Collections.Generic;
using System.Linq;

namespace SpaceShooter3D
{
    public class TimeMachine
    {
        //this is the array we are going to use to store the position of the game object
        private Vector3 position;
        /// <summary>
        /// The newest step is at index 0. Capacity only presizes the list to 300; it does not limit
        /// how many steps are kept.
        /// </summary>
        private List<Vector3> timestate = new List<Vector3>();
        private int listfull = 300;
        //type is used to know the kind of object we are dealing with. 0=player, 1=enemy, 2=shot
        int typeobj;
        private Matrix direction = Matrix.Identity;

        ModelManager modelmanager;

        Enemy enemy;
        Laser shot;
        public TimeMachine(ModelManager modelmanager1, int type)
        {
            modelmanager = modelmanager1;
            typeobj = type;
            timestate.Capacity = listfull;
        }
        public TimeMachine(ModelManager modelmanager1, int type, Enemy enemy1)
        {
            modelmanager = modelmanager1;
            typeobj = type;
            timestate.Capacity = listfull;
            enemy = enemy1;
        }
        public TimeMachine(ModelManager modelmanager1, int type, Laser shot1)
        {
            modelmanager = modelmanager1;
            typeobj = type;
            timestate.Capacity = listfull;
            shot = shot1;
        }
        /// <summary>
        /// Negating the step means that adding it later moves the object back; for example, a step
        /// of (1,-2) is stored as (-1,2).
        /// </summary>
        public void Add(float posx,float posy)
        {
            Vector3 position = new Vector3(posx, posy, 0);
            position *= -1;
            timestate.Insert(0,position);
        }

        public void warp()
        {
            direction = Matrix.Identity;
            //we get the newest element of the list and move the object by it. after that we dump the element 
            //game object is placed back to the position
            if (typeobj == 0 && timestate.Count >= 1)
            {
                timestate[0].Normalize();
                direction *= Matrix.CreateTranslation(timestate[0]);
                modelmanager.models[0].position.X += timestate[0].X;
                modelmanager.models[0].position.Y += timestate[0].Y;
                timestate.Remove(timestate[0]);    
                modelmanager.models[0].world *= direction;
            }

            if (typeobj == 1)
            {
                
                // An enemy with nothing left to rewind is taken out of enemies, and numbenem is
                // lowered, which frees a spawn slot under maxenemies.
                if (timestate.Count < 1)
                {
                    for (int i = 0; i < modelmanager.enemies.Count; i++)
                    {
                        if (modelmanager.enemies[i] == enemy)
                        {

                            modelmanager.enemies.Remove(modelmanager.enemies[i]);
                            modelmanager.level1.numbenem--;
                        }
                    }
                }
                if (timestate.Count >= 1)
                {
                    // Moves both the tracked position and the world matrix by the same step,
                    // keeping the position used elsewhere in line with the drawn model.
                    direction *= Matrix.CreateTranslation(timestate[0]);
                    enemy.enemypos.X += timestate[0].X;
                    enemy.enemypos.Y += timestate[0].Y;
                    enemy.world *= Matrix.CreateTranslation(timestate[0]);
                    timestate.Remove(timestate[0]);
                }
            }

            if (typeobj == 2)
            {
                // A shot with no history left is removed from ModelManager.shots.
                if (timestate.Count < 1)
                {
                    for (int i = 0; i < modelmanager.shots.Count; i++)
                    {
                        if (modelmanager.shots[i] == shot)
                        {

                            modelmanager.shots.Remove(modelmanager.shots[i]);
                        }
                    }
                }
                if (timestate.Count >= 1)
                {
                    direction *= Matrix.CreateTranslation(timestate[0]);
                    // shotpos and the world matrix are moved by the same step, the reverse of the
                    // pair Laser.Update advanced.
                    shot.shotpos.X += timestate[0].X;
                    shot.shotpos.Y += timestate[0].Y;

                    timestate.Remove(timestate[0]);
                    shot.world *= direction;
                }
            }
        }



        
    }
}
