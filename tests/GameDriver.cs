using System;
using System.Collections.Generic;
using System.Reflection;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using SpaceShooter3D.Stubs;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace SpaceShooter3D.Tests
{
    /// <summary>
    /// Runs Game1 as Program does, with the virtual pad plugged in, and steps a script from its
    /// own Update: the script yields how many frames to wait before it goes on, and the game exits
    /// when it ends. A frame is one pass of Game.Run's loop, which reads the pad once.
    /// </summary>
    sealed class GameDriver : DrawableGameComponent
    {
        public readonly Game1 game;
        public readonly VirtualPad pad = new VirtualPad();
        IEnumerator<int> script;
        int wait;
        bool drawn;
        bool finished;
        bool capture;
        Buttons tapped;
        int tapLeft;

        /// <summary>
        /// The back buffer as the last frame left it, after Capture.
        /// </summary>
        public Color[] frame;

        GameDriver(Game1 game)
            : base(game)
        {
            this.game = game;
            // Drawn after every other component, so it sees the whole frame.
            DrawOrder = int.MaxValue;
        }

        /// <summary>
        /// Runs the script on a new game; endsGame says that the script makes the game exit.
        /// </summary>
        public static void Play(Func<GameDriver, IEnumerable<int>> script, bool trial = true, bool endsGame = false)
        {
            Guide.SimulateTrialMode = trial;
            try
            {
                using (Game1 game = new Game1())
                {
                    GameDriver driver = new GameDriver(game);
                    driver.script = script(driver).GetEnumerator();
                    game.Components.Add(driver);
                    driver.pad.Plug();
                    try
                    {
                        game.Run();
                    }
                    finally
                    {
                        // MonoGame's SDL platform quits SDL on Dispose but keeps its pads, which
                        // the next game would read, and leaves its GL context to be deleted by
                        // the next game, after the X display it belongs to is closed. Both are
                        // closed first.
                        typeof(GamePad).GetMethod("CloseDevices", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null);
                        ((IDisposable)game.Services.GetService(typeof(IGraphicsDeviceManager))).Dispose();
                        typeof(GraphicsDevice).GetMethod("DisposeContexts", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null);
                    }
                    Assert.True(driver.finished != endsGame, endsGame ? "the game went on" : "the game ended before the script");
                }
            }
            finally
            {
                Guide.SimulateTrialMode = true;
                // A disposed game shuts OpenAL down but leaves SoundEffect marked as started, so
                // the next game would find no sound system.
                FieldInfo state = typeof(SoundEffect).GetField("_systemState", BindingFlags.NonPublic | BindingFlags.Static);
                state.SetValue(null, Enum.ToObject(state.FieldType, 0));
            }
        }

        /// <summary>
        /// Every Update of the game; a slow frame holds several.
        /// </summary>
        public int updates;

        public override void Update(GameTime gameTime)
        {
            updates++;
            if (!drawn)
                return;
            drawn = false;
            if (tapLeft > 0 && --tapLeft == 0)
                pad.Release(tapped);
            if (--wait > 0)
                return;
            if (script.MoveNext())
                wait = script.Current;
            else
            {
                finished = true;
                game.Exit();
            }
        }

        public override void Draw(GameTime gameTime)
        {
            drawn = true;
            if (capture)
            {
                frame = new Color[GraphicsDevice.PresentationParameters.BackBufferWidth * GraphicsDevice.PresentationParameters.BackBufferHeight];
                GraphicsDevice.GetBackBufferData(frame);
                capture = false;
            }
        }

        /// <summary>
        /// Presses a button for three frames; the script waits six.
        /// </summary>
        public int Tap(Buttons button)
        {
            pad.Press(button);
            tapped = button;
            tapLeft = 3;
            return 6;
        }

        /// <summary>
        /// Keeps the next frame in frame; the script waits two.
        /// </summary>
        public int Capture()
        {
            capture = true;
            return 2;
        }

        /// <summary>
        /// Taps Start to pick the pad, then flies the ship on the menu to the given point.
        /// </summary>
        public IEnumerable<int> FlyTo(float x, float y)
        {
            if (game.firstrun)
                yield return Tap(Buttons.Start);
            Player ship = game.menu.player;
            for (int i = 0; i < 600 && game.machinestate == 0 && game.menu.state == 0 && Vector2.Distance(new Vector2(ship.position.X, ship.position.Y), new Vector2(x, y)) > .6f; i++)
            {
                Vector2 step = new Vector2(x - ship.position.X, y - ship.position.Y);
                step.Normalize();
                pad.LeftStick(step.X, step.Y);
                yield return 1;
            }
            pad.LeftStick(0, 0);
            yield return 2;
        }

        /// <summary>
        /// Opens the options page through the right star, flying in level so that the stick
        /// moves no selection on arrival.
        /// </summary>
        public IEnumerable<int> OpenOptions()
        {
            foreach (int w in FlyTo(6, -6))
                yield return w;
            foreach (int w in FlyTo(12, -6))
                yield return w;
            Assert.Equal(1, game.menu.state);
        }

        /// <summary>
        /// Starts a Rush game through the left star.
        /// </summary>
        public IEnumerable<int> StartRush()
        {
            foreach (int w in FlyTo(-12, -6))
                yield return w;
            Assert.Equal(1, game.machinestate);
            yield return 2;
        }

        /// <summary>
        /// Waits frame by frame until the condition holds, failing after the given frames.
        /// </summary>
        public IEnumerable<int> Until(Func<bool> condition, int frames = 600)
        {
            for (int i = 0; !condition(); i++)
            {
                Assert.True(i < frames, "timed out");
                yield return 1;
            }
        }

        public Cue MenuCue
        {
            get { return Get<Cue>(game, "menucue"); }
        }

        public static T Get<T>(object target, string field)
        {
            return (T)target.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance).GetValue(target);
        }
    }
}
