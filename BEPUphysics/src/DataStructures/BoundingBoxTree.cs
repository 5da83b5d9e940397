using System;
using BEPUphysics.NarrowPhaseSystems;
using BEPUphysics.NarrowPhaseSystems.Pairs;
using BEPUphysics.BroadPhaseSystems;

namespace BEPUphysics.DataStructures
{
    /// <summary>
    /// Tree of bounding boxes.
    /// </summary>
    /// <typeparam name="T">Type of object owning the volume.</typeparam>
    public class BoundingBoxTree<T> where T : IBoundingBoxOwner
    {
        /// <summary>
        /// Root entry, typed as a general convex pair factory rather than a node.
        /// </summary>
        NarrowPhasePairFactory<GeneralConvexPairHandler> root;

        /// <summary>
        /// Sealed, so no other node kinds derive from it.
        /// </summary>
        internal sealed class InternalNode
        {
            /// <summary>
            /// First child slot, typed like the root.
            /// </summary>
            internal NarrowPhasePairFactory<GeneralConvexPairHandler> first;
            /// <summary>
            /// Second child slot, same type as the first.
            /// </summary>
            internal NarrowPhasePairFactory<GeneralConvexPairHandler> second;
        }
    }
}
