// Stand-in for the physics library's collidables, collision events, collision rules and pair handlers.
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using BEPUphysics.BroadPhaseEntries;
using BEPUphysics.Collidables;
using BEPUphysics.Collidables.Events;
using BEPUphysics.Collidables.MobileCollidables;
using BEPUphysics.CollisionRuleManagement;
using BEPUphysics.Entities;
using BEPUphysics.NarrowPhaseSystems.Pairs;

namespace BEPUphysics.BroadPhaseEntries
{
    /// <summary>
    /// Anything that takes part in collision detection.
    /// </summary>
    public abstract class BroadPhaseEntry
    {
        public CollisionRules CollisionRules { get; } = new CollisionRules();

        /// <summary>
        /// Free data for the game, e.g. to identify the object in collision handlers.
        /// </summary>
        public object Tag { get; set; }
    }
}

namespace BEPUphysics.Collidables
{
    /// <summary>
    /// A broad-phase entry with a collision shape.
    /// </summary>
    public abstract class Collidable : BroadPhaseEntry
    {
    }

    /// <summary>
    /// A fixed triangle mesh.
    /// </summary>
    public class StaticMesh : Collidable
    {
    }
}

namespace BEPUphysics.Collidables.MobileCollidables
{
    /// <summary>
    /// The collision side of an entity.
    /// </summary>
    public class EntityCollidable : Collidable
    {
        internal EntityCollidable(Entity entity)
        {
            Entity = entity;
        }

        public Entity Entity { get; }
        public EntityCollidableEvents Events { get; } = new EntityCollidableEvents();

        /// <summary>
        /// The world-space box around the entity's current pose.
        /// </summary>
        public BoundingBox BoundingBox
        {
            get { return Entity.CalculateBoundingBox(); }
        }
    }
}

namespace BEPUphysics.Collidables.Events
{
    /// <summary>
    /// Called when two collidables begin touching.
    /// </summary>
    public delegate void InitialCollisionDetectedEventHandler<T>(T sender, Collidable other, CollidablePairHandler collisionPair);

    /// <summary>
    /// Called when two collidables stop touching.
    /// </summary>
    public delegate void CollisionEndedEventHandler<T>(T sender, Collidable other, CollidablePairHandler collisionPair);

    /// <summary>
    /// Collision events of an entity, raised by the space after each step.
    /// </summary>
    public class EntityCollidableEvents
    {
        public event InitialCollisionDetectedEventHandler<EntityCollidable> InitialCollisionDetected;
        public event CollisionEndedEventHandler<EntityCollidable> CollisionEnded;

        internal void Raise(bool initial, EntityCollidable sender, Collidable other, CollidablePairHandler pair)
        {
            if (initial)
            {
                InitialCollisionDetected?.Invoke(sender, other, pair);
            }
            else
            {
                CollisionEnded?.Invoke(sender, other, pair);
            }
        }
    }
}

namespace BEPUphysics.CollisionRuleManagement
{
    /// <summary>
    /// How a pair of objects interacts. The order runs from most to least interaction.
    /// </summary>
    public enum CollisionRule
    {
        /// <summary>The pair collides and reports contacts.</summary>
        Normal,
        /// <summary>Contacts are reported, but the objects pass through each other.</summary>
        NoSolver,
        /// <summary>No contacts are created or reported.</summary>
        NoNarrowPhaseUpdate,
        /// <summary>The pair is never considered.</summary>
        NoBroadPhase
    }

    /// <summary>
    /// Collision rules of one object.
    /// </summary>
    public class CollisionRules
    {
        public CollisionGroup Group { get; set; }

        /// <summary>
        /// A rule applied to every pair this object is in.
        /// </summary>
        public CollisionRule Personal { get; set; }
    }

    /// <summary>
    /// A set of objects that shares collision rules with other groups.
    /// </summary>
    public class CollisionGroup
    {
        static readonly Dictionary<(CollisionGroup, CollisionGroup), CollisionRule> rules = new Dictionary<(CollisionGroup, CollisionGroup), CollisionRule>();

        /// <summary>
        /// Sets the rule between the objects of two groups (or of one group with itself).
        /// </summary>
        public static void DefineCollisionRule(CollisionGroup groupA, CollisionGroup groupB, CollisionRule rule)
        {
            rules[(groupA, groupB)] = rules[(groupB, groupA)] = rule;
        }

        /// <summary>
        /// The rule defined between two groups; pairs without one are Normal.
        /// </summary>
        internal static CollisionRule GetRule(CollisionGroup groupA, CollisionGroup groupB)
        {
            return groupA != null && groupB != null && rules.TryGetValue((groupA, groupB), out CollisionRule rule) ? rule : CollisionRule.Normal;
        }
    }

    /// <summary>
    /// An object that has collision rules.
    /// </summary>
    public interface ICollisionRulesOwner
    {
    }
}

namespace BEPUphysics.NarrowPhaseSystems
{
    /// <summary>
    /// Creates pair handlers of one type.
    /// </summary>
    public class NarrowPhasePairFactory<T>
    {
    }
}

namespace BEPUphysics.NarrowPhaseSystems.Pairs
{
    /// <summary>
    /// A pair of touching collidables, as passed to collision event handlers.
    /// </summary>
    public abstract class CollidablePairHandler
    {
    }

    /// <summary>
    /// Base of the pair handlers between two collidables with contact manifolds.
    /// </summary>
    public abstract class StandardPairHandler : CollidablePairHandler
    {
    }

    /// <summary>
    /// Handles a compound and a terrain.
    /// </summary>
    public class CompoundTerrainPairHandler : StandardPairHandler
    {
    }

    /// <summary>
    /// Handles a terrain and a sphere.
    /// </summary>
    public class TerrainSpherePairHandler : StandardPairHandler
    {
    }

    /// <summary>
    /// Handles a box and a sphere.
    /// </summary>
    public class BoxSpherePairHandler : StandardPairHandler
    {
    }

    /// <summary>
    /// Handles two spheres.
    /// </summary>
    public class SpherePairHandler : StandardPairHandler
    {
    }

    /// <summary>
    /// Handles any two convex shapes.
    /// </summary>
    public class GeneralConvexPairHandler : StandardPairHandler
    {
    }
}
