/*
 * Hold tuning numbers for particles: one size limit, and min/max pairs from which
 * Menu.addexplosion draws each explosion's life, round time and particle counts at random.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
namespace SpaceShooter3D
{
    public class ParticleSettings
    {
        public float maxSize = 2.25f;

    }
    public class ParticleExplosionSettings
    {
       
        

        /// <summary>
        /// Each pair feeds Random.Next(min, max), which never returns max, so a life of 500 to 1000
        /// gives 500 to 999.
        /// </summary>
        public int minLife = 500;
        public int maxLife = 1000;

        public int minParticlesPerRound = 100;
        public int maxParticlesPerRound = 300;

        public int minRoundTime = 16;
        public int maxRoundTime = 50;

        public int minParticles = 400;
        public int maxParticles = 500;
    }

}
