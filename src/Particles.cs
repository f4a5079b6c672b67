using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace SpaceShooter3D
{
    /// <summary>
    /// Particle quad vertex layout. Offsets are in bytes: texture coordinate at 24 after two Vector3
    /// fields, point size at 32 after the Vector2.
    /// </summary>
    struct Particles
    {
        public Vector3 position;
        public Vector3 direction;
        public Vector2 textureCoordinate;
        public float pointSize;
        /// <summary>
        /// Direction has no element, so it is stored but not passed to the shader.
        /// </summary>
        public static readonly VertexElement[] vertexElements =
        new VertexElement[]
        { 
            new VertexElement(0, VertexElementFormat.Vector3,
                VertexElementUsage.Position, 0),
            new VertexElement(sizeof(float) * 6, VertexElementFormat.Vector2,
                VertexElementUsage.TextureCoordinate, 0),
            new VertexElement(sizeof(float) * 8, VertexElementFormat.Single,
                VertexElementUsage.PointSize, 0),
        };
    }
}
