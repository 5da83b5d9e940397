using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace ClawMachine
{
    /// <summary>
    /// A textured rectangle centred on an origin, facing along its normal. The cabinet's score,
    /// timer and credit displays are drawn on these.
    /// </summary>
    public class Quad
    {
        public VertexPositionNormalTexture[] Vertices = new VertexPositionNormalTexture[4];
        public short[] Indexes = { 0, 1, 3, 0, 3, 2 };

        /// <summary>
        /// Corners are upper left, upper right, lower left, lower right as seen from the normal's
        /// side, with texture coordinates running left to right and top to bottom.
        /// </summary>
        public Quad(Vector3 origin, Vector3 normal, Vector3 up, float width, float height)
        {
            Vector3 right = Vector3.Cross(up, normal) * width / 2;
            up *= height / 2;
            Vertices[0] = new VertexPositionNormalTexture(origin + up - right, normal, new Vector2(0, 0));
            Vertices[1] = new VertexPositionNormalTexture(origin + up + right, normal, new Vector2(1, 0));
            Vertices[2] = new VertexPositionNormalTexture(origin - up - right, normal, new Vector2(0, 1));
            Vertices[3] = new VertexPositionNormalTexture(origin - up + right, normal, new Vector2(1, 1));
        }
    }
}
