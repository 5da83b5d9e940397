using BEPUphysics.DataStructures;

namespace BEPUphysics.Constraints.TwoEntity.Motors
{
    /// <summary>
    /// Settings used by linear motor constraints.
    /// </summary>
    public partial class MotorSettings1D : MotorSettings
    {
        /// <summary>
        /// Getter-only auto-property, so it can be assigned only during construction.
        /// </summary>
        public TriangleMesh Mesh { get; }
    }
}
