// Message Handler routines for Plugins

#region Using Directives
using torneTec.HostCoreServer.HWSystem.Plugin;
#endregion

namespace torneTec.HostCoreServer.HWSystem.Plugin
{
    /// <summary>
    /// MessageHandling specific constants were stored in a structure
    /// </summary>
    internal static class MessageHandlerConstants
    {   
        /// <summary>
        /// main module number (arbitringly selected,no views on it right now)
        /// 213 = HCS Module in source code, fits quite good to the HCS Core Server (not quite a perfect
        ///         assignment
        /// </summary>
        internal static int mainModuleNo = 213;

        /// <summary>
        /// sub module nummer for operations executed within the FPGA Loader Plugin Class (arbitringly selected)
        /// </summary>
        internal static int subModuleNo = 1;       

        /// <summary>
        /// unique string element for the module ident string
        /// </summary>
        internal static string moduleString = "TopologyPlugins";
        
    }
}
