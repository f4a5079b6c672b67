using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace SpaceShooter3D
{
    /// <summary>
    /// Makes the bright parts of every frame glow while it is in Components. Its Update points the
    /// device at a render target, so the game and the menu draw the frame there. Its Draw, which
    /// runs last, keeps what is brighter than the threshold at a quarter of the size, blurs it,
    /// then draws the frame and adds the blurred light over it.
    /// </summary>
    public class BloomComponent : DrawableGameComponent
    {
        /// <summary>
        /// Subtracts the threshold from every colour channel of what is drawn over, keeping alpha.
        /// </summary>
        readonly BlendState subtract = new BlendState
        {
            ColorBlendFunction = BlendFunction.ReverseSubtract,
            ColorSourceBlend = Blend.One,
            ColorDestinationBlend = Blend.One,
            AlphaSourceBlend = Blend.Zero,
            AlphaDestinationBlend = Blend.One
        };

        /// <summary>
        /// Adds the colour as it is, whatever its alpha.
        /// </summary>
        readonly BlendState add = new BlendState
        {
            ColorSourceBlend = Blend.One,
            ColorDestinationBlend = Blend.One,
            AlphaSourceBlend = Blend.One,
            AlphaDestinationBlend = Blend.One
        };

        const float threshold = .25f;
        SpriteBatch spriteBatch;
        Texture2D white;
        RenderTarget2D scene;
        RenderTarget2D bright;
        RenderTarget2D blurred;

        /// <summary>
        /// Set when Update has pointed the device at scene, so Draw only works on a frame that was
        /// drawn there.
        /// </summary>
        bool sceneBound;
        bool removed;

        public BloomComponent(Game game)
            : base(game)
        {
        }

        public override void Initialize()
        {
            Game.Components.ComponentRemoved += Removed;
            base.Initialize();
        }

        /// <summary>
        /// Removed after its Update and before its Draw, which a slow frame allows, it gives the
        /// frame back to the back buffer. Its callers add a new one each time, so this one frees
        /// its render targets.
        /// </summary>
        void Removed(object sender, GameComponentCollectionEventArgs e)
        {
            if (e.GameComponent != this)
                return;
            Game.Components.ComponentRemoved -= Removed;
            removed = true;
            if (sceneBound)
                GraphicsDevice.SetRenderTarget(null);
            sceneBound = false;
            spriteBatch.Dispose();
            white.Dispose();
            scene.Dispose();
            bright.Dispose();
            blurred.Dispose();
        }

        protected override void LoadContent()
        {
            spriteBatch = new SpriteBatch(GraphicsDevice);
            white = new Texture2D(GraphicsDevice, 1, 1);
            white.SetData(new[] { Color.White });
            PresentationParameters pp = GraphicsDevice.PresentationParameters;
            scene = new RenderTarget2D(GraphicsDevice, pp.BackBufferWidth, pp.BackBufferHeight, false, pp.BackBufferFormat, DepthFormat.Depth24);
            bright = new RenderTarget2D(GraphicsDevice, pp.BackBufferWidth / 4, pp.BackBufferHeight / 4);
            blurred = new RenderTarget2D(GraphicsDevice, pp.BackBufferWidth / 4, pp.BackBufferHeight / 4);
        }

        public override void Update(GameTime gameTime)
        {
            // Removed during this Update pass, it is still called once.
            if (removed)
                return;
            GraphicsDevice.SetRenderTarget(scene);
            sceneBound = true;
            base.Update(gameTime);
        }

        public override void Draw(GameTime gameTime)
        {
            if (!sceneBound)
                return;
            sceneBound = false;

            // Bright pass: the frame at a quarter of its size, less the threshold.
            GraphicsDevice.SetRenderTarget(bright);
            spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.Opaque);
            spriteBatch.Draw(scene, bright.Bounds, Color.White);
            spriteBatch.End();
            spriteBatch.Begin(SpriteSortMode.Deferred, subtract);
            spriteBatch.Draw(white, bright.Bounds, new Color(threshold, threshold, threshold, 1f));
            spriteBatch.End();

            // Blur: the bright parts added at every offset up to two pixels, with weights that
            // fall off from the middle and add up to about one.
            GraphicsDevice.SetRenderTarget(blurred);
            GraphicsDevice.Clear(Color.Black);
            spriteBatch.Begin(SpriteSortMode.Deferred, add);
            for (int x = -2; x <= 2; x++)
                for (int y = -2; y <= 2; y++)
                {
                    float weight = .16f / (1 + x * x + y * y);
                    spriteBatch.Draw(bright, new Vector2(x, y), new Color(weight, weight, weight, weight));
                }
            spriteBatch.End();

            // Combine: the frame, then the light added over it at full size.
            GraphicsDevice.SetRenderTarget(null);
            spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.Opaque);
            spriteBatch.Draw(scene, Vector2.Zero, Color.White);
            spriteBatch.End();
            spriteBatch.Begin(SpriteSortMode.Deferred, add);
            spriteBatch.Draw(blurred, GraphicsDevice.Viewport.Bounds, Color.White);
            spriteBatch.End();
            base.Draw(gameTime);
        }
    }
}
