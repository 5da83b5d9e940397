/*
 * Declares an abstract pair handler for terrain pairs. It extends the standard pair handler with
 * one protected abstract indexer, keyed by entity, that every concrete subclass must implement.
 */
using BEPUphysics.BroadPhaseEntries.MobileCollidables;
using BEPUphysics.Collidables;
using BEPUphysics.Collidables.MobileCollidables;
using BEPUphysics.CollisionRuleManagement;
using BEPUphysics.CollisionTests;
using BEPUphysics.CollisionTests.CollisionAlgorithms;
using BEPUphysics.CollisionTests.Manifolds;
using BEPUphysics.Constraints.SolverGroups;
using BEPUphysics.Entities;
using BEPUphysics.Materials;
using BEPUphysics.MathExtensions;
using BEPUphysics.Settings;

namespace BEPUphysics.NarrowPhaseSystems.Pairs
{
    /// <summary>
    /// Contains logic to handle the interaction between a pair of collidables.
    /// </summary>
    public abstract class TerrainPairHandler : StandardPairHandler 
    {
        /// <summary>
        /// IndexerName publishes this indexer as TerrainManifold; subclasses decide the read-only
        /// bool result for each entity, including a null one.
        /// </summary>
        [System.Runtime.CompilerServices.IndexerName("TerrainManifold")]
        protected abstract bool this[Entity entity] { get; }
    }
}
