/*
 * Holds the spawn pacing, the enemy cap, the score and the score multiplier for a level. Check,
 * Check2 and Check3 each gate one enemy kind. Each reports a spawn when the cap is not yet reached
 * and that kind's timer has passed its interval, then resets the timer and counts the enemy. set
 * tightens the cap and intervals in stages as minutes pass, and setupx raises the multiplier from
 * the score.
 */
using Microsoft.Xna.Framework;

namespace SpaceShooter3D
{
    public class LevelInfo
    {
        private Game game;

        public int maxenemies;
        public int nextspawntimeenem1 = 700;
        public int nextspawntimeenem2 = 900;
        public int nextspawntimeenem3 = 17000;
        /// <summary>
        /// Elapsed-time counters compared against the matching nextspawntime fields; this class
        /// only resets them to 0.
        /// </summary>
        public int timesincelastspawnenem1;
        public int timesincelastspawnenem2;
        public int timesincelastspawnenem3;
        /// <summary>
        /// Enemies counted as spawned. Each successful check raises it, and it is compared with
        /// maxenemies.
        /// </summary>
        public int numbenem;
        /// <summary>
        /// Stage flags for set. At most one is true at a time, so each stage runs once and in
        /// order.
        /// </summary>
        bool bol1, bol2, bol3, bol4, bol5, bol6;
        bool bol0 = true;
        public int score;
        public int multiplier = 1;
        public LevelInfo(Game game1)
        {
            game = game1;
        }



        /// <summary>
        /// Returns true at most once per interval. For example, with interval 700 and timer 720 it
        /// resets the timer to 0, counts one enemy and returns true.
        /// </summary>
        public bool Check()
        {
            if (maxenemies > numbenem)
            {
                if (timesincelastspawnenem1 >= nextspawntimeenem1)
                {
                    timesincelastspawnenem1 = 0;
                    numbenem++;
                    return true;
                }

            }
            return false;
        }
        public bool Check2()
        {
            if (maxenemies > numbenem)
            {
                if (timesincelastspawnenem2 >= nextspawntimeenem2)
                {
                    timesincelastspawnenem2 = 0;
                    numbenem++;
                    return true;
                }

            }
            return false;
        }
        public bool Check3()
        {
            if (maxenemies > numbenem)
            {
                if (timesincelastspawnenem3 >= nextspawntimeenem3)
                {
                    timesincelastspawnenem3 = 0;
                    // After the first spawn of this kind, which waits 17000, the interval drops to
                    // 1500 for the rest of the level.
                    nextspawntimeenem3 = 1500;
                    numbenem++;
                    return true;
                }

            }
            return false;
        }

        /// <summary>
        /// The thresholds run upward and the last one passed wins; for example, score 20000 sets 2
        /// and then 3. A score of 1000 or less leaves the multiplier as it is, and nothing here
        /// lowers it.
        /// </summary>
        public void setupx()
        {
            if (score > 1000)
            {
                multiplier = 2;
            }
            if (score > 15000)
            {
                multiplier = 3;
            }
            if (score > 75000)
            {
                multiplier = 4;
            }
            if (score > 150000)
            {
                multiplier = 5;
            }
            if (score > 250000)
            {
                multiplier = 6;
            }
            if (score > 500000)
            {
                multiplier = 7;
            }
            if (score > 1000000)
            {
                multiplier = 8;
            }
            if (score > 2000000)
            {
                multiplier = 9;
            }
            if (score > 10000000)
            {
                multiplier = 10;
            }
            
        }

        /// <summary>
        /// Each stage clears its own flag and sets the next one. One call with minutes = 3 from the
        /// start therefore runs stages 0 to 3 in turn, ending with cap 55 and intervals 700 and
        /// 800.
        /// </summary>
        public void set(int minutes)
        {
            if (minutes >= 0 && bol0)
            {
                maxenemies = 20;
                nextspawntimeenem1 = 1400;
                nextspawntimeenem2 = 1500;
               

                bol0 = false;
                bol1 = true;
            }
            if (minutes >= 1 && bol1)
            {
                maxenemies = 40;
                nextspawntimeenem1 = 1000;
                nextspawntimeenem2 = 1100;
               
                bol1 = false;
                bol2 = true;
            }
            if (minutes >= 2 && bol2)
            {
                maxenemies = 60;
                nextspawntimeenem1 = 800;
                nextspawntimeenem2 = 900;
              
                bol2 = false;
                bol3 = true;
            }
            if (minutes >= 3 && bol3)
            {
                maxenemies = 55;
                nextspawntimeenem1 = 700;
                nextspawntimeenem2 = 800;
               
                bol3 = false;
                bol4 = true;
            }
            if (minutes >= 5 && bol4)
            {
                maxenemies = 75;
                nextspawntimeenem1 = 600;
                nextspawntimeenem2 = 700;
              
                bol4 = false;
                bol5 = true;
            }
            if (minutes >= 7 && bol5)
            {
                maxenemies = 65;
                nextspawntimeenem1 = 600;
                nextspawntimeenem2 = 700;
             
                // No next flag is set here, so later calls change nothing.
                bol5 = false;
            }

        }
       
    }

}
