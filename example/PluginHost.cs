// The host's part: loads the DS1634 plug-in as the HCS does and composes the module that the HCS hands to it.

using System;
using System.IO;
using System.Reflection;
using torneTec.HostCoreServer.HWSystem;

namespace torneTec.HostCoreServer.Example
{
    /// <summary>
    /// Loads the plug-in and composes a DS1634 module.
    /// </summary>
    public static class PluginHost
    {
        /// <summary>
        /// The file of the plug-in assembly.
        /// </summary>
        public const string PluginFileName = "torneTec.Hcs.HWSystem.Plugin.DS1634.dll";

        /// <summary>
        /// Loads the plug-in assembly from the folder and creates its exported class that carries HWSystemPlugin and implements IHWModulePlugin.
        /// </summary>
        public static IHWModulePlugin LoadPlugin(string folder)
        {
            Assembly assembly = Assembly.LoadFrom(Path.Combine(folder, PluginHost.PluginFileName));
            foreach (Type type in assembly.GetExportedTypes())
            {
                if (type.IsDefined(typeof(HWSystemPluginAttribute), false) && typeof(IHWModulePlugin).IsAssignableFrom(type))
                {
                    return (IHWModulePlugin)Activator.CreateInstance(type);
                }
            }
            return null;
        }

        /// <summary>
        /// Composes a DS1634 module with two channels: two board signals, a digital input and a connector pin of the module,
        /// and in each channel N an analog input (slot 0, pin N), a digital output (slot 0, pin N + 2) and a connector pin (slot 0, pin N).
        /// </summary>
        public static ModuleBlock ComposeDS1634Module(uint variant, bool isSingleUnit)
        {
            ModuleBlock module = new ModuleBlock(variant, new ModulePosition(isSingleUnit), 2);
            module.ModulePorts.Add(new ModulePort(new SignalPosition(1, 1, PortType.BoardIo), SignalDirection.Input));
            module.ModulePorts.Add(new ModulePort(new SignalPosition(1, 2, PortType.BoardIo), SignalDirection.Input));
            module.ModulePorts.Add(new ModulePort(new SignalPosition(1, 3, PortType.Digital), SignalDirection.Input));
            module.ConnectorPorts.Add(new ConnectorPort(new SignalPosition(1, 1, PortType.Digital)));
            foreach (IModuleChannel channel in module.Channels)
            {
                channel.ModulePorts.Add(new ModulePort(new SignalPosition(0, channel.ChannelNo, PortType.Analog), SignalDirection.Input));
                channel.ModulePorts.Add(new ModulePort(new SignalPosition(0, channel.ChannelNo + 2, PortType.Digital), SignalDirection.Output));
                channel.ConnectorPorts.Add(new ConnectorPort(new SignalPosition(0, channel.ChannelNo, PortType.Analog)));
            }
            return module;
        }
    }
}
