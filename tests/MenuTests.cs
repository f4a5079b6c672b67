using System.Collections.Generic;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace SpaceShooter3D.Tests
{
    public class MenuTests
    {
        [Fact]
        public void StartOpensTheTitleMenuWithItsMusic()
        {
            GameDriver.Play(Start);
        }

        static IEnumerable<int> Start(GameDriver d)
        {
            yield return 60;
            Assert.Equal(0, d.game.machinestate);
            Assert.Equal(0, d.game.menu.state);
            Assert.True(d.game.firstrun);
            Assert.True(Guide.IsTrialMode);
            Assert.True(GameDriver.Get<Cue>(d.game, "menucue").IsPlaying);
            Assert.Contains(d.game.bloomcomponent, d.game.Components);
            Assert.NotEmpty(GameDriver.Get<List<ParticleExplosion>>(d.game.menu, "explosions"));
        }
    }
}
