using BEPUphysics.UpdateableSystems;

namespace BEPUphysics.ResourceManagement
{
    /// <summary>
    /// Contains several internally used resources.
    /// </summary>
    public static class Resources
    {
        /// <summary>
        /// Static, so one manager is shared by every user of this class.
        /// </summary>
        static EndOfFrameUpdateableManager endOfFrameManager;
    }
}
