// Stand-in for the physics library's global settings, force-field base and the placeholder types its remaining files name.
using Microsoft.Xna.Framework;
using BEPUphysics.Entities;
using BEPUphysics.PositionUpdating;

namespace BEPUphysics.Settings
{
    /// <summary>
    /// Global collision detection settings.
    /// </summary>
    public static class CollisionDetectionSettings
    {
        /// <summary>
        /// Kept for callers; Jitter2's allowed penetration is a constant.
        /// </summary>
        public static float AllowedPenetration { get; set; }

        /// <summary>
        /// Kept for callers; Jitter2 shapes have no collision margin.
        /// </summary>
        public static float DefaultMargin { get; set; }
    }

    /// <summary>
    /// Global motion settings.
    /// </summary>
    public static class MotionSettings
    {
        /// <summary>
        /// Continuous turns on Jitter2's continuous collision detection for dynamic entities added
        /// afterwards.
        /// </summary>
        public static PositionUpdateMode DefaultPositionUpdateMode { get; set; }
    }
}

namespace BEPUphysics.PositionUpdating
{
    /// <summary>
    /// How an entity's position is advanced.
    /// </summary>
    public enum PositionUpdateMode
    {
        /// <summary>Moves in steps; fast objects may pass through thin ones.</summary>
        Discrete,
        /// <summary>Sweeps the motion so fast objects do not pass through others.</summary>
        Continuous
    }
}

namespace BEPUphysics.UpdateableSystems
{
    /// <summary>
    /// Runs updateables at the end of a frame.
    /// </summary>
    public class EndOfFrameUpdateableManager
    {
    }
}

namespace BEPUphysics.UpdateableSystems.ForceFields
{
    /// <summary>
    /// The region of a force field: an axis-aligned box.
    /// </summary>
    public class BoundingBoxForceFieldShape
    {
        public BoundingBoxForceFieldShape(BoundingBox boundingBox)
        {
            BoundingBox = boundingBox;
        }

        public BoundingBox BoundingBox { get; }
    }

    /// <summary>
    /// Accelerates the dynamic entities that overlap its shape, every step while IsUpdating.
    /// </summary>
    public abstract class ForceField : Updateable
    {
        protected ForceField(BoundingBoxForceFieldShape shape)
        {
            Shape = shape;
        }

        public BoundingBoxForceFieldShape Shape { get; }
        public bool IsUpdating { get; set; } = true;

        protected internal override void Update(float dt)
        {
            if (IsUpdating)
            {
                foreach (Entity entity in space.FindEntities(Shape.BoundingBox))
                {
                    if (entity.IsDynamic)
                    {
                        entity.LinearVelocity += GetAcceleration(entity) * dt;
                    }
                }
            }
        }

        /// <summary>
        /// The acceleration the field gives an entity inside it.
        /// </summary>
        protected abstract Vector3 GetAcceleration(Entity entity);
    }
}

namespace BEPUphysics.DataStructures
{
    /// <summary>
    /// A mesh of triangles.
    /// </summary>
    public class TriangleMesh
    {
    }
}

namespace BEPUphysics.BroadPhaseSystems
{
    /// <summary>
    /// An object with a bounding box, stored in bounding box trees.
    /// </summary>
    public interface IBoundingBoxOwner
    {
    }
}

// Namespaces the library's remaining files import but that hold no types here.
namespace BEPUphysics.BroadPhaseEntries.MobileCollidables { }
namespace BEPUphysics.CollisionTests.CollisionAlgorithms { }
namespace BEPUphysics.CollisionTests.Manifolds { }
namespace BEPUphysics.Materials { }
