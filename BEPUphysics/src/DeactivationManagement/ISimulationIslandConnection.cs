/*
 * Declares the contract for connections between simulation islands, which is a single method that
 * returns a box-sphere pair factory.
 */
using BEPUphysics.Entities;
using BEPUphysics.NarrowPhaseSystems;
using BEPUphysics.NarrowPhaseSystems.Pairs;

namespace BEPUphysics.DeactivationManagement
{
    /// <summary>
    /// Interface shared by the connections linking simulation islands.
    /// </summary>
    public interface ISimulationIslandConnection
    {
        /// <summary>
        /// SpecialName sets the specialname metadata flag on this method; implementers receive two
        /// id and index pairs, a sphere factory and a general convex factory.
        /// </summary>
        [System.Runtime.CompilerServices.SpecialName]
        NarrowPhasePairFactory<BoxSpherePairHandler> GetPairFactory(uint firstId, short firstIndex, NarrowPhasePairFactory<SpherePairHandler> sphereFactory, uint secondId, short secondIndex, NarrowPhasePairFactory<GeneralConvexPairHandler> convexFactory);
    }
}
