using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace ClawMachine
{
    /// <summary>
    /// Camera standing at Position and looking down -Z at the cabinet. The right stick glances
    /// around (the view springs back when it is released) and zooming narrows the field of view.
    /// </summary>
    public class Camera
    {
        /// <summary>
        /// Set by the claws while End or the right stick button is held.
        /// </summary>
        public bool isZooming;

        public Vector3 Position { get; set; }

        /// <summary>
        /// Horizontal turn in radians; positive looks to the right, so the cabinet (and its sound)
        /// moves to the left.
        /// </summary>
        public float Yaw { get; private set; }

        float pitch, baseYaw, basePitch, zoom = 1f;
        Matrix projection;

        /// <summary>
        /// The speed argument is kept for the caller; this camera does not fly, so it is unused.
        /// </summary>
        public Camera(Vector3 position, float speed, float pitch, float yaw, Matrix projection)
        {
            Position = position;
            basePitch = this.pitch = pitch;
            baseYaw = Yaw = yaw;
            this.projection = projection;
        }

        public Matrix ViewMatrix
        {
            get
            {
                Vector3 look = Vector3.Transform(Vector3.Forward, Matrix.CreateFromYawPitchRoll(-Yaw, pitch, 0));
                return Matrix.CreateLookAt(Position, Position + look, Vector3.Up);
            }
        }

        /// <summary>
        /// The projection given to the constructor, magnified by the current zoom.
        /// </summary>
        public Matrix ProjectionMatrix
        {
            get
            {
                Matrix p = projection;
                p.M11 *= zoom;
                p.M22 *= zoom;
                return p;
            }
        }

        public void Update(float dt, KeyboardState kbs, GamePadState gps, MouseState ms)
        {
            // Ease toward where the right stick points and toward the zoom level.
            float t = Math.Min(1f, dt * 6f);
            Yaw = MathHelper.Lerp(Yaw, baseYaw + gps.ThumbSticks.Right.X * 0.4f, t);
            pitch = MathHelper.Lerp(pitch, basePitch + gps.ThumbSticks.Right.Y * 0.25f, t);
            zoom = MathHelper.Lerp(zoom, isZooming ? 2f : 1f, t);
        }
    }
}
