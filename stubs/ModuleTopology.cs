// Stands in for the HCS framework: the module, channels, signals and connector pins that the host hands to a plug-in.

using System.Collections.Generic;
using System.Globalization;

namespace torneTec.HostCoreServer.HWSystem
{
    /// <summary>
    /// A module with its properties, configuration data, signals, connector pins and channels.
    /// </summary>
    public class ModuleBlock : IModuleBlock
    {
        private IConsistentNode properties = new ConsistentNode("Properties");
        private IConsistentNode configData = new ConsistentNode("ConfigData");
        private ModulePosition modulePosition;
        private List<IModulePort> modulePorts = new List<IModulePort>();
        private List<IConnectorPort> connectorPorts = new List<IConnectorPort>();
        private List<IModuleChannel> channels = new List<IModuleChannel>();

        /// <summary>
        /// Creates a module of a variant with its channels; Properties hold Info\VariantVer, ConfigData a Configuration node and each channel's ConfigData.
        /// </summary>
        public ModuleBlock(uint variant, ModulePosition modulePosition, uint channelCount)
        {
            this.modulePosition = modulePosition;
            ModuleBlock.AddValue(this.properties, "Info", new ConsistentValue("VariantVer", string.Empty, variant));
            this.configData.Add(new ConsistentVersionNode("Configuration"));
            for (uint channelNo = 1; channelNo <= channelCount; channelNo++)
            {
                ModuleChannel channel = new ModuleChannel(channelNo);
                this.channels.Add(channel);
                this.configData.Add(channel.ConfigData);
            }
        }

        /// <summary>
        /// Gets the module's properties.
        /// </summary>
        public IConsistentNode Properties
        {
            get { return this.properties; }
        }

        /// <summary>
        /// Gets the module's configuration data.
        /// </summary>
        public IConsistentNode ConfigData
        {
            get { return this.configData; }
        }

        /// <summary>
        /// Gets where the module sits.
        /// </summary>
        public ModulePosition ModulePosition
        {
            get { return this.modulePosition; }
        }

        /// <summary>
        /// Gets the module's own signals.
        /// </summary>
        public IList<IModulePort> ModulePorts
        {
            get { return this.modulePorts; }
        }

        /// <summary>
        /// Gets the module's own connector pins.
        /// </summary>
        public IList<IConnectorPort> ConnectorPorts
        {
            get { return this.connectorPorts; }
        }

        /// <summary>
        /// Gets the module's channels.
        /// </summary>
        public IList<IModuleChannel> Channels
        {
            get { return this.channels; }
        }

        /// <summary>
        /// Gets the module's own signals and those of every channel.
        /// </summary>
        public IList<IModulePort> AllModulePorts
        {
            get
            {
                List<IModulePort> ports = new List<IModulePort>(this.modulePorts);
                foreach (IModuleChannel channel in this.channels)
                {
                    ports.AddRange(channel.ModulePorts);
                }
                return ports;
            }
        }

        /// <summary>
        /// Adds a value under the child node of this name, which it creates where it is missing.
        /// </summary>
        internal static void AddValue(IConsistentNode node, string childName, IConsistentValue value)
        {
            IConsistentNode child;
            if (!node.TryGetNode(childName, out child))
            {
                child = new ConsistentNode(childName);
                node.Add(child);
            }
            child.Add(value);
        }
    }

    /// <summary>
    /// A channel of a module; its ConfigData holds Configuration\GlobalConfiguration\Name, Info\DefaultName and Info\Description.
    /// </summary>
    public class ModuleChannel : IModuleChannel
    {
        private uint channelNo;
        private IConsistentNode configData;
        private List<IModulePort> modulePorts = new List<IModulePort>();
        private List<IConnectorPort> connectorPorts = new List<IConnectorPort>();

        /// <summary>
        /// Creates the channel of this number.
        /// </summary>
        public ModuleChannel(uint channelNo)
        {
            this.channelNo = channelNo;
            this.configData = new ConsistentNode("Channel " + channelNo.ToString(CultureInfo.InvariantCulture));
            IConsistentNode configuration = new ConsistentVersionNode("Configuration");
            ModuleBlock.AddValue(configuration, "GlobalConfiguration", new ConsistentValue("Name", string.Empty, string.Empty));
            this.configData.Add(configuration);
            ModuleBlock.AddValue(this.configData, "Info", new ConsistentValue("DefaultName", string.Empty, string.Empty));
            ModuleBlock.AddValue(this.configData, "Info", new ConsistentValue("Description", string.Empty, string.Empty));
        }

        /// <summary>
        /// Gets the channel number.
        /// </summary>
        public uint ChannelNo
        {
            get { return this.channelNo; }
        }

        /// <summary>
        /// Gets the channel's configuration data.
        /// </summary>
        public IConsistentNode ConfigData
        {
            get { return this.configData; }
        }

        /// <summary>
        /// Gets the channel's signals.
        /// </summary>
        public IList<IModulePort> ModulePorts
        {
            get { return this.modulePorts; }
        }

        /// <summary>
        /// Gets the channel's connector pins.
        /// </summary>
        public IList<IConnectorPort> ConnectorPorts
        {
            get { return this.connectorPorts; }
        }
    }

    /// <summary>
    /// A signal; its Properties hold Name, Description, HwtType and a Configuration node with a GlobalConfiguration node.
    /// </summary>
    public class ModulePort : IModulePort
    {
        private IConsistentNode properties = new ConsistentNode("Properties");
        private SignalPosition signalPosition;
        private SignalDirection direction;

        /// <summary>
        /// Creates a signal.
        /// </summary>
        public ModulePort(SignalPosition signalPosition, SignalDirection direction)
        {
            this.signalPosition = signalPosition;
            this.direction = direction;
            this.properties.Add(new ConsistentValue("Name", string.Empty, string.Empty));
            this.properties.Add(new ConsistentValue("Description", string.Empty, string.Empty));
            this.properties.Add(new ConsistentValue("HwtType", string.Empty, string.Empty));
            IConsistentNode configuration = new ConsistentVersionNode("Configuration");
            configuration.Add(new ConsistentNode("GlobalConfiguration"));
            this.properties.Add(configuration);
        }

        /// <summary>
        /// Gets the signal's properties.
        /// </summary>
        public IConsistentNode Properties
        {
            get { return this.properties; }
        }

        /// <summary>
        /// Gets where the signal lies.
        /// </summary>
        public SignalPosition SignalPosition
        {
            get { return this.signalPosition; }
        }

        /// <summary>
        /// Gets the direction of the signal.
        /// </summary>
        public SignalDirection Direction
        {
            get { return this.direction; }
        }
    }

    /// <summary>
    /// A connector pin; its Properties hold Name and Description.
    /// </summary>
    public class ConnectorPort : IConnectorPort
    {
        private IConsistentNode properties = new ConsistentNode("Properties");
        private SignalPosition position;

        /// <summary>
        /// Creates a connector pin.
        /// </summary>
        public ConnectorPort(SignalPosition position)
        {
            this.position = position;
            this.properties.Add(new ConsistentValue("Name", string.Empty, string.Empty));
            this.properties.Add(new ConsistentValue("Description", string.Empty, string.Empty));
        }

        /// <summary>
        /// Gets the pin's properties.
        /// </summary>
        public IConsistentNode Properties
        {
            get { return this.properties; }
        }

        /// <summary>
        /// Gets where the pin lies.
        /// </summary>
        public SignalPosition Position
        {
            get { return this.position; }
        }
    }
}
