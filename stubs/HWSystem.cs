// Stands in for the HCS framework: the RapidPro hardware system's memory blocks, topology and plug-in contract.

using System;
using System.Collections.Generic;

namespace torneTec.HostCoreServer.HWSystem
{
    /// <summary>
    /// Where a memory block lies in the module: slot, region and start address.
    /// </summary>
    public struct RapidProMemoryBlockLocation
    {
        private uint slot;
        private uint region;
        private uint start;

        /// <summary>
        /// Creates a location.
        /// </summary>
        public RapidProMemoryBlockLocation(uint slot, uint region, uint start)
        {
            this.slot = slot;
            this.region = region;
            this.start = start;
        }

        /// <summary>
        /// Gets the slot.
        /// </summary>
        public uint Slot
        {
            get { return this.slot; }
        }

        /// <summary>
        /// Gets the memory region.
        /// </summary>
        public uint Region
        {
            get { return this.region; }
        }

        /// <summary>
        /// Gets the start address in the region.
        /// </summary>
        public uint Start
        {
            get { return this.start; }
        }
    }

    /// <summary>
    /// A block of module memory: its location and its bytes.
    /// </summary>
    public struct RapidProMemoryBlock
    {
        private RapidProMemoryBlockLocation location;
        private byte[] content;

        /// <summary>
        /// Creates a memory block.
        /// </summary>
        public RapidProMemoryBlock(RapidProMemoryBlockLocation location, byte[] content)
        {
            this.location = location;
            this.content = content;
        }

        /// <summary>
        /// Gets or sets the location of the block.
        /// </summary>
        public RapidProMemoryBlockLocation Location
        {
            get { return this.location; }
            set { this.location = value; }
        }

        /// <summary>
        /// Gets or sets the bytes of the block.
        /// </summary>
        public byte[] Content
        {
            get { return this.content; }
            set { this.content = value; }
        }

        /// <summary>
        /// Gets the slot of the block's location.
        /// </summary>
        public uint Slot
        {
            get { return this.location.Slot; }
        }

        /// <summary>
        /// Gets the region of the block's location.
        /// </summary>
        public uint Region
        {
            get { return this.location.Region; }
        }

        /// <summary>
        /// Gets the start address of the block's location.
        /// </summary>
        public uint Start
        {
            get { return this.location.Start; }
        }
    }

    /// <summary>
    /// Marks the class of a plug-in assembly that the host loads.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class HWSystemPluginAttribute : Attribute
    {
        /// <summary>
        /// Marks a plug-in class with its name and description.
        /// </summary>
        public HWSystemPluginAttribute(string name, string description)
        {
        }
    }

    /// <summary>
    /// What the host calls on a module plug-in.
    /// </summary>
    public interface IHWModulePlugin
    {
        /// <summary>
        /// Gets the firmware versions that the module needs.
        /// </summary>
        string RequiredVersion { get; }

        /// <summary>
        /// Builds the module's configuration parameters and default texts.
        /// </summary>
        void InitConfigElement(IModuleBlock moduleBlock);

        /// <summary>
        /// Gives the memory of the configuration parameters.
        /// </summary>
        RapidProMemoryBlock[] GetConfigParameterMemory(IGeneralConfigBlock moduleBlock);

        /// <summary>
        /// Packs the configuration parameters into module memory.
        /// </summary>
        RapidProMemoryBlock[] ConvertConfigParametersToModuleMem(IConsistentNode configData);

        /// <summary>
        /// Reads the configuration parameters back from module memory.
        /// </summary>
        void ConvertModuleMemToConfigParameters(RapidProMemoryBlock[] rapidProMem, IConsistentNode configData);

        /// <summary>
        /// Gives the memory of the mounting parameters.
        /// </summary>
        RapidProMemoryBlock[] GetMountingParameterMemory(IConsistentNode HWModuleProperties);

        /// <summary>
        /// Builds the mounting parameters and fills them from module memory.
        /// </summary>
        void InitMountingParameters(RapidProMemoryBlock[] memory, IConsistentNode HWModuleProperties);

        /// <summary>
        /// Packs the mounting parameters into module memory.
        /// </summary>
        RapidProMemoryBlock[] ConvertMountingParametersToModuleMem(IConsistentNode mountingData);
    }

    /// <summary>
    /// The initial data of a module from the inventory.
    /// </summary>
    public class HWModuleInitParameter
    {
    }

    /// <summary>
    /// A module of the hardware system.
    /// </summary>
    public interface IHWModule
    {
    }

    /// <summary>
    /// A channel of a hardware module.
    /// </summary>
    public interface IHWChannel
    {
    }

    /// <summary>
    /// Where a module sits in the hardware system.
    /// </summary>
    public class ModulePosition
    {
        private bool isSingleUnit;

        /// <summary>
        /// Creates a position.
        /// </summary>
        public ModulePosition(bool isSingleUnit)
        {
            this.isSingleUnit = isSingleUnit;
        }

        /// <summary>
        /// Gets whether the module sits in a single-unit housing.
        /// </summary>
        public bool IsSingleUnit
        {
            get { return this.isSingleUnit; }
        }
    }

    /// <summary>
    /// A block that holds configuration data.
    /// </summary>
    public interface IGeneralConfigBlock
    {
        /// <summary>
        /// Gets the configuration data.
        /// </summary>
        IConsistentNode ConfigData { get; }
    }

    /// <summary>
    /// A block below a module, such as a channel.
    /// </summary>
    public interface ISubBlock : IGeneralConfigBlock
    {
    }

    /// <summary>
    /// A module as the configuration sees it.
    /// </summary>
    public interface IModuleBlock : IGeneralConfigBlock
    {
        /// <summary>
        /// Gets the module's properties, among them Info\VariantVer.
        /// </summary>
        IConsistentNode Properties { get; }

        /// <summary>
        /// Gets where the module sits.
        /// </summary>
        ModulePosition ModulePosition { get; }

        /// <summary>
        /// Gets the module's own signals.
        /// </summary>
        IList<IModulePort> ModulePorts { get; }

        /// <summary>
        /// Gets the module's own connector pins.
        /// </summary>
        IList<IConnectorPort> ConnectorPorts { get; }

        /// <summary>
        /// Gets the module's channels.
        /// </summary>
        IList<IModuleChannel> Channels { get; }

        /// <summary>
        /// Gets the module's own signals and those of every channel.
        /// </summary>
        IList<IModulePort> AllModulePorts { get; }
    }

    /// <summary>
    /// A channel of a module as the configuration sees it.
    /// </summary>
    public interface IModuleChannel : ISubBlock
    {
        /// <summary>
        /// Gets the channel number, starting at 1.
        /// </summary>
        uint ChannelNo { get; }

        /// <summary>
        /// Gets the channel's signals.
        /// </summary>
        IList<IModulePort> ModulePorts { get; }

        /// <summary>
        /// Gets the channel's connector pins.
        /// </summary>
        IList<IConnectorPort> ConnectorPorts { get; }
    }

    /// <summary>
    /// A port of a module: a signal or a connector pin.
    /// </summary>
    public interface IPort
    {
        /// <summary>
        /// Gets the port's properties.
        /// </summary>
        IConsistentNode Properties { get; }
    }

    /// <summary>
    /// A signal of a module.
    /// </summary>
    public interface IModulePort : IPort
    {
        /// <summary>
        /// Gets where the signal lies.
        /// </summary>
        SignalPosition SignalPosition { get; }

        /// <summary>
        /// Gets the direction of the signal.
        /// </summary>
        SignalDirection Direction { get; }
    }

    /// <summary>
    /// A connector pin of a module.
    /// </summary>
    public interface IConnectorPort : IPort
    {
        /// <summary>
        /// Gets where the pin lies.
        /// </summary>
        SignalPosition Position { get; }
    }

    /// <summary>
    /// Where a signal or pin lies: slot, pin in the slot and port type.
    /// </summary>
    public class SignalPosition
    {
        private uint slot;
        private uint slotPinNumber;
        private PortType portType;

        /// <summary>
        /// Creates a position.
        /// </summary>
        public SignalPosition(uint slot, uint slotPinNumber, PortType portType)
        {
            this.slot = slot;
            this.slotPinNumber = slotPinNumber;
            this.portType = portType;
        }

        /// <summary>
        /// Gets the slot.
        /// </summary>
        public uint Slot
        {
            get { return this.slot; }
        }

        /// <summary>
        /// Gets the pin number in the slot.
        /// </summary>
        public uint SlotPinNumber
        {
            get { return this.slotPinNumber; }
        }

        /// <summary>
        /// Gets the port type.
        /// </summary>
        public PortType PortType
        {
            get { return this.portType; }
        }
    }

    /// <summary>
    /// The kind of a port.
    /// </summary>
    public enum PortType
    {
        /// <summary>
        /// A digital signal.
        /// </summary>
        Digital,

        /// <summary>
        /// An analog signal.
        /// </summary>
        Analog,

        /// <summary>
        /// A signal of the board itself.
        /// </summary>
        BoardIo
    }

    /// <summary>
    /// The direction of a signal.
    /// </summary>
    public enum SignalDirection
    {
        /// <summary>
        /// Into the module.
        /// </summary>
        Input,

        /// <summary>
        /// Out of the module.
        /// </summary>
        Output
    }
}
