// Stand-in for the physics library's collision shapes, compound entries, RigidTransform and MathConverter, built on Jitter2 shapes and math.
using Microsoft.Xna.Framework;
using BEPUphysics.MathExtensions;
using JQuaternion = Jitter2.LinearMath.JQuaternion;
using JRigidBodyShape = Jitter2.Collision.Shapes.RigidBodyShape;
using JVector = Jitter2.LinearMath.JVector;

namespace BEPUphysics.CollisionShapes
{
    /// <summary>
    /// The geometry of a collidable.
    /// </summary>
    public abstract class CollisionShape
    {
        /// <summary>
        /// Creates the matching Jitter2 shape, centred on its origin.
        /// </summary>
        internal virtual JRigidBodyShape Create()
        {
            return null;
        }
    }

    /// <summary>
    /// One shape of a compound body, with its world transform. The weight is not kept: the
    /// shapes share the mass by volume.
    /// </summary>
    public struct CompoundShapeEntry
    {
        public CollisionShape Shape;
        public RigidTransform Transform;

        public CompoundShapeEntry(CollisionShape shape, RigidTransform transform, float weight)
        {
            Shape = shape;
            Transform = transform;
        }
    }
}

namespace BEPUphysics.CollisionShapes.ConvexShapes
{
    /// <summary>
    /// A box of the given width (X), height (Y) and length (Z).
    /// </summary>
    public class BoxShape : CollisionShape
    {
        readonly float width, height, length;

        public BoxShape(float width, float height, float length)
        {
            this.width = width;
            this.height = height;
            this.length = length;
        }

        internal override JRigidBodyShape Create()
        {
            return new Jitter2.Collision.Shapes.BoxShape(width, height, length);
        }
    }

    /// <summary>
    /// A sphere of the given radius.
    /// </summary>
    public class SphereShape : CollisionShape
    {
        readonly float radius;

        public SphereShape(float radius)
        {
            this.radius = radius;
        }

        internal override JRigidBodyShape Create()
        {
            return new Jitter2.Collision.Shapes.SphereShape(radius);
        }
    }

    /// <summary>
    /// A cylinder of the given height along Y and radius.
    /// </summary>
    public class CylinderShape : CollisionShape
    {
        readonly float height, radius;

        public CylinderShape(float height, float radius)
        {
            this.height = height;
            this.radius = radius;
        }

        internal override JRigidBodyShape Create()
        {
            return new Jitter2.Collision.Shapes.CylinderShape(height, radius);
        }
    }
}

namespace BEPUphysics.MathExtensions
{
    /// <summary>
    /// A position and orientation.
    /// </summary>
    public struct RigidTransform
    {
        public Vector3 Position;
        public Quaternion Orientation;

        public RigidTransform(Vector3 position, Quaternion orientation)
        {
            Position = position;
            Orientation = orientation;
        }
    }

    /// <summary>
    /// Converts between XNA and Jitter2 math types. Both use the same quaternion convention;
    /// matrices are only built from quaternions on each side, as XNA's row-vector matrices are
    /// the transpose of Jitter2's column-vector ones.
    /// </summary>
    public static class MathConverter
    {
        internal static JVector Convert(Vector3 v)
        {
            return new JVector(v.X, v.Y, v.Z);
        }

        internal static Vector3 Convert(JVector v)
        {
            return new Vector3(v.X, v.Y, v.Z);
        }

        internal static JQuaternion Convert(Quaternion q)
        {
            return new JQuaternion(q.X, q.Y, q.Z, q.W);
        }

        internal static Quaternion Convert(JQuaternion q)
        {
            return new Quaternion(q.X, q.Y, q.Z, q.W);
        }
    }
}
