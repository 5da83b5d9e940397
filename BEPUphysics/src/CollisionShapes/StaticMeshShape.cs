/*
 * Declares a static triangle mesh collision shape with one read-only indexer and no other members.
 */
using BEPUphysics.NarrowPhaseSystems;
using BEPUphysics.NarrowPhaseSystems.Pairs;

namespace BEPUphysics.CollisionShapes
{
    /// <summary>
    /// Models a static triangle mesh.
    /// </summary>
    public class StaticMeshShape : CollisionShape
    {
        /// <summary>
        /// IndexerName publishes this indexer as PairFactories; the getter returns default for
        /// every index.
        /// </summary>
        [System.Runtime.CompilerServices.IndexerName("PairFactories")]
        public NarrowPhasePairFactory<TerrainSpherePairHandler> this[long index] { get => default; }
    }
}
