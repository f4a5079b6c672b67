/*
 * Checks the rules the play tests lean on straight from LevelInfo and ParticleExplosion, building
 * them with null and stepping them by hand, with no game running.
 */
using System;
using Microsoft.Xna.Framework;
using Xunit;

namespace SpaceShooter3D.Tests
{
    /// <summary>
    /// The rules the play jobs rest on, through the classes alone.
    /// </summary>
    public class RuleTests
    {
        [Fact]
        public void SpawnChecksWaitForTheirTimersAndStopAtMaxEnemies()
        {
            LevelInfo level = new LevelInfo(null);
            level.set(4);
            level.timesincelastspawnenem1 = 699;
            Assert.False(level.Check());
            level.timesincelastspawnenem1 = 700;
            // At stage 4 the type-1 interval is 700, so 699 fails and 700 passes, resetting the
            // timer to 0 and counting one enemy.
            Assert.True(level.Check());
            Assert.Equal(0, level.timesincelastspawnenem1);
            Assert.Equal(1, level.numbenem);
            // The spider timer waits 17 s the first time and 1.5 s after that.
            level.timesincelastspawnenem3 = 1500;
            Assert.False(level.Check3());
            level.timesincelastspawnenem3 = 17000;
            // The first spider check needs 17000; afterwards 1500 is enough.
            Assert.True(level.Check3());
            level.timesincelastspawnenem3 = 1500;
            Assert.True(level.Check3());
            level.numbenem = level.maxenemies;
            level.timesincelastspawnenem2 = 100000;
            // Even a huge timer fails once numbenem reaches maxenemies.
            Assert.False(level.Check2());
        }

        [Fact]
        public void StagesApplyOnceAsTheMinutesRise()
        {
            LevelInfo level = new LevelInfo(null);
            // The first call runs every stage up to its minutes; the last one wins.
            level.set(4);
            Assert.Equal(new[] { 55, 700, 800 }, new[] { level.maxenemies, level.nextspawntimeenem1, level.nextspawntimeenem2 });
            level.maxenemies = 0;
            // Calling set again with the same minutes reapplies nothing, so the zeroed maxenemies
            // stays 0.
            level.set(4);
            Assert.Equal(0, level.maxenemies);
            level.set(6);
            Assert.Equal(new[] { 75, 600, 700 }, new[] { level.maxenemies, level.nextspawntimeenem1, level.nextspawntimeenem2 });
            level.set(7);
            // A later stage can lower maxenemies again, here from 75 to 65.
            Assert.Equal(65, level.maxenemies);
        }

        [Fact]
        public void MultiplierFollowsTheScoreAndNeverDrops()
        {
            LevelInfo level = new LevelInfo(null);
            // Each score is one past a threshold, so entry i gives multiplier i + 1, from 1 at
            // 1000 up to 10.
            int[] scores = { 1000, 1001, 15001, 75001, 150001, 250001, 500001, 1000001, 2000001, 10000001 };
            for (int i = 0; i < scores.Length; i++)
            {
                level.score = scores[i];
                level.setupx();
                Assert.Equal(i + 1, level.multiplier);
            }
            level.score = 0;
            level.setupx();
            // A score back at 0 still leaves the multiplier at 10.
            Assert.Equal(10, level.multiplier);
        }

        static int Count(ParticleExplosion explosion)
        {
            // Reads the explosion's private particles field by name through GameDriver.Get.
            return GameDriver.Get<System.Collections.ICollection>(explosion, "particles").Count;
        }

        [Fact]
        public void ExplosionReleasesRoundsUpToItsMaximumThenDiesAway()
        {
            ParticleExplosionSettings settings = new ParticleExplosionSettings();
            ParticleExplosion explosion = new ParticleExplosion(null, Vector3.Zero, settings.minLife, settings.minRoundTime,
                settings.minParticlesPerRound, 250, new Vector2(16, 16), new ParticleSettings());
            GameTime frame = new GameTime(TimeSpan.Zero, TimeSpan.FromMilliseconds(16));
            explosion.Update(frame);
            // Each round adds 100 particles, so two updates give 200.
            Assert.Equal(100, Count(explosion));
            explosion.Update(frame);
            Assert.Equal(200, Count(explosion));
            explosion.Update(frame);
            explosion.Update(frame);
            // Four updates would give 400, but the total is capped at the 250 maximum passed in.
            Assert.Equal(250, Count(explosion));
            // The count starts at 4 for the updates already run; the loop aborts the test if dying
            // takes 100 frames.
            int frames = 4;
            for (; !explosion.IsDead; frames++)
            {
                Assert.True(frames < 100);
                explosion.Update(frame);
            }
            // No particle is released after its life, and all are gone a few rounds later.
            Assert.InRange(frames * 16, settings.minLife, settings.minLife + 5 * 16);
        }
    }
}
