using System;
using System.Diagnostics.CodeAnalysis;



using torneTec.HostCoreServer.HWSystem;
using torneTec.HostCoreServer.HWSystem.Plugin.Messages;
using torneTec.Common.MessageHandler;



namespace torneTec.HostCoreServer.HWSystem.Plugin
{
    [HWSystemPlugin("Module block plugin", "Description")]
    public class DS1634Plugin : IHWModulePlugin
    {
        private PluginDataManager dataManager;

        /// <summary>
        /// This key is passed to PluginDataManager in the constructor and to RequiredVersionTable
        /// in RequiredVersion, so changing it changes both lookups.
        /// </summary>
        private static String identifier = "DS1634";

        /// <summary>
        /// This static table is shared by all plugin instances. InitConfigElement hands the whole
        /// table to UpdateConfigMigrateVersion, and InitMountingParameters hands its
        /// MountingParameters entry to EnsureVersionSetupStructure.
        /// </summary>
        private static PluginMigrateTable pluginMigrateTable = new PluginMigrateTable(
            new NodeMigrateInfo(1, "DefaultModuleMigrate"),
            new NodeMigrateInfo(1, "DefaultChannelMigrate"),
            new NodeMigrateInfo(1, "DefaultPortMigrate"),
            new NodeMigrateInfo(1, "DefaultPortMigrate"),
            new NodeMigrateInfo(1, "DefaultMountingMigrate"));

        public DS1634Plugin()
        {
            // Each plugin instance gets its own data manager, bound to the identifier and this
            // plugin's resource strings.
            this.dataManager = new PluginDataManager(DS1634Plugin.identifier, DS1634ResX.ResourceManager);
        }
        #region IVersionCompare Members

        public string RequiredVersion
        {
            get
            {
                return RequiredVersionTable.GetVersionInfo(identifier);
            }
        }

        #endregion

        #region IHWModulePlugin Members

        /// <summary>
        /// This method is called before configuration mode is entered.
        /// </summary>
        /// <param name="module">The entry module, where it's possible to gain some additional information.</param>
        /// <param name="inventoryData">The initial data given from inventory.</param>
        /// <returns>The adopted initial data.</returns>
        public HWModuleInitParameter InitHWModule(IHWModule module, HWModuleInitParameter inventoryData)
        {
            return null;
        }

        /// <summary>
        /// This method has to replace the ConfigBlock default table values with name dependently values.
        /// </summary>
        /// <param name="configurationData">The base tree of the ConfigBlock.</param>
        public void SetDefaultValues(IConsistentNode configurationData, ModulePosition position)
        {
        }

        #region IMeasurementDataPluginBase Members

        /// <summary>
        /// This method should be used for mapping measurement data in DS1634 format to one of DCP measurement format recognized by system.
        /// </summary>
        /// <param name="rapidProMem">The data from memory.</param>
        /// <param name="node">The actualized node in measurement session, represents the actual measurement channel.</param>
        public void ConvertMeasurementDataToWorkingData(RapidProMemoryBlock[] rapidProMem, IWorkingNode node, String measurementType)
        {
        }

        /// <summary>
        /// This method should return structural information of measurement action block representing in data array of RapidProMemoryBlock.
        /// </summary>
        /// <param name="channel">The module channel to which the memory is requested.</param>
        /// <param name="position">Additional hardware topology information.</param>
        /// <returns></returns>
        public RapidProMemoryBlock[] GetMeasurementActionMemory(IHWChannel channel, String measurementType, ModulePosition position)
        {
            return null;
        }

        /// <summary>
        /// This method should return structural information of measurement data block representing in data array of RapidProMemoryBlock.
        /// </summary>
        /// <param name="channel">The module channel to which the memory is requested.</param>
        /// <param name="position">Additional hardware topology information.</param>
        /// <returns></returns>
        public RapidProMemoryBlock[] GetMeasurementDataMemory(IHWChannel channel, String measurementType, ModulePosition position)
        {
            return null;
        }

        /// <summary>
        /// This method gives the possibility for updating the current memory representation of the measurement action 
        /// part of the measurement format to support dynamically calculated or generated values in this data block.
        /// </summary>
        /// <param name="channel">The currently initialized channel.</param>
        /// <param name="memoryBlock">The data block to update.</param>
        /// <param name="enable">Shows if the current measurement action is enabled/disabled.</param>
        /// <param name="position">Additional hardware topology information.</param>
        /// <returns>The updated data block in RapidProMemoryBlock format.</returns>
        public RapidProMemoryBlock[] UpdateMeasurementActionMemory(IHWChannel channel, RapidProMemoryBlock[] memoryBlock, String measurementType, bool enable, ModulePosition position)
        {
            return null;
        }
        #endregion

        #region IConfigPluginBase Members

        /// <summary>
        /// This method has to parse the IGeneralConfigBlock for configuration memory
        /// information, which has to be converted to the RapidProMemoryBlock representation of the structural memory information.
        /// </summary>
        /// <param name="moduleBlock">The IGeneralConfigBlock to parse.</param>
        /// <returns>The structural memory information represented by RapidProMemoryBlocks.</returns>
        public RapidProMemoryBlock[] GetConfigParameterMemory(IGeneralConfigBlock moduleBlock)
        {
            // A null block yields null instead of throwing. Values are gathered here with false
            // and Readable, whereas both Convert...ToModuleMem methods pass true and ReadWritable.
            if (moduleBlock != null)
                return PluginAssistance.CumulateMemory(moduleBlock.ConfigData, false, ParameterAccessibility.Readable);
            else
                return null;
        }

        /// <summary>
        /// This method has to initialize the IModuleBlock dependently on configuration system representation specifics and the given module's
        /// identification information.
        /// </summary>
        /// <param name="moduleBlock">The ConfigBlock's root, which should be initialized.</param>
        public void InitConfigElement(IModuleBlock moduleBlock)
        {
            // A null block is ignored without error.
            if (moduleBlock == null)
                return;

            // A variant number of 0 skips every step below and leaves the block untouched. The
            // migration version is updated last, after text values, inversion access and
            // parameters are in place.
            UInt32 versionNo = PluginAssistance.ExtractVariantNo(moduleBlock.Properties);
            //The configuration table structure depends on the module variant.
            if (versionNo != 0)
            {
                // Update module description string
                dataManager.UpdatePluginTextValues(moduleBlock, moduleBlock.ModulePosition.IsSingleUnit);

                // Keep the channel inversion setting up to date
                dataManager.UpdateInversionAccess(moduleBlock, versionNo);

                // Generate all needed channels according to the port types of the module.
                dataManager.AttachParameters(moduleBlock.ConfigData, "Configuration", "Configuration", versionNo);

                // Schedule any needed migration
                PluginDataManager.UpdateConfigMigrateVersion(moduleBlock, pluginMigrateTable);
            }
        }

        /// <summary>
        /// This method has to replace the current RapidProMemoryBlocks configuration data with the actual values given
        /// in the IConsistentNode representation of the configuration data.
        /// </summary>
        /// <param name="configData">The given configuration data tree with new values.</param>
        /// <returns>Configuration data in RapidProMemoryBlock representation.</returns>
        public RapidProMemoryBlock[] ConvertConfigParametersToModuleMem(IConsistentNode configData)
        {
            // Gathers with true and ReadWritable, unlike GetConfigParameterMemory, which passes
            // false and Readable on the block's configuration tree.
            return PluginAssistance.CumulateMemory(configData, true, ParameterAccessibility.ReadWritable);
        }

        /// <summary>
        /// This method has to replace the current IConsistentNode representation configuration data with the given structural memory
        /// information in RapidProMemoryBlock format
        /// </summary>
        /// <param name="rapidProMem">The data in RapidProMemoryBlock format.</param>
        /// <param name="configData">The IConsistentNode configuration tree to replace.</param>
        public void ConvertModuleMemToConfigParameters(RapidProMemoryBlock[] rapidProMem, IConsistentNode configData)
        {
            // Only configData is checked here; rapidProMem goes to UpdateSetupParameters as given.
            if (configData == null)
                return;

            PluginAssistance.UpdateSetupParameters(rapidProMem, configData);
        }

        #endregion

        #region IConsistentValue Member

        /// <summary>
        /// Describes parameter memory locations and structural characteristics of the mounting parameters.
        /// </summary>
        /// <param name="HWModuleProperties">The module it properties that records the module variant number.</param>
        /// <returns>The mounting parameter memory in RapidProMemoryBlock format.</returns>
        public RapidProMemoryBlock[] GetMountingParameterMemory(IConsistentNode HWModuleProperties)
        {
            UInt32 versionNo = PluginAssistance.ExtractVariantNo(HWModuleProperties);

            // Variant 0 produces no mounting memory map, so callers receive null.
            if (versionNo != 0)
                return this.dataManager.GenerateMemoryMap("Mounting", ParameterAccessibility.Readable, versionNo);

            return null;
        }

        public RapidProMemoryBlock[] ConvertMountingParametersToModuleMem(IConsistentNode mountingData)
        {
            // Uses the same gathering as ConvertConfigParametersToModuleMem, applied to the
            // mounting tree.
            return PluginAssistance.CumulateMemory(mountingData, true, ParameterAccessibility.ReadWritable);
        }

        public void InitMountingParameters(RapidProMemoryBlock[] memory, IConsistentNode HWModuleProperties)
        {
            // Null properties are ignored without error.
            if (HWModuleProperties == null)
                return;

            UInt32 versionNo = PluginAssistance.ExtractVariantNo(HWModuleProperties);

            // Variant 0 leaves the mounting properties unchanged.
            if (versionNo != 0)
            {
                // The node returned here is the one the next two calls work on. The order is: make
                // sure the versioned node exists, attach this variant's parameters to it, then
                // apply the values from memory.
                IConsistentNode setupData = dataManager.EnsureVersionSetupStructure(HWModuleProperties, "Mounting Parameters", "Mounting", versionNo, pluginMigrateTable.MountingParameters);

                this.dataManager.AttachParameters(setupData, "Mounting", versionNo);
                
                // Now update the SetupParameters with the given memory representation.
                PluginAssistance.UpdateSetupParameters(memory, setupData);
            }
        }

        /// <summary>
        /// This method converts input time in ms to (n/10)ms.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", Justification = " The OutputType is not defined yet. I.e. it can be a simple value type or a reference type which has to be manipulated internal.")]
        public static void PackTimeSpanBetweenRestartAttempts(double input, ref byte output, IConsistentValue actualValue)
        {
            // Stores tenths of the input, truncated by the cast: 2.5 gives 25 and 0.37 gives 3.
            // Any input of 25.5 or more saturates to 0xFF, which the tidy step reads back as 25.5.
            output = input < 25.5 ? (byte)(input * 10) : (byte) 0xff;
        }

        /// <summary>
        /// This method converts input time in (n/10)ms to ms.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", Justification = " The OutputType is not defined yet. I.e. it can be a simple value type or a reference type which has to be manipulated internal.")]
        public static void TidyTimeSpanBetweenRestartAttempts(byte input, ref double output, IConsistentValue actualValue)
        {
            // Scales back by 0.1. Rounding to one decimal removes binary fraction noise, so 3
            // reads as 0.3 rather than 0.30000000000000004. Results lie between 0 and 25.5.
            output = Math.Round(input * 0.1, 1);
        }

        /// <summary>
        /// This method converts input of integer to byte. If input greater 255, it returns 255.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", Justification = " The OutputType is not defined yet. I.e. it can be a simple value type or a reference type which has to be manipulated internal.")]
        public static void PackNumberOfRestartAttempts(int input, ref byte output, IConsistentValue actualValue)
        {
            // Inputs of 255 or more saturate to 0xFF, so 300 is stored and read back as 255.
            output = input < 255 ? (byte) input : (byte) 0xff;
        }

        /// <summary>
        /// This method converts input of byte to integer.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", Justification = " The OutputType is not defined yet. I.e. it can be a simple value type or a reference type which has to be manipulated internal.")]
        public static void TidyNumberOfRestartAttempts(byte input, ref int output, IConsistentValue actualValue)
        {
            // Widens the byte, so the result is always 0 to 255.
            output = input;
        }

#region Calibration
        /// <summary>
        /// This method converts input of integer in Ampere to byte in n*0.1 Ampere.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", Justification = " The OutputType is not defined yet. I.e. it can be a simple value type or a reference type which has to be manipulated internal.")]
        public static void PackPumpReferenceCurrent(int input, ref byte output, IConsistentValue actualValue)
        {
            // Integer division truncates, so 125 is stored as 12 and reads back as 120, while 150
            // gives 15. Anything above 150 is stored as 0 rather than saturating, and the tidy
            // step also reads that back as 0.
            output = input <= 150 ? (byte)(input / 10) : (byte)0;
        }

        /// <summary>
        /// This method converts input of byte in n*0.1 Ampere to integer in Ampere.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", Justification = " The OutputType is not defined yet. I.e. it can be a simple value type or a reference type which has to be manipulated internal.")]
        public static void TidyPumpReferenceCurrent(byte input, ref int output, IConsistentValue actualValue)
        {
            // Mirror of the pack step, so 12 gives 120. Bytes above 15, which the pack step never
            // produces for inputs from 0 to 150, read back as 0.
            output = input <= 15 ? input * 10 : 0;
        }
#endregion
        /// <summary>
        /// This method masks the CJ125 version bits of the input into the output byte.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", Justification = " The OutputType is not defined yet. I.e. it can be a simple value type or a reference type which has to be manipulated internal.")]
        public static void PackCJ125Version(int input, ref byte output, IConsistentValue actualValue)
        {
            // Only the low three bits of output are replaced; bits 3 to 7 of the byte already held
            // in output are kept. So output must carry the current byte when this is called.
            // Example: output 0xA8 with input 5 gives 0xAD, and input 9 is cut to 1.
            output = (byte)((output & ~7) | (input & 7));
        }

        /// <summary>
        /// This method extracts the CJ125 version bits from the input byte.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", Justification = " The OutputType is not defined yet. I.e. it can be a simple value type or a reference type which has to be manipulated internal.")]
        public static void TidyCJ125Version(byte input, ref int output, IConsistentValue actualValue)
        {
            // Only the low three bits are returned, so whatever shares the upper bits of the byte
            // is dropped. 0xAD gives 5, and the result is always 0 to 7.
            output = input & 7;
        }

#endregion
#endregion
    }
#region Type dependent tags & memory blocks
    namespace Messages
    {
        public class CorruptXmlFileFound : BaseMessage
        {
            public CorruptXmlFileFound(Object DSNumber)
                : base(Severity.Error)
            {
                base.ModuleName      = "Plugin";
                base.MainModuleNumber= MessageHandlerConstants.mainModuleNo;
                base.SubModuleNumber = MessageHandlerConstants.subModuleNo;
                // Message codes 1, 3 and 4 tell apart the three messages, which share the same
                // module name and module numbers.
                base.MessageCode     = 1;
                base.DialogFormat    = DialogFormat.MessageCode | DialogFormat.ClassFullName ;
                // DSNumber is the only parameter attached to this message.
                base.AddParameter(DSNumber);
            }
        }

        public class ErrorModuleRelatedParameters : BaseMessage
        {
            public ErrorModuleRelatedParameters(String parameter1, String parameter2, String moduleName, String constraint)
                : base(Severity.Error)
            {
                base.ModuleName = "Plugin";
                base.MainModuleNumber = MessageHandlerConstants.mainModuleNo;
                base.SubModuleNumber = MessageHandlerConstants.subModuleNo;
                base.MessageCode = 3;
                base.DialogFormat = DialogFormat.MessageCode | DialogFormat.ClassFullName;
                // Parameters are attached in the order written, so reordering these calls changes
                // the order in which the values are passed to the message.
                base.AddParameter(parameter1);
                base.AddParameter(parameter2);
                base.AddParameter(moduleName);
                base.AddParameter(constraint);
            }
        }

        public class ErrorChannelRelatedParameters : BaseMessage
        {
            public ErrorChannelRelatedParameters(String parameter1, String parameter2, String channelName, String moduleName, String constraint)
                : base(Severity.Error)
            {
                base.ModuleName       = "Plugin";
                base.MainModuleNumber = MessageHandlerConstants.mainModuleNo;
                base.SubModuleNumber  = MessageHandlerConstants.subModuleNo;
                base.MessageCode      = 4;
                // This message's dialog format leaves out ClassFullName, which the other two
                // messages include.
                base.DialogFormat     = DialogFormat.MessageCode;
                base.AddParameter(parameter1);
                base.AddParameter(parameter2);
                base.AddParameter(channelName);
                base.AddParameter(moduleName);
                base.AddParameter(constraint);
            }
        }
    }
#endregion
}
