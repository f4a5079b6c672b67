/*
 * Groups the three graphics resources used to draw a quad: a vertex buffer, an index buffer and a
 * vertex declaration.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace SpaceShooter3D
{
    class Raster
    {
        VertexBuffer quadVB;
        IndexBuffer quadIB;    
        VertexDeclaration quadVD;

    }

}
