using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace SpaceShooter3D
{
    /// <summary>
    /// A fast way to render a line that connects the points given
    /// </summary>
    public class LineBatch
    {
        /// <summary>
        /// Defines the color
        /// </summary>
        Color color;
        /// <summary>
        /// The first point
        /// </summary>
        Vector3 start;

        /// <summary>
        /// The second point
        /// </summary>
        Vector3 end;

        /// <summary>
        /// defines the graphicsDevice
        /// </summary>
        GraphicsDevice graphicsDevice;

        /// <summary>
        /// The effects being used
        /// </summary>
        BasicEffect effect;

        /// <summary>
        /// This works as a constructor
        /// </summary>
        /// <param name="graphicsdevice"></param> 
        /// <param name="point1"></param>
        /// <param name="point2"></param>
        /// <param name="color1"></param>
        public LineBatch(GraphicsDevice graphicsdevice, Vector3 point1, Vector3 point2, Color color1)
        {
            graphicsDevice = graphicsdevice;
            // The effect's World stays at identity, so start and end are used as world
            // coordinates.
            effect = new BasicEffect(graphicsdevice);
            start = point1;
            end = point2;
            color = color1;
        }

        /// <summary>
        /// This is used to draw the line
        /// </summary>
        /// <param name="camera1"></param>
        public void DrawLine(camera camera1)
        {
            // The vertices are rebuilt on every call from the stored points and color.
            VertexPositionColor[] lines = new VertexPositionColor[2] { new VertexPositionColor(start, color), new VertexPositionColor(end, color) };

            effect.VertexColorEnabled = true;
            effect.View = camera1.view;
            effect.Projection = camera1.projection;
            // The pass is applied before the draw call.
            effect.CurrentTechnique.Passes[0].Apply();

            // The primitive count is 1 because a LineList uses two vertices per line.
            graphicsDevice.DrawUserPrimitives(PrimitiveType.LineList, lines,0,1);
        }
    }
}
