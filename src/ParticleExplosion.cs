using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace SpaceShooter3D
{
    /// <summary>
    /// A burst of particles. Every roundTime milliseconds a round releases numParticlesPerRound
    /// particles from position in random directions, up to maxParticles in all. Once lifeLeft
    /// milliseconds have passed no more are released, and each round the oldest
    /// numParticlesPerRound die instead, until none is left.
    /// </summary>
    public class ParticleExplosion
    {
        static Random rnd = new Random();
        static VertexDeclaration vertexDeclaration = new VertexDeclaration(Particles.vertexElements);

        /// <summary>
        /// The corners of a quad's two triangles, as texture coordinates.
        /// </summary>
        static readonly Vector2[] corners = { Vector2.Zero, Vector2.UnitX, Vector2.One, Vector2.Zero, Vector2.One, Vector2.UnitY };

        GraphicsDevice graphicsDevice;
        Vector3 position;
        int lifeLeft;
        int roundTime;
        int numParticlesPerRound;
        int maxParticles;
        int released;
        int timeSinceLastRound;
        Vector2 textureSize;
        ParticleSettings particleSettings;

        /// <summary>
        /// The live particles, oldest first. Each holds its position, its step per update in
        /// direction, and its size in pointSize.
        /// </summary>
        List<Particles> particles = new List<Particles>();
        Particles[] vertices = new Particles[0];

        public ParticleExplosion(GraphicsDevice graphicsDevice, Vector3 position, int lifeLeft, int roundTime,
            int numParticlesPerRound, int maxParticles, Vector2 textureSize, ParticleSettings particleSettings)
        {
            this.graphicsDevice = graphicsDevice;
            this.position = position;
            this.lifeLeft = lifeLeft;
            this.roundTime = roundTime;
            this.numParticlesPerRound = numParticlesPerRound;
            this.maxParticles = maxParticles;
            this.textureSize = textureSize;
            this.particleSettings = particleSettings;
        }

        public bool IsDead
        {
            get { return lifeLeft <= 0 && particles.Count == 0; }
        }

        public void Update(GameTime gameTime)
        {
            lifeLeft -= gameTime.ElapsedGameTime.Milliseconds;
            timeSinceLastRound += gameTime.ElapsedGameTime.Milliseconds;
            if (timeSinceLastRound >= roundTime)
            {
                timeSinceLastRound = 0;
                if (lifeLeft > 0)
                {
                    for (int i = 0; i < numParticlesPerRound && released < maxParticles; i++, released++)
                    {
                        Particles p = new Particles();
                        p.position = position;
                        // A random direction on the unit sphere, at up to 0.15 units per update.
                        p.direction = new Vector3((float)rnd.NextDouble() * 2 - 1, (float)rnd.NextDouble() * 2 - 1, (float)rnd.NextDouble() * 2 - 1);
                        if (p.direction != Vector3.Zero)
                            p.direction.Normalize();
                        p.direction *= (float)rnd.NextDouble() * .15f;
                        // The texture's width in world units is a 64th of its pixels, scaled by
                        // up to maxSize.
                        p.pointSize = (float)rnd.NextDouble() * particleSettings.maxSize * textureSize.X / 64f;
                        particles.Add(p);
                    }
                }
                else
                    particles.RemoveRange(0, Math.Min(numParticlesPerRound, particles.Count));
            }
            for (int i = 0; i < particles.Count; i++)
            {
                Particles p = particles[i];
                p.position += p.direction;
                particles[i] = p;
            }
        }

        /// <summary>
        /// Draws each particle as a textured quad facing the camera: six vertices that share the
        /// particle's position and size, with the quad's corner in the texture coordinate.
        /// </summary>
        public void Draw(Effect effect, camera camera)
        {
            if (particles.Count == 0)
                return;
            if (vertices.Length < particles.Count * 6)
                vertices = new Particles[maxParticles * 6];
            for (int i = 0; i < particles.Count; i++)
            {
                for (int j = 0; j < 6; j++)
                {
                    vertices[i * 6 + j] = particles[i];
                    vertices[i * 6 + j].textureCoordinate = corners[j];
                }
            }
            effect.Parameters["View"].SetValue(camera.view);
            effect.Parameters["Projection"].SetValue(camera.projection);
            graphicsDevice.BlendState = BlendState.Additive;
            graphicsDevice.DepthStencilState = DepthStencilState.DepthRead;
            graphicsDevice.RasterizerState = RasterizerState.CullNone;
            foreach (EffectPass pass in effect.CurrentTechnique.Passes)
            {
                pass.Apply();
                graphicsDevice.DrawUserPrimitives(PrimitiveType.TriangleList, vertices, 0, particles.Count * 2, vertexDeclaration);
            }
            graphicsDevice.BlendState = BlendState.Opaque;
            graphicsDevice.DepthStencilState = DepthStencilState.Default;
            graphicsDevice.RasterizerState = RasterizerState.CullCounterClockwise;
        }
    }
}
