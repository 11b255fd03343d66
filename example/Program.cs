// The host's part, run once: loads the DS1634 plug-in and calls it as the HCS does, printing what it gives.

using System;
using System.Globalization;
using System.Text;
using torneTec.HostCoreServer.HWSystem;
using torneTec.HostCoreServer.HWSystem.Plugin;

namespace torneTec.HostCoreServer.Example
{
    /// <summary>
    /// Starts the example host.
    /// </summary>
    internal static class Program
    {
        private static int Main()
        {
            // LoadPlugin looks in the assembly beside the executable for the first exported type
            // that is marked HWSystemPlugin and implements IHWModulePlugin, and creates an
            // instance of it.
            IHWModulePlugin plugin = PluginHost.LoadPlugin(AppContext.BaseDirectory);
            Console.WriteLine("Plug-in " + plugin.GetType().FullName + " requires " + plugin.RequiredVersion);

            // Variant 1 and not a single unit; ComposeDS1634Module gives each of its two channels
            // an analog input, a digital output and an analog connector pin.
            ModuleBlock module = PluginHost.ComposeDS1634Module(1, false);
            // InitConfigElement must build the configuration tree before ConfigData can be
            // printed, changed or converted below.
            plugin.InitConfigElement(module);
            Console.WriteLine("Configuration parameters:");
            Program.PrintTree(module.ConfigData, string.Empty);
            Program.PrintMemory("Configuration parameter memory:", plugin.GetConfigParameterMemory(module));

            // Backslashes separate nested nodes in these paths. The writes change the same tree
            // that ConvertConfigParametersToModuleMem then packs into blocks.
            Program.SetValue(module.ConfigData, "Configuration\\Watchdog enable", true);
            Program.SetValue(module.ConfigData, "Channel 1\\Configuration\\Pump reference current", 120);
            Program.SetValue(module.ConfigData, "Channel 2\\Configuration\\Probe type", "LSU 4.2");
            RapidProMemoryBlock[] configMemory = plugin.ConvertConfigParametersToModuleMem(module.ConfigData);
            Program.PrintMemory("After the user's changes, packed into module memory:", configMemory);

            // A second module is composed and initialized the same way and then given the packed
            // blocks, so its printed tree shows whether the three changed values came back out of
            // module memory.
            ModuleBlock freshModule = PluginHost.ComposeDS1634Module(1, false);
            plugin.InitConfigElement(freshModule);
            plugin.ConvertModuleMemToConfigParameters(configMemory, freshModule.ConfigData);
            Console.WriteLine("Read back into a fresh module:");
            Program.PrintTree(freshModule.ConfigData, string.Empty);

            Console.WriteLine("Signals, connector pins and channels:");
            // For BoardIo signals only, the line adds the Inverted value, or "no Inverted setting"
            // when that path is absent.
            foreach (IModulePort port in module.AllModulePorts)
            {
                IConsistentValue inverted;
                string inversion = string.Empty;
                if (port.SignalPosition.PortType == PortType.BoardIo)
                {
                    inversion = port.Properties.TryGetValue("Configuration\\GlobalConfiguration\\Inverted", out inverted) ? ", Inverted " + inverted.Value : ", no Inverted setting";
                }
                Console.WriteLine("  signal slot {0} pin {1} {2}: '{3}', '{4}', '{5}'{6}", port.SignalPosition.Slot, port.SignalPosition.SlotPinNumber,
                    port.SignalPosition.PortType, Program.Text(port.Properties, "Name"), Program.Text(port.Properties, "Description"),
                    Program.Text(port.Properties, "HwtType"), inversion);
            }
            foreach (IConnectorPort port in module.ConnectorPorts)
            {
                Program.PrintConnector(port);
            }
            // A channel's connector pins are printed before the line that names the channel.
            foreach (IModuleChannel channel in module.Channels)
            {
                foreach (IConnectorPort port in channel.ConnectorPorts)
                {
                    Program.PrintConnector(port);
                }
                Console.WriteLine("  channel {0}: '{1}', '{2}'", channel.ChannelNo,
                    Program.Text(channel.ConfigData, "Configuration\\GlobalConfiguration\\Name"), Program.Text(channel.ConfigData, "Info\\Description"));
            }

            // The Content of the first two returned blocks is replaced below before
            // InitMountingParameters reads them, so at least two blocks are needed or the indexing
            // throws.
            RapidProMemoryBlock[] mountingMemory = plugin.GetMountingParameterMemory(module.Properties);
            Program.PrintMemory("Mounting parameter memory:", mountingMemory);
            mountingMemory[0].Content = new byte[] { 5, 20 };
            mountingMemory[1].Content = new byte[] { 0xBC, 0x34, 0xF8, 0x2A };
            Program.PrintMemory("As the module answers:", mountingMemory);
            plugin.InitMountingParameters(mountingMemory, module.Properties);
            IConsistentNode mountingData;
            // After InitMountingParameters has read the blocks, the Mounting Parameters node is
            // taken from module.Properties and printed with its own name as the path prefix.
            module.Properties.TryGetNode("Mounting Parameters", out mountingData);
            Console.WriteLine("Mounting parameters:");
            Program.PrintTree(mountingData, "Mounting Parameters");
            // The changed time span is packed again by ConvertMountingParametersToModuleMem, and
            // the resulting blocks are printed.
            Program.SetValue(mountingData, "Time span between restart attempts", 3.2);
            Program.PrintMemory("After the user's change, packed into module memory:", plugin.ConvertMountingParametersToModuleMem(mountingData));
            return 0;
        }

        /// <summary>
        /// Walks the node depth first and builds a path for each element. Leaves that are memory
        /// allocations print their value and location, other leaves print nothing, and the
        /// invariant culture prints a value such as 3.2 with a dot.
        /// </summary>
        private static void PrintTree(IConsistentNode node, string path)
        {
            foreach (IConsistentElement element in node)
            {
                // With path "Channel 1" and element "Configuration" the result is "Channel
                // 1\Configuration"; at the root the path is empty and only the name is used.
                string elementPath = path.Length == 0 ? element.Name : path + "\\" + element.Name;
                IConsistentNode childNode = element as IConsistentNode;
                ICoreMemoryAllocation memory = element as ICoreMemoryAllocation;
                if (childNode != null)
                {
                    Program.PrintTree(childNode, elementPath);
                }
                else if (memory != null)
                {
                    Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "  {0} = {1} at slot {2}, region {3}, start {4}",
                        elementPath, memory.Value, memory.Location.Slot, memory.Location.Region, memory.Location.Start));
                }
            }
        }

        /// <summary>
        /// Each block prints its location and then its content as two-digit hex bytes, so content
        /// {5, 20} prints as " 05 14".
        /// </summary>
        private static void PrintMemory(string title, RapidProMemoryBlock[] memory)
        {
            Console.WriteLine(title);
            foreach (RapidProMemoryBlock block in memory)
            {
                StringBuilder bytes = new StringBuilder();
                foreach (byte cell in block.Content)
                {
                    bytes.AppendFormat(" {0:X2}", cell);
                }
                Console.WriteLine("  slot {0}, region {1}, start {2}:{3}", block.Slot, block.Region, block.Start, bytes);
            }
        }

        private static void PrintConnector(IConnectorPort port)
        {
            Console.WriteLine("  connector slot {0} pin {1}: '{2}', '{3}'", port.Position.Slot, port.Position.SlotPinNumber,
                Program.Text(port.Properties, "Name"), Program.Text(port.Properties, "Description"));
        }

        /// <summary>
        /// Returns the value object found at a backslash path, and the format calls that use it
        /// print its own string form.
        /// </summary>
        private static object Text(IConsistentNode node, string path)
        {
            IConsistentValue value;
            node.TryGetValue(path, out value);
            return value.Value;
        }

        /// <summary>
        /// Looks up the value at the path and writes it through IConsistentValueInternal.SetValue,
        /// which is the route every change in Main takes.
        /// </summary>
        private static void SetValue(IConsistentNode node, string path, object newValue)
        {
            IConsistentValue value;
            node.TryGetValue(path, out value);
            ((IConsistentValueInternal)value).SetValue(newValue);
        }
    }
}
