using System.Resources;

namespace torneTec.HostCoreServer.HWSystem.Plugin
{
    /// <summary>
    /// The default texts of the DS1634 plug-in, from DS1634ResX.resx.
    /// </summary>
    internal static class DS1634ResX
    {
        private static ResourceManager resourceManager = new ResourceManager("torneTec.HostCoreServer.HWSystem.Plugin.DS1634ResX", typeof(DS1634ResX).Assembly);

        /// <summary>
        /// Gets the resource manager of the default texts.
        /// </summary>
        internal static ResourceManager ResourceManager
        {
            get { return DS1634ResX.resourceManager; }
        }
    }
}
