// Stand-in for the physics library's demo line drawer: draws coloured line segments.
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace BEPUphysicsDrawer.Lines
{
    /// <summary>
    /// Draws every Line created for it until the line is removed.
    /// </summary>
    public class LineDrawer
    {
        readonly Game game;
        readonly List<Line> lines = new List<Line>();
        VertexPositionColor[] vertices = new VertexPositionColor[0];
        BasicEffect effect;

        public LineDrawer(Game game)
        {
            this.game = game;
        }

        internal void Add(Line line)
        {
            lines.Add(line);
        }

        public void RemoveLine(Line line)
        {
            lines.Remove(line);
        }

        /// <summary>
        /// Nothing to do: line ends are read when drawing.
        /// </summary>
        public void Update() { }

        public void Draw(Matrix view, Matrix projection)
        {
            if (lines.Count == 0)
                return;
            if (effect == null)
                effect = new BasicEffect(game.GraphicsDevice) { VertexColorEnabled = true };
            if (vertices.Length < lines.Count * 2)
                vertices = new VertexPositionColor[lines.Count * 2];
            for (int i = 0; i < lines.Count; i++)
            {
                vertices[2 * i] = new VertexPositionColor(lines[i].PositionA, lines[i].ColorA);
                vertices[2 * i + 1] = new VertexPositionColor(lines[i].PositionB, lines[i].ColorB);
            }
            effect.View = view;
            effect.Projection = projection;
            effect.CurrentTechnique.Passes[0].Apply();
            game.GraphicsDevice.DrawUserPrimitives(PrimitiveType.LineList, vertices, 0, lines.Count);
        }
    }

    /// <summary>
    /// A segment in world space, drawn by the LineDrawer given to its constructor.
    /// </summary>
    public class Line
    {
        internal readonly Color ColorA, ColorB;

        public Vector3 PositionA { get; set; }
        public Vector3 PositionB { get; set; }

        public Line(Color colorA, Color colorB, LineDrawer drawer)
        {
            ColorA = colorA;
            ColorB = colorB;
            drawer.Add(this);
        }
    }
}
