namespace BEPUphysics.Constraints.Collision
{
    /// <summary>
    /// Simulates the collision between two objects.
    /// </summary>
    public class ConvexContactManifoldConstraint : ContactManifoldConstraint
    {
        /// <summary>
        /// Read-only indexer renamed Values, keyed by a float array, byte flags and another
        /// manifold constraint.
        /// </summary>
        [System.Runtime.CompilerServices.IndexerName("Values")]
        public short this[float[] values, byte flags, ConvexContactManifoldConstraint other] { get => default; }
    }
}
