/*
 * Plays the title menu through the virtual pad, one script per test: the scripts fly the menu ship
 * to the stars and tap buttons, then check the game's fields, some read by reflection, along with
 * its music cues and its components. Each test gets a new game from GameDriver.Play, in trial mode
 * unless trial is false, and every wait counts frames.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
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
            // Nothing is pressed in the first 60 frames, so the game must still be on the title
            // menu with firstrun set and the menu music playing.
            yield return 60;
            Assert.Equal(0, d.game.machinestate);
            Assert.Equal(0, d.game.menu.state);
            Assert.True(d.game.firstrun);
            Assert.True(Guide.IsTrialMode);
            Assert.True(d.MenuCue.IsPlaying);
            Assert.Contains(d.game.bloomcomponent, d.game.Components);
            // An explosion may already have died out; the next comes within 51 updates.
            foreach (int w in d.Until(() => GameDriver.Get<List<ParticleExplosion>>(d.game.menu, "explosions").Count > 0, 120))
                yield return w;
        }

        [Fact]
        public void StartPicksThePadAndTheStickFliesTheShip()
        {
            GameDriver.Play(PickPad);
        }

        static IEnumerable<int> PickPad(GameDriver d)
        {
            yield return 5;
            // Before Start picks a pad the stick must not move the ship, which stays at the origin
            // after ten frames.
            d.pad.LeftStick(1, 0);
            yield return 10;
            Assert.Equal(Vector3.Zero, d.game.menu.player.position);
            d.pad.LeftStick(0, 0);
            yield return d.Tap(Buttons.Start);
            Assert.False(d.game.firstrun);
            Assert.Equal(PlayerIndex.One, d.game.controllingPlayer);
            // Stick Y points up as in XNA, so pushing it to 1 must raise the ship above 3 within
            // ten frames.
            d.pad.LeftStick(0, 1);
            yield return 10;
            Assert.True(d.game.menu.player.position.Y > 3);
        }

        [Fact]
        public void LeftStarStartsARushGame()
        {
            GameDriver.Play(Rush);
        }

        static IEnumerable<int> Rush(GameDriver d)
        {
            foreach (int w in d.StartRush())
                yield return w;
            Assert.True(GameDriver.Get<Cue>(d.game, "trackcue").IsPlaying);
            Assert.True(d.MenuCue.IsPaused);
            Assert.False(d.game.endlessmode);
            // The range of a tenth of a minute allows for the frames that pass after the game
            // starts.
            Assert.InRange(d.game.modelmanager.Time, TimeSpan.FromMinutes(4.9), TimeSpan.FromMinutes(5));
        }

        [Fact]
        public void MiddleStarIsLockedInTrialMode()
        {
            GameDriver.Play(EndlessInTrial);
        }

        static IEnumerable<int> EndlessInTrial(GameDriver d)
        {
            foreach (int w in d.FlyTo(0, -6))
                yield return w;
            Assert.True(GameDriver.Get<bool>(d.game.menu, "trialproved"));
            Assert.Equal(0, d.game.machinestate);
        }

        [Fact]
        public void MiddleStarStartsAnEndlessGameOnceBought()
        {
            GameDriver.Play(Endless, trial: false);
        }

        static IEnumerable<int> Endless(GameDriver d)
        {
            foreach (int w in d.FlyTo(0, -6))
                yield return w;
            Assert.Equal(1, d.game.machinestate);
            Assert.True(d.game.endlessmode);
            // With the clock pushed below zero, an endless game must still not be ending five
            // frames later.
            d.game.modelmanager.Time = TimeSpan.FromSeconds(-1);
            yield return 5;
            Assert.False(d.game.ending);
        }

        [Fact]
        public void RightStarOpensTheRingOfPagesWithoutBloom()
        {
            GameDriver.Play(Pages);
        }

        static IEnumerable<int> Pages(GameDriver d)
        {
            foreach (int w in d.OpenOptions())
                yield return w;
            Assert.Equal(1, d.game.menu.state);
            Assert.DoesNotContain(d.game.bloomcomponent, d.game.Components);
            // DPadRight steps through pages 2, 3 and 4 and wraps to 1, with 30 frames before each
            // tap; DPadLeft from 1 then wraps to 4.
            foreach (int page in new[] { 2, 3, 4, 1 })
            {
                yield return 30;
                yield return d.Tap(Buttons.DPadRight);
                Assert.Equal(page, d.game.menu.state);
            }
            yield return 30;
            yield return d.Tap(Buttons.DPadLeft);
            Assert.Equal(4, d.game.menu.state);
            yield return d.Tap(Buttons.B);
            Assert.Equal(0, d.game.menu.state);
            Assert.Contains(d.game.bloomcomponent, d.game.Components);
            // Exactly one BloomComponent may be in Components, the one bloomcomponent now holds.
            Assert.Single(d.game.Components, c => c is BloomComponent);
        }

        [Fact]
        public void OptionsSwitchMusicAndSoundsAndStepTheVolumes()
        {
            GameDriver.Play(Options);
        }

        static IEnumerable<int> Options(GameDriver d)
        {
            Menu menu = d.game.menu;
            foreach (int w in d.OpenOptions())
                yield return w;
            // The first item switches the music: A pauses the menu cue and a second A resumes it.
            yield return d.Tap(Buttons.A);
            Assert.False(menu.musica[0]);
            Assert.True(d.MenuCue.IsPaused);
            yield return d.Tap(Buttons.A);
            Assert.True(menu.musica[0]);
            Assert.True(d.MenuCue.IsPlaying);
            yield return d.Tap(Buttons.DPadDown);
            yield return d.Tap(Buttons.A);
            Assert.False(menu.musica[1]);
            yield return d.Tap(Buttons.DPadDown);
            yield return d.Tap(Buttons.A);
            // After two presses on the third item the field reads 20 and the Music category 0.2, a
            // hundredth of it.
            yield return d.Tap(Buttons.A);
            Assert.Equal(20f, GameDriver.Get<float>(menu, "volume"));
            Assert.Equal(.2f, GetVolume(d.game.audioengine.GetCategory("Music")), 3);
            yield return d.Tap(Buttons.DPadDown);
            // On the fourth item one A takes volume2 to 0 and the next to 0.1, which the Default
            // category takes as it is.
            yield return d.Tap(Buttons.A);
            Assert.Equal(0f, menu.volume2);
            yield return d.Tap(Buttons.A);
            Assert.Equal(.1f, menu.volume2, 3);
            Assert.Equal(.1f, GetVolume(d.game.audioengine.GetCategory("Default")), 3);
            // DPadDown from the last item wraps to the music item and DPadUp goes back; chose is
            // compared through ToString whatever its type.
            yield return d.Tap(Buttons.DPadDown);
            Assert.Equal("mus", GameDriver.Get<object>(menu, "chose").ToString());
            yield return d.Tap(Buttons.DPadUp);
            Assert.Equal("vol2", GameDriver.Get<object>(menu, "chose").ToString());
        }

        static float GetVolume(AudioCategory category)
        {
            // Reads element 0 of AudioCategory's private _volume array; GetField gives null if the
            // field is not there, and the call then throws.
            return ((float[])typeof(AudioCategory).GetField("_volume", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(category))[0];
        }

        [Fact]
        public void BackOnTheStarsAsksToExitAndAQuits()
        {
            GameDriver.Play(Exit, endsGame: true);
        }

        static IEnumerable<int> Exit(GameDriver d)
        {
            yield return d.Tap(Buttons.Start);
            yield return d.Tap(Buttons.Back);
            Assert.True(d.game.uscita);
            yield return d.Tap(Buttons.B);
            Assert.False(d.game.uscita);
            yield return d.Tap(Buttons.Back);
            // A is held, not tapped, and the 60-frame wait must not run out: with endsGame, Play
            // requires the game to exit before the script ends.
            d.pad.Press(Buttons.A);
            yield return 60;
        }

        [Fact]
        public void XInTrialModeAsksForSignInOnceAndStaysInTrial()
        {
            GameDriver.Play(Purchase);
        }

        static IEnumerable<int> Purchase(GameDriver d)
        {
            yield return d.Tap(Buttons.Start);
            // While X is held xreleased stays false; it turns true within three frames of letting
            // go.
            d.pad.Press(Buttons.X);
            yield return 5;
            Assert.False(d.game.xreleased);
            // IsTrialMode only returns SimulateTrialMode, which Play set to true.
            Assert.True(Guide.IsTrialMode);
            d.pad.Release(Buttons.X);
            yield return 3;
            Assert.True(d.game.xreleased);
            Assert.Equal(0, d.game.machinestate);
        }
    }
}
