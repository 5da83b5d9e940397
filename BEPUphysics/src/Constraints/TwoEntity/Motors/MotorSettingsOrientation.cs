using BEPUphysics.Collidables;

namespace BEPUphysics.Constraints.TwoEntity.Motors
{
    /// <summary>
    /// Settings used by orientation motor constraints.
    /// </summary>
    public partial class MotorSettingsOrientation : MotorSettings
    {
        /// <summary>
        /// Renames the indexer's generated member to StaticMeshes; it is read-only and takes a long
        /// index.
        /// </summary>
        [System.Runtime.CompilerServices.IndexerName("StaticMeshes")]
        public StaticMesh this[long index] { get => default; }
    }
}
