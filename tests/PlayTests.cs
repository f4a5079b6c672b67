/*
 * Drives whole Rush games through GameDriver.Play, where each test hands the driver an iterator
 * that sets pad input or game fields, yields a number back to the driver between steps, and
 * asserts on ModelManager, Player and game state when resumed. Steps wait either for a fixed
 * yielded count or through d.Until with a condition. Rush runs the driver's start sequence and can
 * then silence the level's spawns, so later steps see only what they place with Spawn or add to
 * the spider and star lists. Several scenarios finish with AssertBackOnTheMenu, the shared checks
 * that a finished game was reset to the menu.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace SpaceShooter3D.Tests
{
    /// <summary>
    /// Each test starts a Rush game through the left star. Most stop the level's own spawns
    /// (maxenemies below any count) so that only the enemies they place are in play.
    /// </summary>
    public class PlayTests
    {
        /// <summary>
        /// Passes every wait from StartRush on to the caller, so the level's spawn limit is only
        /// changed once the game is actually in play.
        /// </summary>
        static IEnumerable<int> Rush(GameDriver d, bool quiet = true)
        {
            foreach (int w in d.StartRush())
                yield return w;
            // With maxenemies at int.MinValue the enemy count can never be below it, so the
            // level's spawn checks keep failing; RuleTests shows Check2 refusing once numbenem
            // equals maxenemies.
            if (quiet)
                d.game.modelmanager.level1.maxenemies = int.MinValue;
        }

        [Fact]
        public void StickMovesWithinTheArenaAndShotsKillEnemies()
        {
            GameDriver.Play(MoveAndShoot);
        }

        static IEnumerable<int> MoveAndShoot(GameDriver d)
        {
            ModelManager mm = d.game.modelmanager;
            Player ship = mm.models[0];
            foreach (int w in Rush(d))
                yield return w;
            d.pad.LeftStick(1, 0);
            // Holding the stick fully right, the ship runs until it passes X = 30; the extra ten
            // steps then show it stays pinned at the arena edge between 30 and 30.5.
            foreach (int w in d.Until(() => ship.position.X > 30))
                yield return w;
            yield return 10;
            Assert.InRange(ship.position.X, 30f, 30.5f);
            // A stick pushed part way turns the ship's nose along it.
            d.pad.LeftStick(.5f, -.5f);
            yield return 3;
            // Both vectors are normalized, so a dot product above .999 means the ship's local Y
            // axis, turned by its world matrix, points along the stick within a few degrees.
            Vector2 stick = Vector2.Normalize(GamePad.GetState(d.game.controllingPlayer).ThumbSticks.Left);
            Vector3 nose = Vector3.Normalize(Vector3.TransformNormal(Vector3.UnitY, ship.world));
            Assert.True(Vector2.Dot(stick, new Vector2(nose.X, nose.Y)) > .999f);
            d.pad.LeftStick(0, 0);
            // Spawned 10 units left of the ship so the leftward fire set below meets it.
            mm.Spawn(1, ship.position - new Vector3(10, 0, 0));
            // The enemy is drawn through its model's bone transforms.
            ModelMesh mesh = mm.ufotex.Meshes[0];
            // Moving the mesh's parent bone 4 units in Z makes the bone transform visible in the
            // drawn World matrix, which must equal the absolute bone matrix times the enemy's
            // world.
            mesh.ParentBone.Transform = Matrix.CreateTranslation(0, 0, 4);
            yield return 2;
            Matrix[] bones = new Matrix[mm.ufotex.Bones.Count];
            mm.ufotex.CopyAbsoluteBoneTransformsTo(bones);
            Assert.Equal((bones[mesh.ParentBone.Index] * mm.enemies[0].GetWorld()).Translation.Z, ((BasicEffect)mesh.Effects[0]).World.Translation.Z, 3);
            d.pad.RightStick(-1, 0);

            foreach (int w in d.Until(() => mm.enemies.Count == 0, 60))
                yield return w;
            d.pad.RightStick(0, 0);
            // One type-1 enemy killed at multiplier 1 gives 25 points.
            Assert.Equal(25, mm.level1.score);
            Assert.NotEmpty(mm.explosions);
            yield return 5;
            // Past 1000 points one shot is three.
            mm.level1.score = 1001;
            // Clearing first means the count read after the next volley comes from a single
            // trigger of fire.
            mm.shots.Clear();
            d.pad.RightStick(0, 1);
            foreach (int w in d.Until(() => mm.shots.Count > 0, 60))
                yield return w;
            // Score 1001 puts the multiplier at 2 (see RuleTests), and one fire then adds three
            // shots.
            Assert.Equal(3, mm.shots.Count);
        }

        [Fact]
        public void EnemiesSpawnSpidersHatchOrScoreAndEventsSpawnWaves()
        {
            GameDriver.Play(Enemies);
        }

        static IEnumerable<int> Enemies(GameDriver d)
        {
            ModelManager mm = d.game.modelmanager;
            Player ship = mm.models[0];
            foreach (int w in Rush(d, quiet: false))
                yield return w;
            // Spawns are left on here so that the level itself is seen producing both type 1 and
            // type 2 enemies before they are stopped and cleared.
            foreach (int w in d.Until(() => mm.enemies.Exists(e => e.type == 1) && mm.enemies.Exists(e => e.type == 2)))
                yield return w;
            mm.level1.maxenemies = int.MinValue;
            mm.enemies.Clear();
            Model spider = GameDriver.Get<Model>(mm, "spider1");
            // A spider left alone at (15, 10) must hatch into a type-3 enemy within 2 units of
            // where it was placed.
            mm.spiders.Add(new Spidernormal(spider, mm, 15, 10));
            foreach (int w in d.Until(() => mm.spiders.Count == 0))
                yield return w;
            Assert.Contains(mm.enemies, e => e.type == 3 && Vector3.Distance(e.enemypos, new Vector3(15, 10, 0)) < 2);
            mm.enemies.Clear();
            // Placed where the ship is: the stick held into the left star may move it off (0, 0).
            mm.spiders.Add(new Spidernormal(spider, mm, (int)Math.Round(ship.position.X), (int)Math.Round(ship.position.Y)));
            foreach (int w in d.Until(() => mm.spiders.Count == 0, 10))
                yield return w;
            // Touching the ship removes the spider and scores 1000 rather than hatching.
            Assert.Equal(1000, mm.level1.score);
            mm.level1.score = 20000;
            yield return 2;
            // A score of 20000 lies past the 15001 threshold and below 75001, so the multiplier is
            // 3.
            Assert.Equal(3, mm.level1.multiplier);
            mm.enemies.Clear();
            // Pushing the event clock past its interval fires an event on the next update, which
            // spawns a wave of nine enemies and draws a new interval from 12000 to 14999.
            mm.timesincelastevent = mm.timenextevent + 1;
            foreach (int w in d.Until(() => mm.enemies.Count > 0, 10))
                yield return w;
            Assert.Equal(9, mm.enemies.Count);
            Assert.InRange(mm.timenextevent, 12000, 14999);
            // Past four minutes of play the next event comes sooner.
            mm.timesincelastevent = mm.timenextevent + 1;
            // Calling Update directly with five minutes of total game time selects the shorter
            // range of 10000 to 11999 for the next interval.
            mm.Update(new GameTime(TimeSpan.FromMinutes(5), TimeSpan.FromMilliseconds(16)));
            Assert.InRange(mm.timenextevent, 10000, 11999);
        }

        [Fact]
        public void BombKillsWhatTheShipTouchesAndEndsWithOneBombLess()
        {
            GameDriver.Play(Bomb);
        }

        static IEnumerable<int> Bomb(GameDriver d)
        {
            ModelManager mm = d.game.modelmanager;
            Player ship = mm.models[0];
            foreach (int w in Rush(d))
                yield return w;
            d.pad.RightTrigger(1);
            foreach (int w in d.Until(() => mm.bombactived, 10))
                yield return w;
            // d.updates is read when the bomb turns on, so the later difference measures how many
            // updates it lasted.
            int start = d.updates;
            d.pad.RightTrigger(0);
            // An enemy spawned right on the ship while the bomb is active dies and scores 1000
            // without killing the ship, and the bomb count is still 3 during the blast.
            mm.Spawn(2, ship.position);
            yield return 3;
            Assert.Empty(mm.enemies);
            Assert.Equal(1000, mm.level1.score);
            Assert.False(ship.death);
            Assert.Equal(3, ship.bombs);
            foreach (int w in d.Until(() => !mm.bombactived))
                yield return w;
            // The bomb stays active for about 170 to 185 updates and only takes its bomb away when
            // it ends.
            Assert.InRange(d.updates - start, 170, 185);
            Assert.Equal(2, ship.bombs);
        }

        [Fact]
        public void HoldingAWindsShipEnemiesShotsAndClockBack()
        {
            GameDriver.Play(TimeWarp);
        }

        static IEnumerable<int> TimeWarp(GameDriver d)
        {
            ModelManager mm = d.game.modelmanager;
            Player ship = mm.models[0];
            foreach (int w in Rush(d))
                yield return w;
            d.pad.LeftStick(1, 0);
            d.pad.RightStick(0, 1);
            // Moving right while firing up gives the ship a position and live shots to wind back.
            foreach (int w in d.Until(() => mm.shots.Count > 0 && ship.position.X > 3))
                yield return w;
            d.pad.LeftStick(0, 0);
            d.pad.RightStick(0, 0);
            mm.Spawn(1, new Vector3(-20, 10, 0));
            // Spawn leaves numbenem alone, so it is set by hand to check that winding back lowers
            // it again.
            mm.level1.numbenem = 1;
            yield return 3;
            // Ship X, the clock and the event timer are saved just before A so each can be
            // compared after winding back.
            float x = ship.position.X;
            TimeSpan time = mm.Time;
            int eventClock = mm.timesincelastevent;
            d.pad.Press(Buttons.A);
            // The steps are undone newest first, the idle ones too.
            foreach (int w in d.Until(() => ship.position.X < x, 60))
                yield return w;
            Assert.True(mm.timewarpactived);
            // The clock counts down, so winding back raises it above the saved value.
            Assert.True(mm.Time > time);
            Assert.True(mm.timesincelastevent < eventClock);
            // Warp storage is spent in steps of 50 and has dropped below 5000 once the ship has
            // moved back.
            Assert.Equal(0, mm.warpstorage % 50);
            Assert.True(mm.warpstorage < 5000);
            // The enemy and the shots were rewound back to where they began, then away.
            foreach (int w in d.Until(() => mm.enemies.Count == 0 && mm.shots.Count == 0, 60))
                yield return w;
            Assert.Equal(0, mm.level1.numbenem);
            d.pad.Release(Buttons.A);
            yield return 3;
            Assert.False(mm.timewarpactived);
            // Winding back past an event puts back the interval it fired at.
            int interval = mm.timenextevent;
            mm.timesincelastevent = interval + 1;
            foreach (int w in d.Until(() => mm.timenextevent != interval, 10))
                yield return w;
            mm.enemies.Clear();
            yield return 3;
            d.pad.Press(Buttons.A);
            foreach (int w in d.Until(() => mm.timenextevent == interval, 30))
                yield return w;
            // Winding back past the event restores the interval it fired at and returns the event
            // timer to at most that interval.
            Assert.True(mm.timesincelastevent <= interval);
        }

        [Fact]
        public void StarAppearsPullsTheShipGivesTimeOnceAndKillsOnItsCore()
        {
            GameDriver.Play(Star);
        }

        static IEnumerable<int> Star(GameDriver d)
        {
            ModelManager mm = d.game.modelmanager;
            Player ship = mm.models[0];
            foreach (int w in Rush(d))
                yield return w;
            TimeSpan time = mm.Time;
            // A large star timer makes a star appear within ten updates.
            mm.timestar = 99990;
            foreach (int w in d.Until(() => mm.stars.Count == 1, 10))
                yield return w;
            // It appears on the side away from the ship on each axis.
            Vector3 star = mm.stars[0].position;
            // A ship left of zero gets a star at X >= 0; a ship at zero or right gets one below
            // -3, and the same holds on Y.
            Assert.True(ship.position.X < 0 ? star.X >= 0 : star.X < -3);
            Assert.True(ship.position.Y < 0 ? star.Y >= 0 : star.Y < -3);
            // Placed 6 units to the ship's right, the star must pull the ship toward it within two
            // updates.
            mm.stars[0].position = ship.position + new Vector3(6, 0, 0);
            float x = ship.position.X;
            yield return 2;
            Assert.True(ship.position.X > x);
            // Touching the star adds between 48 and 50 seconds to the clock.
            Assert.InRange(mm.Time - time, TimeSpan.FromSeconds(48), TimeSpan.FromSeconds(50));
            foreach (int w in d.Until(() => ship.death, 60))
                yield return w;
            // By the time the core kills the ship the gain is still under 50 seconds, so the star
            // gave its time only once.
            Assert.True(mm.Time - time < TimeSpan.FromSeconds(50));
        }

        [Fact]
        public void ShotStarBecomesABombStarAndAnOldStarBursts()
        {
            GameDriver.Play(BombStar);
        }

        static IEnumerable<int> BombStar(GameDriver d)
        {
            ModelManager mm = d.game.modelmanager;
            Player ship = mm.models[0];
            foreach (int w in Rush(d))
                yield return w;
            // A type-0 star 14 units left of the ship, in the line of the leftward fire that
            // follows.
            mm.stars.Add(new Star(d.game, mm, 0, d.game.Content.Load<Model>("Models/star"), ship.position + new Vector3(-14, 0, 0)));
            d.pad.RightStick(-1, 0);
            foreach (int w in d.Until(() => GameDriver.Get<int>(mm.stars[0], "type") == 1, 60))
                yield return w;
            d.pad.RightStick(0, 0);
            // Shooting the star turns it into type 1 instead of removing it.
            Assert.Single(mm.stars);
            ship.bombs = 1;
            // Touching the bomb star raises the bomb count from 1 to 3.
            mm.stars[0].position = ship.position + new Vector3(5, 0, 0);
            yield return 3;
            Assert.Equal(3, ship.bombs);
            // Setting the star timer to 7600 makes the star burst within two updates, leaving no
            // star and an explosion.
            mm.timestar = 7600;
            yield return 2;
            Assert.Empty(mm.stars);
            Assert.NotEmpty(mm.explosions);
        }

        [Fact]
        public void TouchingAnEnemyKillsAndAReturnsToTheMenu()
        {
            GameDriver.Play(Death);
        }

        static IEnumerable<int> Death(GameDriver d)
        {
            ModelManager mm = d.game.modelmanager;
            Player ship = mm.models[0];
            foreach (int w in Rush(d))
                yield return w;
            // An enemy 1 unit from the ship touches it within ten updates.
            mm.Spawn(1, ship.position + new Vector3(1, 0, 0));
            foreach (int w in d.Until(() => ship.death, 10))
                yield return w;
            Assert.True(mm.deathtime < 1500);
            // Past 1500 ms of death time the ship stays dead until A is tapped.
            foreach (int w in d.Until(() => mm.deathtime > 1500))
                yield return w;
            Assert.True(ship.death);
            yield return d.Tap(Buttons.A);
            AssertBackOnTheMenu(d);
        }

        static void AssertBackOnTheMenu(GameDriver d)
        {
            ModelManager mm = d.game.modelmanager;
            // Machine state 0 is the menu; a new game resets the clock to five minutes, restarts
            // the menu cue and keeps the bloom component registered.
            Assert.Equal(0, d.game.machinestate);
            Assert.False(mm.models[0].death);
            Assert.Empty(mm.enemies);
            Assert.Equal(TimeSpan.FromMinutes(5), mm.Time);
            Assert.True(d.MenuCue.IsPlaying);
            Assert.Contains(d.game.bloomcomponent, d.game.Components);
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void CountdownEndShowsTheEndingAndAReturnsToTheMenu(bool trial)
        {
            // The trial flag reaches the driver as well as the scenario, since the game's end time
            // depends on it.
            GameDriver.Play(d => Ending(d, trial), trial);
        }

        static IEnumerable<int> Ending(GameDriver d, bool trial)
        {
            ModelManager mm = d.game.modelmanager;
            foreach (int w in Rush(d))
                yield return w;
            // In trial mode the game ends below 3:00, else below 0:00.
            mm.Time = TimeSpan.FromSeconds(trial ? 181 : 1);
            yield return 10;
            Assert.False(d.game.ending);
            mm.Time = TimeSpan.FromSeconds(trial ? 179 : -1);
            yield return 2;
            Assert.True(d.game.ending);
            yield return d.Tap(Buttons.A);
            Assert.False(d.game.ending);
            AssertBackOnTheMenu(d);
        }

        [Fact]
        public void StartPausesEveryTimerAndBackWhilePausedReturnsToTheMenu()
        {
            GameDriver.Play(Pause);
        }

        static IEnumerable<int> Pause(GameDriver d)
        {
            ModelManager mm = d.game.modelmanager;
            foreach (int w in Rush(d))
                yield return w;
            // Each tap is yielded as a count, so the asserts run after the driver has carried out
            // the press.
            yield return d.Tap(Buttons.Start);
            Assert.True(mm.pause);
            TimeSpan time = mm.Time;
            int star = mm.timestar;
            int spawn = mm.level1.timesincelastspawnenem1;
            // Twenty paused updates must leave the clock, the star timer and the type-1 spawn
            // timer unchanged.
            yield return 20;
            Assert.Equal(time, mm.Time);
            Assert.Equal(star, mm.timestar);
            Assert.Equal(spawn, mm.level1.timesincelastspawnenem1);
            yield return d.Tap(Buttons.Start);
            Assert.False(mm.pause);
            // Unpausing lets the countdown run again, so the clock falls below its paused value.
            Assert.True(mm.Time < time);
            yield return d.Tap(Buttons.Start);
            yield return d.Tap(Buttons.Back);
            // Back while paused goes to the menu with uscita left false.
            Assert.False(d.game.uscita);
            AssertBackOnTheMenu(d);
        }

        [Fact]
        public void LosingThePadPausesAndAsksForItBack()
        {
            GameDriver.Play(PadLost);
        }

        static IEnumerable<int> PadLost(GameDriver d)
        {
            foreach (int w in Rush(d))
                yield return w;
            d.pad.Unplug();
            yield return 3;
            Assert.True(d.game.disconcontroller);
            Assert.True(d.game.modelmanager.pause);
            d.pad.Plug();
            yield return 3;
            Assert.False(d.game.disconcontroller);
            // Plugging the pad back clears the disconnect flag but leaves the game paused.
            Assert.True(d.game.modelmanager.pause);
        }
    }
}
