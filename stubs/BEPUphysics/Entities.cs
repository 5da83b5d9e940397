// Stand-in for the physics library's entities (Entity, Box, Cylinder, Sphere, CompoundBody), each backed by a Jitter2 rigid body.
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using BEPUphysics.Collidables.MobileCollidables;
using BEPUphysics.CollisionShapes;
using BEPUphysics.MathExtensions;
using BEPUphysics.PositionUpdating;
using BEPUphysics.Settings;
using JBoundingBox = Jitter2.LinearMath.JBoundingBox;
using JMatrix = Jitter2.LinearMath.JMatrix;
using JRigidBodyShape = Jitter2.Collision.Shapes.RigidBodyShape;
using JVector = Jitter2.LinearMath.JVector;
using MotionType = Jitter2.Dynamics.MotionType;
using RigidBody = Jitter2.Dynamics.RigidBody;

namespace BEPUphysics.Entities
{
    /// <summary>
    /// A simulated object. With a mass it is dynamic, without one it stays fixed. Its state
    /// lives in fields until it is added to a space, then in its Jitter2 body, and goes back to
    /// the fields when it is removed. Position is the centre of mass.
    /// </summary>
    public abstract class Entity
    {
        static int count;
        internal readonly int id = count++;
        internal Space space;
        internal RigidBody body;
        readonly float mass;
        Vector3 position, linearVelocity, angularVelocity;
        Quaternion orientation = Quaternion.Identity;
        bool isAffectedByGravity = true;

        protected Entity(Vector3 position, float mass)
        {
            this.position = position;
            this.mass = mass;
            CollisionInformation = new EntityCollidable(this);
            ActivityInformation = new ActivityInformation(this);
        }

        public EntityCollidable CollisionInformation { get; }
        public ActivityInformation ActivityInformation { get; }

        public Vector3 Position
        {
            get { return body == null ? position : MathConverter.Convert(body.Position); }
            set { if (body == null) position = value; else body.Position = MathConverter.Convert(value); }
        }

        public Quaternion Orientation
        {
            get { return body == null ? orientation : MathConverter.Convert(body.Orientation); }
            set
            {
                value.Normalize();
                if (body == null) orientation = value; else body.Orientation = MathConverter.Convert(value);
            }
        }

        public Matrix OrientationMatrix
        {
            get { return Matrix.CreateFromQuaternion(Orientation); }
        }

        public Vector3 LinearVelocity
        {
            get { return body == null ? linearVelocity : MathConverter.Convert(body.Velocity); }
            set { if (body == null) linearVelocity = value; else body.Velocity = MathConverter.Convert(value); }
        }

        public Vector3 AngularVelocity
        {
            get { return body == null ? angularVelocity : MathConverter.Convert(body.AngularVelocity); }
            set { if (body == null) angularVelocity = value; else body.AngularVelocity = MathConverter.Convert(value); }
        }

        public bool IsAffectedByGravity
        {
            set { isAffectedByGravity = value; if (body != null) body.AffectedByGravity = value; }
        }

        /// <summary>
        /// Applies an impulse at a world position, changing linear and angular velocity. An entity
        /// outside a space is not simulated, so the impulse is lost.
        /// </summary>
        public void ApplyImpulse(Vector3 position, Vector3 impulse)
        {
            body?.ApplyImpulse(MathConverter.Convert(impulse), MathConverter.Convert(position), true);
        }

        internal bool IsDynamic
        {
            get { return mass > 0; }
        }

        /// <summary>
        /// Whether the Jitter2 body is simulated this step (not sleeping, not fixed).
        /// </summary>
        internal bool IsActive
        {
            get { return body != null && body.IsActive; }
        }

        /// <summary>
        /// Creates the Jitter2 shapes of this entity, placed around its centre of mass.
        /// </summary>
        internal abstract IEnumerable<JRigidBodyShape> CreateShapes();

        internal BoundingBox CalculateBoundingBox()
        {
            BoundingBox box = new BoundingBox(new Vector3(float.MaxValue), new Vector3(float.MinValue));
            foreach (JRigidBodyShape shape in body == null ? CreateShapes() : body.Shapes)
            {
                shape.CalculateBoundingBox(MathConverter.Convert(Orientation), MathConverter.Convert(Position), out JBoundingBox b);
                box = BoundingBox.CreateMerged(box, new BoundingBox(MathConverter.Convert(b.Min), MathConverter.Convert(b.Max)));
            }
            return box;
        }

        internal void Attach(Space space)
        {
            body = space.World.CreateRigidBody();
            this.space = space;
            body.Tag = this;
            // The game sets no materials. Jitter2's default friction of 0.2 lets a closed claw's
            // squeeze (its servos stall at a torque of 30) slide off a 0.5 prize; 0.5 holds it.
            body.Friction = 0.5f;
            body.AddShapes(CreateShapes());
            body.Position = MathConverter.Convert(position);
            body.Orientation = MathConverter.Convert(orientation);
            if (IsDynamic)
            {
                body.SetMassInertia(mass);
                body.Velocity = MathConverter.Convert(linearVelocity);
                body.AngularVelocity = MathConverter.Convert(angularVelocity);
                body.AffectedByGravity = isAffectedByGravity;
                body.EnableCcd = MotionSettings.DefaultPositionUpdateMode == PositionUpdateMode.Continuous;
                ApplyDeactivation();
            }
            else
            {
                body.MotionType = MotionType.Static;
            }
        }

        /// <summary>
        /// Copies the body state back into the fields and removes the body from the world.
        /// </summary>
        internal void Detach(Jitter2.World world)
        {
            RigidBody removed = body;
            position = Position;
            orientation = Orientation;
            linearVelocity = LinearVelocity;
            angularVelocity = AngularVelocity;
            body = null;
            space = null;
            world.Remove(removed);
        }

        /// <summary>
        /// Gives the body the sleep settings of its space, or keeps it awake.
        /// </summary>
        internal void ApplyDeactivation()
        {
            if (body != null && IsDynamic)
            {
                float speed = space.DeactivationManager.VelocityLowerLimit;
                body.DeactivationTime = ActivityInformation.IsAlwaysActive ? TimeSpan.MaxValue : TimeSpan.FromSeconds(space.DeactivationManager.LowVelocityTimeMinimum);
                body.DeactivationThreshold = (speed, speed);
            }
        }
    }

    /// <summary>
    /// Sleep settings of one entity.
    /// </summary>
    public class ActivityInformation
    {
        readonly Entity entity;
        bool isAlwaysActive;

        internal ActivityInformation(Entity entity)
        {
            this.entity = entity;
        }

        /// <summary>
        /// When true the entity never goes to sleep.
        /// </summary>
        public bool IsAlwaysActive
        {
            get { return isAlwaysActive; }
            set { isAlwaysActive = value; entity.ApplyDeactivation(); }
        }
    }
}

namespace BEPUphysics.Entities.Prefabs
{
    /// <summary>
    /// A box of the given width (X), height (Y) and length (Z).
    /// </summary>
    public class Box : Entity
    {
        public Box(Vector3 position, float width, float height, float length)
            : this(position, width, height, length, 0)
        {
        }

        public Box(Vector3 position, float width, float height, float length, float mass)
            : base(position, mass)
        {
            Width = width;
            Height = height;
            Length = length;
        }

        public float Width { get; }
        public float Height { get; }
        public float Length { get; }
        public float HalfWidth { get { return Width / 2; } }
        public float HalfLength { get { return Length / 2; } }

        internal override IEnumerable<JRigidBodyShape> CreateShapes()
        {
            yield return new Jitter2.Collision.Shapes.BoxShape(Width, Height, Length);
        }
    }

    /// <summary>
    /// A cylinder standing along Y.
    /// </summary>
    public class Cylinder : Entity
    {
        readonly float height, radius;

        public Cylinder(Vector3 position, float height, float radius, float mass)
            : base(position, mass)
        {
            this.height = height;
            this.radius = radius;
        }

        internal override IEnumerable<JRigidBodyShape> CreateShapes()
        {
            yield return new Jitter2.Collision.Shapes.CylinderShape(height, radius);
        }
    }

    /// <summary>
    /// A fixed sphere.
    /// </summary>
    public class Sphere : Entity
    {
        readonly float radius;

        public Sphere(Vector3 position, float radius)
            : base(position, 0)
        {
            this.radius = radius;
        }

        internal override IEnumerable<JRigidBodyShape> CreateShapes()
        {
            yield return new Jitter2.Collision.Shapes.SphereShape(radius);
        }
    }

    /// <summary>
    /// A body made of several shapes whose transforms are given in world space. It is placed at
    /// their centre of mass; the shapes share the mass by volume, as Jitter2 weighs them.
    /// </summary>
    public class CompoundBody : Entity
    {
        readonly CompoundShapeEntry[] entries;
        readonly Vector3 center;

        public CompoundBody(IList<CompoundShapeEntry> shapes, float mass)
            : base(CenterOfMass(shapes), mass)
        {
            entries = shapes.ToArray();
            center = Position;
        }

        static Vector3 CenterOfMass(IList<CompoundShapeEntry> shapes)
        {
            JVector sum = JVector.Zero;
            float total = 0;
            foreach (JRigidBodyShape shape in Place(shapes, Vector3.Zero))
            {
                shape.CalculateMassInertia(out _, out JVector com, out float volume);
                sum += com * volume;
                total += volume;
            }
            return MathConverter.Convert(sum * (1 / total));
        }

        static IEnumerable<JRigidBodyShape> Place(IEnumerable<CompoundShapeEntry> shapes, Vector3 origin)
        {
            return shapes.Select(e => new Jitter2.Collision.Shapes.TransformedShape(e.Shape.Create(),
                MathConverter.Convert(e.Transform.Position - origin), JMatrix.CreateFromQuaternion(MathConverter.Convert(e.Transform.Orientation))));
        }

        internal override IEnumerable<JRigidBodyShape> CreateShapes()
        {
            return Place(entries, center);
        }
    }
}
