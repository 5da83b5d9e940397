// Stand-in for the physics library's constraints (RevoluteJoint, single-entity motors, DistanceLimit) and their settings, built on Jitter2 joints and servos.
using Microsoft.Xna.Framework;
using BEPUphysics.Constraints;
using BEPUphysics.Constraints.TwoEntity.Motors;
using BEPUphysics.Entities;
using BEPUphysics.MathExtensions;
using BEPUphysics.UpdateableSystems;
using HingeJoint = Jitter2.Dynamics.Constraints.HingeJoint;
using JAngle = Jitter2.LinearMath.JAngle;
using JDistanceLimit = Jitter2.Dynamics.Constraints.DistanceLimit;
using JVector = Jitter2.LinearMath.JVector;

namespace BEPUphysics.UpdateableSystems
{
    /// <summary>
    /// Something a space updates once per step before simulating: constraints, force fields
    /// and the game's own helpers.
    /// </summary>
    public abstract class Updateable
    {
        internal Space space;

        internal virtual void OnAdded(Space space)
        {
            this.space = space;
        }

        internal virtual void OnRemoved()
        {
            space = null;
        }

        /// <summary>
        /// Called once per step, before the world is simulated.
        /// </summary>
        protected internal virtual void Update(float dt)
        {
        }
    }
}

namespace BEPUphysics.Constraints
{
    /// <summary>
    /// Stiffness and damping of a soft constraint, turned into Jitter2's softness and bias.
    /// </summary>
    public class SpringSettings
    {
        public float StiffnessConstant { get; set; } = 360000;
        public float DampingConstant { get; set; } = 24000;

        /// <summary>
        /// Compliance of the spring over one step: 1 / (damping + step * stiffness).
        /// </summary>
        internal float Softness
        {
            get { return 1 / (DampingConstant + Space.TimeStep * StiffnessConstant); }
        }

        /// <summary>
        /// Fraction of the error corrected per step: step * stiffness * softness.
        /// </summary>
        internal float Bias
        {
            get { return Space.TimeStep * StiffnessConstant * Softness; }
        }
    }

    /// <summary>
    /// Goal and spring of a servomechanism.
    /// </summary>
    public class ServoSettings<T>
    {
        public T Goal { get; set; }

        /// <summary>
        /// Fastest speed at which the servo corrects its error.
        /// </summary>
        public float MaxCorrectiveVelocity { get; set; } = float.MaxValue;

        public SpringSettings SpringSettings { get; } = new SpringSettings();
    }
}

namespace BEPUphysics.Constraints.TwoEntity.Motors
{
    /// <summary>
    /// How a motor is driven.
    /// </summary>
    public enum MotorMode
    {
        /// <summary>The motor drives toward the goal of its Servo settings.</summary>
        Servomechanism
    }

    /// <summary>
    /// Settings shared by all motors.
    /// </summary>
    public class MotorSettings
    {
        public MotorMode Mode { get; set; }
    }

    public partial class MotorSettings1D
    {
        /// <summary>
        /// Servo driving toward a goal angle in radians.
        /// </summary>
        public ServoSettings<float> Servo { get; } = new ServoSettings<float>();
    }

    public partial class MotorSettingsOrientation
    {
        /// <summary>
        /// Servo driving toward a goal orientation.
        /// </summary>
        public ServoSettings<Quaternion> Servo { get; } = new ServoSettings<Quaternion> { Goal = Quaternion.Identity };
    }

    /// <summary>
    /// Settings used by linear motors that drive a point.
    /// </summary>
    public class MotorSettings3D : MotorSettings
    {
        /// <summary>
        /// Servo driving toward a goal position.
        /// </summary>
        public ServoSettings<Vector3> Servo { get; } = new ServoSettings<Vector3>();
    }

    /// <summary>
    /// The servo of a revolute joint, driving the angle of the second entity about the axis
    /// relative to the first; zero is the pose at creation.
    /// </summary>
    public class RevoluteMotor
    {
        public bool IsActive { get; set; }
        public MotorSettings1D Settings { get; } = new MotorSettings1D();

        /// <summary>
        /// Passes the settings to the Jitter2 twist servo. The bias is lowered so the error is
        /// corrected no faster than MaxCorrectiveVelocity, which also caps the stalled torque. The
        /// target is set only when the goal changes: setting it drops the torque Jitter2 carries
        /// from step to step, and a squeezing claw would lose its grip.
        /// </summary>
        internal void Drive(Jitter2.Dynamics.Constraints.TwistServo servo)
        {
            SpringSettings spring = Settings.Servo.SpringSettings;
            float error = System.Math.Abs(Settings.Servo.Goal - servo.Angle.Radian);
            servo.IsEnabled = IsActive;
            servo.Softness = spring.Softness;
            servo.Bias = System.Math.Min(spring.Bias, Settings.Servo.MaxCorrectiveVelocity * Space.TimeStep / error);
            if (servo.TargetAngle.Radian != Settings.Servo.Goal)
            {
                servo.TargetAngle = JAngle.FromRadian(Settings.Servo.Goal);
            }
        }
    }
}

namespace BEPUphysics.Constraints.SolverGroups
{
    /// <summary>
    /// A constraint made of several simpler ones.
    /// </summary>
    public abstract class SolverGroup : Updateable
    {
    }

    /// <summary>
    /// A hinge between two entities about a free axis, with a servo motor.
    /// </summary>
    public class RevoluteJoint : SolverGroup
    {
        readonly Entity connectionA, connectionB;
        readonly Vector3 anchor, freeAxis;
        HingeJoint joint;

        public RevoluteJoint(Entity connectionA, Entity connectionB, Vector3 anchor, Vector3 freeAxis)
        {
            this.connectionA = connectionA;
            this.connectionB = connectionB;
            this.anchor = anchor;
            this.freeAxis = freeAxis;
        }

        public RevoluteMotor Motor { get; } = new RevoluteMotor();

        internal override void OnAdded(Space space)
        {
            base.OnAdded(space);
            joint = new HingeJoint(space.World, connectionA.body, connectionB.body, MathConverter.Convert(anchor), MathConverter.Convert(freeAxis), Jitter2.Dynamics.Constraints.JointDrive.Servo);
            joint.Servo.MaximumTorque = float.PositiveInfinity;
        }

        internal override void OnRemoved()
        {
            joint.Remove();
            base.OnRemoved();
        }

        protected internal override void Update(float dt)
        {
            Motor.Drive(joint.Servo);
        }
    }
}

namespace BEPUphysics.Constraints.SingleEntity
{
    /// <summary>
    /// Drives a point of an entity toward a goal position in world space.
    /// </summary>
    public class SingleEntityLinearMotor : Updateable
    {
        readonly Entity entity;
        readonly Vector3 point;
        Jitter2.Dynamics.Constraints.LinearServo servo;

        public SingleEntityLinearMotor(Entity entity, Vector3 point)
        {
            this.entity = entity;
            this.point = point;
            Settings.Servo.Goal = point;
        }

        public MotorSettings3D Settings { get; } = new MotorSettings3D();

        internal override void OnAdded(Space space)
        {
            base.OnAdded(space);
            servo = space.World.CreateConstraint<Jitter2.Dynamics.Constraints.LinearServo>(space.World.NullBody, entity.body);
            servo.Initialize(JVector.Zero, MathConverter.Convert(point));
            servo.MaximumForce = float.PositiveInfinity;
        }

        internal override void OnRemoved()
        {
            space.World.Remove(servo);
            base.OnRemoved();
        }

        protected internal override void Update(float dt)
        {
            servo.TargetPosition = MathConverter.Convert(Settings.Servo.Goal);
            servo.Softness = Settings.Servo.SpringSettings.Softness;
            servo.Bias = Settings.Servo.SpringSettings.Bias;
        }
    }

    /// <summary>
    /// Drives the orientation of an entity toward a goal orientation.
    /// </summary>
    public class SingleEntityAngularMotor : Updateable
    {
        readonly Entity entity;
        Jitter2.Dynamics.Constraints.AngularServo servo;

        public SingleEntityAngularMotor(Entity entity)
        {
            this.entity = entity;
        }

        public MotorSettingsOrientation Settings { get; } = new MotorSettingsOrientation();

        internal override void OnAdded(Space space)
        {
            base.OnAdded(space);
            servo = space.World.CreateConstraint<Jitter2.Dynamics.Constraints.AngularServo>(space.World.NullBody, entity.body);
            servo.Initialize();
            servo.MaximumTorque = float.PositiveInfinity;
        }

        internal override void OnRemoved()
        {
            space.World.Remove(servo);
            base.OnRemoved();
        }

        protected internal override void Update(float dt)
        {
            servo.TargetRelativeOrientation = MathConverter.Convert(Settings.Servo.Goal);
            servo.Softness = Settings.Servo.SpringSettings.Softness;
            servo.Bias = Settings.Servo.SpringSettings.Bias;
        }
    }
}

namespace BEPUphysics.Constraints.TwoEntity.JointLimits
{
    /// <summary>
    /// A springy rope between two anchors: it pulls the entities together when they are
    /// further apart than MaximumLength and never pushes them apart.
    /// </summary>
    public class DistanceLimit : Updateable
    {
        readonly Entity connectionA, connectionB;
        readonly Vector3 localAnchorA, localAnchorB;
        JDistanceLimit limit;

        /// <summary>
        /// Anchors are in world space. The minimum length is not enforced.
        /// </summary>
        public DistanceLimit(Entity connectionA, Entity connectionB, Vector3 anchorA, Vector3 anchorB, float minimumLength, float maximumLength)
        {
            this.connectionA = connectionA;
            this.connectionB = connectionB;
            localAnchorA = Vector3.Transform(anchorA - connectionA.Position, Quaternion.Conjugate(connectionA.Orientation));
            localAnchorB = Vector3.Transform(anchorB - connectionB.Position, Quaternion.Conjugate(connectionB.Orientation));
            MaximumLength = maximumLength;
        }

        public float MaximumLength { get; set; }
        public SpringSettings SpringSettings { get; } = new SpringSettings();

        public Vector3 WorldAnchorA
        {
            get { return connectionA.Position + Vector3.Transform(localAnchorA, connectionA.Orientation); }
        }

        public Vector3 WorldAnchorB
        {
            get { return connectionB.Position + Vector3.Transform(localAnchorB, connectionB.Orientation); }
        }

        internal override void OnAdded(Space space)
        {
            base.OnAdded(space);
            limit = space.World.CreateConstraint<JDistanceLimit>(connectionA.body, connectionB.body);
            limit.Initialize(MathConverter.Convert(WorldAnchorA), MathConverter.Convert(WorldAnchorB), new Jitter2.Dynamics.Constraints.LinearLimit(float.NegativeInfinity, 0));
        }

        internal override void OnRemoved()
        {
            space.World.Remove(limit);
            base.OnRemoved();
        }

        /// <summary>
        /// The Jitter2 limit keeps the distance at most its target distance.
        /// </summary>
        protected internal override void Update(float dt)
        {
            limit.TargetDistance = MaximumLength;
            limit.Softness = SpringSettings.Softness;
            limit.Bias = SpringSettings.Bias;
        }
    }
}

namespace BEPUphysics.Constraints.Collision
{
    /// <summary>
    /// Base of the constraints that resolve contacts between two objects.
    /// </summary>
    public class ContactManifoldConstraint
    {
    }
}
