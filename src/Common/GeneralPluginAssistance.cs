using System;
using System.Security;

namespace torneTec.HostCoreServer.HWSystem.Plugin
{
    /// <summary>
    /// Defines special tags for plugin label recognization.
    /// </summary>
    public enum PluginStringLabel
    {
        /// <summary>
        /// Denotes Hardware Type label but with all free characters allowed
        /// </summary>
        Hwt = 0,

        /// <summary>
        /// Denotes channel or system name.
        /// </summary>
        Name,

        /// <summary>
        /// Denotes description.
        /// </summary>
        Desc
    }

    /// <summary>
    /// Configuration is 0 and the default. InOutCircuit takes 1 from declaration order, so
    /// reordering the members changes their numeric values.
    /// </summary>
    public enum FileType
    {
        Configuration = 0,
        InOutCircuit
    }
}
