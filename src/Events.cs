/*
 * Asks the ModelManager to spawn a batch of enemies of the stored type, with the batch size set by
 * the current level multiplier.
 */
using Microsoft.Xna.Framework;

namespace SpaceShooter3D
{
    public class Events
    {
        public int type;
        ModelManager modelmanager;

        /// <summary>
        /// Only the three-argument constructor sets this; the two-argument constructor leaves it at
        /// 0.
        /// </summary>
        public int timeprevious;
        //type: the kind of event(to know what to do during the event)
        
        //event 1
        public Events(int type1, ModelManager modelmanager1, int timeprevious1)
        {
            modelmanager = modelmanager1;
            type = type1;
            timeprevious = timeprevious1;
        }
        //event2
        public Events(int type1, ModelManager modelmanager1)
        {
            modelmanager = modelmanager1;
            type = type1;
        }
        
        /// <summary>
        /// Spawns 3 × multiplier enemies in one call, so multiplier 2 gives six spawns. Type 3 goes
        /// through Spawnspider and every other type through Spawn.
        /// </summary>
        public void event1()
        {
            if (type == 3)
            {
                for (int i = 0; i < 3*modelmanager.level1.multiplier; i++)
                {
                    modelmanager.Spawnspider(type);
                }
            }
            else
            {
                for (int i = 0; i < 3 * modelmanager.level1.multiplier; i++)
                {
                    modelmanager.Spawn(type);
                }
            }


        }

        public void warp()
        {
        }
    }
}
