/*
 * Checks the bloom by its pixels: a white square is drawn into every frame, and a pixel just right
 * of it must glow on the title screen but match the background once the options page has taken the
 * bloom out of Components.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Xunit;

namespace SpaceShooter3D.Tests
{
    public class BloomTests
    {
        /// <summary>
        /// A white square drawn into every frame before the menu and the bloom, in a part of the
        /// title and options screens that is otherwise background.
        /// </summary>
        sealed class Spot : DrawableGameComponent
        {
            public static readonly Rectangle Area = new Rectangle(100, 600, 8, 8);
            Texture2D white;

            public Spot(Game game)
                : base(game)
            {
                // DrawOrder -1 draws it before components with the default order 0, so the square
                // lands in the bloom's scene target.
                DrawOrder = -1;
            }

            public override void Draw(GameTime gameTime)
            {
                if (white == null)
                {
                    white = new Texture2D(GraphicsDevice, 1, 1);
                    white.SetData(new[] { Color.White });
                }
                SpriteBatch batch = new SpriteBatch(GraphicsDevice);
                batch.Begin();
                batch.Draw(white, Area, Color.White);
                batch.End();
            }
        }

        [Fact]
        public void BrightPartsGlowWhileBloomIsInComponents()
        {
            GameDriver.Play(Glow);
        }

        static int Glow(GameDriver d, int x)
        {
            // Reads the square's middle row, 604, of a frame 1280 pixels wide, and sums its
            // channels, from 0 for black to 765 for white.
            Color c = d.frame[(Spot.Area.Y + 4) * 1280 + x];
            return c.R + c.G + c.B;
        }

        static IEnumerable<int> Glow(GameDriver d)
        {
            d.game.Components.Add(new Spot(d.game));
            yield return 5;
            yield return d.Capture();
            int background = Glow(d, 300);
            // The square's right edge is 108 and the pixel 112: at a quarter of the size that is
            // column 28, against the square's 25 and 26, within the blur's two-pixel reach.
            Assert.True(Glow(d, Spot.Area.Right + 4) > background + 30);
            foreach (int w in d.OpenOptions())
                yield return w;
            yield return d.Capture();
            Assert.True(Glow(d, Spot.Area.Center.X) > 700);
            Assert.Equal(Glow(d, 300), Glow(d, Spot.Area.Right + 4));
        }
    }
}
