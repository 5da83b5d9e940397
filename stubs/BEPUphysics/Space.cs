// Stand-in for the physics library's Space, Solver, DeactivationManager and ForceUpdater, handing the simulation to Jitter2.
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using BEPUphysics.CollisionRuleManagement;
using BEPUphysics.DeactivationManagement;
using BEPUphysics.Entities;
using BEPUphysics.MathExtensions;
using BEPUphysics.NarrowPhaseSystems.Pairs;
using BEPUphysics.SolverSystems;
using BEPUphysics.UpdateableSystems;
using JRigidBodyShape = Jitter2.Collision.Shapes.RigidBodyShape;
using JVector = Jitter2.LinearMath.JVector;

namespace BEPUphysics
{
    /// <summary>
    /// Holds the entities, constraints and updateables of a simulation. Each Update runs the
    /// updateables, advances the Jitter2 world by one fixed step and then raises the collision
    /// events of that step, so handlers may add or remove objects safely.
    /// </summary>
    public class Space
    {
        /// <summary>
        /// Length of the one internal step taken per Update.
        /// </summary>
        internal const float TimeStep = 1 / 60f;
        internal readonly Jitter2.World World = new Jitter2.World();
        readonly List<Entity> entities = new List<Entity>();
        readonly List<Updateable> updateables = new List<Updateable>();
        readonly HashSet<(Entity, Entity)> touched = new HashSet<(Entity, Entity)>();
        readonly Dictionary<(Entity, Entity), EntityPair> pairs = new Dictionary<(Entity, Entity), EntityPair>();

        public Space()
        {
            PairFilter filter = new PairFilter(this);
            World.BroadPhaseFilter = filter;
            World.NarrowPhaseFilter = filter;
            Solver = new Solver(World);
            DeactivationManager = new DeactivationManager(entities);
            ForceUpdater = new ForceUpdater(World);
        }

        public Solver Solver { get; }
        public DeactivationManager DeactivationManager { get; }
        public ForceUpdater ForceUpdater { get; }

        public void Add(Entity entity)
        {
            entity.Attach(this);
            entities.Add(entity);
        }

        /// <summary>
        /// Removes the entity with its Jitter2 body; its touching pairs end without events.
        /// </summary>
        public void Remove(Entity entity)
        {
            entity.Detach(World);
            entities.Remove(entity);
            foreach ((Entity, Entity) key in pairs.Keys.Where(k => k.Item1 == entity || k.Item2 == entity).ToList())
            {
                pairs.Remove(key);
            }
        }

        public void Add(Updateable updateable)
        {
            updateable.OnAdded(this);
            updateables.Add(updateable);
        }

        public void Remove(Updateable updateable)
        {
            updateables.Remove(updateable);
            updateable.OnRemoved();
        }

        /// <summary>
        /// Gets the entities in this space whose bounding boxes overlap the box.
        /// </summary>
        public IEnumerable<Entity> FindEntities(BoundingBox box)
        {
            return entities.Where(e => e.CollisionInformation.BoundingBox.Intersects(box));
        }

        /// <summary>
        /// Advances the simulation by one fixed step of 1/60 s.
        /// </summary>
        public void Update()
        {
            foreach (Updateable updateable in updateables.ToArray())
            {
                updateable.Update(TimeStep);
            }
            touched.Clear();
            World.Step(TimeStep, false);

            // Pairs that touched for the first time start; pairs no longer reported end, unless
            // neither body was simulated (sleeping or fixed bodies are not tested).
            List<(EntityPair, bool)> events = new List<(EntityPair, bool)>();
            foreach ((Entity, Entity) key in touched.Where(k => !pairs.ContainsKey(k)))
            {
                EntityPair pair = new EntityPair(key.Item1, key.Item2);
                pairs.Add(key, pair);
                events.Add((pair, true));
            }
            foreach (KeyValuePair<(Entity, Entity), EntityPair> pair in pairs.Where(p => !touched.Contains(p.Key) && (p.Key.Item1.IsActive || p.Key.Item2.IsActive)).ToList())
            {
                pairs.Remove(pair.Key);
                events.Add((pair.Value, false));
            }
            foreach ((EntityPair pair, bool initial) in events)
            {
                pair.Raise(this, pair.A, pair.B, initial);
                pair.Raise(this, pair.B, pair.A, initial);
            }
        }

        /// <summary>
        /// The collision rule between two entities: the most restrictive of their personal rules
        /// and the rule defined for their groups.
        /// </summary>
        static CollisionRule Rule(Entity a, Entity b)
        {
            CollisionRules ra = a.CollisionInformation.CollisionRules, rb = b.CollisionInformation.CollisionRules;
            CollisionRule group = CollisionGroup.GetRule(ra.Group, rb.Group);
            return (CollisionRule)Math.Max((int)group, Math.Max((int)ra.Personal, (int)rb.Personal));
        }

        /// <summary>
        /// Applies the collision rules inside the Jitter2 world and records which entity pairs
        /// touched during the step.
        /// </summary>
        sealed class PairFilter : Jitter2.Collision.IBroadPhaseFilter, Jitter2.Collision.INarrowPhaseFilter
        {
            readonly Space space;

            public PairFilter(Space space)
            {
                this.space = space;
            }

            public bool Filter(Jitter2.Collision.IDynamicTreeProxy proxyA, Jitter2.Collision.IDynamicTreeProxy proxyB)
            {
                Entity a = (Entity)((JRigidBodyShape)proxyA).RigidBody.Tag, b = (Entity)((JRigidBodyShape)proxyB).RigidBody.Tag;
                return (a.IsDynamic || b.IsDynamic) && Rule(a, b) < CollisionRule.NoNarrowPhaseUpdate;
            }

            /// <summary>
            /// NoSolver pairs are recorded as touching but their contacts are discarded.
            /// </summary>
            public bool Filter(JRigidBodyShape shapeA, JRigidBodyShape shapeB, ref JVector pointA, ref JVector pointB, ref JVector normal, ref float penetration)
            {
                Entity a = (Entity)shapeA.RigidBody.Tag, b = (Entity)shapeB.RigidBody.Tag;
                space.touched.Add(a.id < b.id ? (a, b) : (b, a));
                return Rule(a, b) == CollisionRule.Normal;
            }
        }

        /// <summary>
        /// The pair handed to collision event handlers.
        /// </summary>
        sealed class EntityPair : CollidablePairHandler
        {
            public readonly Entity A, B;

            public EntityPair(Entity a, Entity b)
            {
                A = a;
                B = b;
            }

            /// <summary>
            /// Raises the event on the sender while both entities are still in the space.
            /// </summary>
            public void Raise(Space space, Entity sender, Entity other, bool initial)
            {
                if (sender.space == space && other.space == space)
                {
                    sender.CollisionInformation.Events.Raise(initial, sender.CollisionInformation, other.CollisionInformation, this);
                }
            }
        }
    }
}

namespace BEPUphysics.SolverSystems
{
    /// <summary>
    /// Solver settings of a space.
    /// </summary>
    public class Solver
    {
        readonly Jitter2.World world;

        internal Solver(Jitter2.World world)
        {
            this.world = world;
        }

        /// <summary>
        /// Sets the solver iterations per step of the Jitter2 world.
        /// </summary>
        public int IterationLimit
        {
            set { world.SolverIterations = (value, world.SolverIterations.relaxation); }
        }
    }
}

namespace BEPUphysics.DeactivationManagement
{
    /// <summary>
    /// When slow bodies go to sleep; applied to the Jitter2 bodies of the space.
    /// </summary>
    public class DeactivationManager
    {
        readonly List<Entity> entities;
        float lowVelocityTimeMinimum = 1, velocityLowerLimit = 0.3f;

        internal DeactivationManager(List<Entity> entities)
        {
            this.entities = entities;
        }

        /// <summary>
        /// Seconds a body must stay slow before it may sleep.
        /// </summary>
        public float LowVelocityTimeMinimum
        {
            get { return lowVelocityTimeMinimum; }
            set { lowVelocityTimeMinimum = value; entities.ForEach(e => e.ApplyDeactivation()); }
        }

        /// <summary>
        /// Linear and angular speed below which a body counts as slow.
        /// </summary>
        public float VelocityLowerLimit
        {
            get { return velocityLowerLimit; }
            set { velocityLowerLimit = value; entities.ForEach(e => e.ApplyDeactivation()); }
        }
    }
}

namespace BEPUphysics.UpdateableSystems
{
    /// <summary>
    /// Applies gravity to the bodies of a space.
    /// </summary>
    public class ForceUpdater
    {
        readonly Jitter2.World world;

        internal ForceUpdater(Jitter2.World world)
        {
            this.world = world;
        }

        public Vector3 Gravity
        {
            set { world.Gravity = MathConverter.Convert(value); }
        }
    }
}
