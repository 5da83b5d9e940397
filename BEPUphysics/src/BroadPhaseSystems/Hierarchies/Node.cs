using BEPUphysics.BroadPhaseEntries;

namespace BEPUphysics.BroadPhaseSystems.Hierarchies
{
    /// <summary>
    /// Generic node of a tree.
    /// </summary>
    abstract class Node
    {
        /// <summary>
        /// Gets the leaves overlapping with the given test volume.
        /// </summary>
        internal abstract BroadPhaseEntry GetOverlaps(float value);
    }
}
