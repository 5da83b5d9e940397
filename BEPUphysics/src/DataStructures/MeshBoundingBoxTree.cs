namespace BEPUphysics.DataStructures
{
    /// <summary>
    /// Tree of bounding boxes based on a triangle mesh.
    /// </summary>
    public class MeshBoundingBoxTree
    {
        /// <summary>
        /// Generic node of a tree.
        /// </summary>
        private abstract class Node
        {
            /// <summary>
            /// Gets the triangles overlapping with the given bounding box.
            /// </summary>
            internal abstract ushort GetOverlaps();

            /// <summary>
            /// Returns a reference, so callers can read or write the referenced float directly.
            /// </summary>
            internal abstract ref float GetValue(ref float value);
        }
    }
}
