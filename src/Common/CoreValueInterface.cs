using System;
using System.Diagnostics.CodeAnalysis;

namespace torneTec.HostCoreServer.HWSystem.Plugin
{
    /// <summary>
    /// Defines type enmueration, that helps to determine what the value type of a CoreVal is.
    /// </summary>
    public enum ConsistentCoreValueType
    {
        /// <summary>
        /// None is 0, so an unassigned ConsistentCoreValueType reads as None. The later members
        /// take implicit consecutive values, so inserting a member anywhere but the end renumbers
        /// every member after it.
        /// </summary>
        None = 0,

        // Integral to non-integral
        CoreValueInt32ToByte,
        /// <summary>
        /// Each group lists its conversions in the same order: single value to byte, single value
        /// to byte array, then array to byte array.
        /// </summary>
        CoreValueInt32ToByteArray,
        CoreValueInt32ArrayToByteArray,

        // Floating point to non-floating point
        CoreValueDoubleToByte,
        CoreValueDoubleToByteArray,
        CoreValueDoubleArrayToByteArray,

        // String to non-string
        CoreValueStringToByte,
        CoreValueStringToByteArray,
        CoreValueStringArrayToByteArray,

        //UInt64 to byte(s)
        CoreValueUInt64ToByte,
        CoreValueUInt64ToByteArray,
        CoreValueUInt64ArrayToByteArray,

        //Bool to byte
        CoreValueBoolToByte,
        /// <summary>
        /// The Bool group has only the single value and the array to array forms.
        /// </summary>
        CoreValueBoolArrayToByteArray,

    }

    /// <summary>
    /// This is the basic CoreValue interface that prohibits generic value forcing
    /// </summary>
    public interface ICoreValue
    {
        /// <summary>
        /// Forces a change of the value without being restricted by actual range.
        /// </summary>
        /// <typeparam name="ValueType">The type of the new valule must match with the value to be changed.</typeparam>
        /// <param name="newValue">The new value.</param>
        [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "long", Justification = "Type does not apply!")]
        void ForceValue<ValueType>(ValueType newValue);

        /// <summary>
        /// Forces a change of the read-only flag.
        /// </summary>
        /// <param name="flag">The new flag.</param>
        void ForceReadOnlyFlag(bool flag);

        /// <summary>
        /// Sets the name through the same interface as ForceValue and ForceReadOnlyFlag.
        /// </summary>
        void ForceName(String name);
    }

    /// <summary>
    /// Describes a generical modification method to convert input data into another representation.
    /// </summary>
    /// <typeparam name="InputType">The source data type.</typeparam>
    /// <typeparam name="OutputType">The destination data type.</typeparam>
    /// <param name="input">The source data.</param>
    /// <param name="output">The destination data.</param>
    [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", Justification = " The OutputType is not defined yet. I.e. it can be a simple value type or a reference type which has to be manipulated internal.")]
    public delegate void ModifyMethod<InputType, OutputType>(InputType input, ref OutputType output, IConsistentValue actualValue);

    /// <summary>
    /// Describes inteface of mapping value. Specific channel to general mapping values.
    /// </summary>
    public interface IConsistentMapEntry : IConsistentValue
    {
        /// <summary>
        /// Holds the mapping according to channel number.
        /// </summary>
        String Channel { get; }

        /// <summary>
        /// Determines the mapping system type.
        /// </summary>
        String Style { get; }

        /// <summary>
        /// Determines if this mapping value should be automatically regenerated after configuration change.
        /// </summary>
        Boolean AutoGenerate { get; }
    }

    /// <summary>
    /// Specifies parameter owner for channel pin mapping. masteringConfigBlock = 0, channelBlock  = 1.
    /// </summary>
    public enum ParameterOwner
    {
        /// <summary>
        /// Module is 0 and Channels takes 1 from declaration order, which matches the numbering in
        /// the summary. Reordering the members would break that mapping.
        /// </summary>
        Module = 0,
        Channels
    }

    /// <summary>
    /// Defines the sensing behaviour of conventional pins depending on their current port type. signalsIn = 0, signalsOut = 1, level = 2.
    /// </summary>
    public enum PluginSignalSense
    {
        /// <summary>
        /// DigIn, DigOut and Analog take 0, 1 and 2 in declaration order, the values the summary
        /// lists. Their order must stay as it is.
        /// </summary>
        DigIn = 0,
        DigOut,
        Analog
    }

    /// <summary>
    /// This interface represents restricted read access configuration parameter dependent on other parameters.
    /// </summary>
    public interface IConsistentSignalInversionAccess : IConsistentValue
    {
        /// <summary>
        /// This is the number of the slot, to which in the access given sensing parameter is related.
        /// </summary>
        UInt32 Slot { get; }
        /// <summary>
        /// This determines the number of the physical pin.
        /// </summary>
        UInt32 SlotPinNumber { get; }
    }

    /// <summary>
    /// This determines the accessibility of a parameter in configuration level.
    /// </summary>
    public enum ParameterAccessibility
    {
        /// <summary>
        /// Readable is 0 and so the default. In DS1634Plugin, GetConfigParameterMemory and
        /// GetMountingParameterMemory pass Readable, while the conversions to module memory pass
        /// ReadWritable.
        /// </summary>
        Readable = 0,
        ReadWritable
    }

    /// <summary>
    /// This is the memory, location type, the word alignment and cell batch interface neccessary for the module representing the core value.
    /// </summary>
    public interface ICoreMemoryAllocation : IConsistentElement, IConsistentValue
    {
        /// <summary>
        /// The locattion, in which the core value has to be written in the hardware.
        /// </summary>
        RapidProMemoryBlockLocation Location { get; set; }

        /// <summary>
        /// This is the value of the offset of the memory location, in which the cell value has to be written (starting with 0)
        /// </summary>
        UInt32 CellBatch { get; set; }

        /// <summary>
        /// This methods allows duplicating the current core value.
        /// </summary>
        /// <returns>The duplicated core value.</returns>
        ICoreMemoryAllocation Duplicate();

        /// <summary>
        /// This methods allows duplication of the current core value with a new placement
        /// </summary>
        /// <param name="relativePlacement">The relative placement (positive or negative). The value zero has the same placement as the Duplicate method.</param>
        /// <returns>The duplicated core value.</returns>
        /// <remarks>The placement is given in the number of cell offsets, in which the duplcated value should be placed.</remarks>
        ICoreMemoryAllocation Duplicate(int relativePlacement);

        /// <summary>
        /// This method duplicates the properties of a value, but does not duplicate the name and description informations.
        /// </summary>
        /// <returns></returns>
        ICoreMemoryAllocation ShallowCopy();

    }

    /// <summary>
    /// Represents configuration data core value and provides information needed for computating the actual hardware block memory consumption.
    /// </summary>
    public interface IConsistentCoreValue<UserType, HardwareType> : IConsistentValue, ICoreMemoryAllocation, ICoreParameterInformation
    {
        /// <summary>
        /// Performs actions to convert value type representation used in configuration layer into type used in hardware representation.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "T/UT/HT is an plugin internal specifier!")]
        [SuppressMessage("Microsoft.Performance", "CA1819:PropertiesShouldNotReturnArrays", Justification = "Implicit conversion action expected.")]
        ModifyMethod<UserType, HardwareType> PackModifier { get; }

        /// <summary>
        /// Performs actions to convert value type representation used in hardware layer into type used in configuration representation.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "T/UT/HT is an plugin internal specifier!")]
        [SuppressMessage("Microsoft.Performance", "CA1819:PropertiesShouldNotReturnArrays", Justification = "Implicit conversion action expected.")]
        ModifyMethod<HardwareType, UserType> TidyModifier { get; }
    }

    /// <summary>
    /// Used internally to ensure type independency.
    /// </summary>
    public interface ICoreParameterInformation
    {
        /// <summary>
        /// IConsistentCoreValue&lt;UserType, HardwareType&gt; inherits this. Code holding a value
        /// without its generic arguments can therefore still tell which conversion pair it uses.
        /// </summary>
        ConsistentCoreValueType ValueType { get; }
    }

    /// <summary>
    /// Determines a method which has to called when range of a parameter is updated according to actual dependencies.
    /// </summary>
    /// <param name="parameter">The IConsistentValue, which has to be updated.</param>
    /// <param name="workingParameter">The appropriate IWorkingValue in the working layer to the range actualization.</param>
    /// <param name="newRange">The new range.</param>
    /// <param name="dependencies">The data objects representing dependencies.</param>
    public delegate void RangeUpdateMethod(IConsistentValue parameter, IWorkingValue workingParameter, IRange newRange, Object[] dependencies);
}
