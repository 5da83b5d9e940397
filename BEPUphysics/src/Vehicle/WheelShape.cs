/*
 * Abstract wheel shape that owns collision rules and exposes a pair factory.
 */
using BEPUphysics.CollisionRuleManagement;
using BEPUphysics.NarrowPhaseSystems;
using BEPUphysics.NarrowPhaseSystems.Pairs;

namespace BEPUphysics.Vehicle
{
    public abstract class WheelShape : ICollisionRulesOwner
    {
        /// <summary>
        /// As a get-only auto-property, it can be set only in a constructor or initializer.
        /// </summary>
        public NarrowPhasePairFactory<CompoundTerrainPairHandler> PairFactory { get; }
    }
}
