/*
 * Tests the round trip between the module's mounting parameter memory and its "Mounting
 * Parameters" node. GetMountingParameterMemory gives the blocks to read, InitMountingParameters
 * turns their content into values, and ConvertMountingParametersToModuleMem packs edited values
 * back into blocks. The helper loads fixed bytes so each test starts from known values. The last
 * test calls the static pack and tidy converters directly to check their scaling and limits.
 */
using torneTec.HostCoreServer.Example;
using torneTec.HostCoreServer.HWSystem;
using torneTec.HostCoreServer.HWSystem.Plugin;
using Xunit;

namespace torneTec.HostCoreServer.Tests
{
    public class MountingTests
    {
        /// <summary>
        /// Puts the two byte content in the first block and the four byte content in the second,
        /// matching the block sizes found at addresses 0 and 16 of region 2.
        /// </summary>
        private static IConsistentNode InitMountingParameters(ModuleBlock module)
        {
            RapidProMemoryBlock[] memory = Tree.Plugin.GetMountingParameterMemory(module.Properties);
            // The first byte is the restart count as it stands, and the second counts tenths, so
            // 20 reads back as 2.0.
            memory[0].Content = new byte[] { 5, 20 };
            memory[1].Content = new byte[] { 0xBC, 0x34, 0xF8, 0x2A };
            Tree.Plugin.InitMountingParameters(memory, module.Properties);
            IConsistentNode mountingData;
            module.Properties.TryGetNode("Mounting Parameters", out mountingData);
            return mountingData;
        }

        [Fact]
        public void GetMountingParameterMemoryGivesTheMergedZeroBlocks()
        {
            RapidProMemoryBlock[] memory = Tree.Plugin.GetMountingParameterMemory(PluginHost.ComposeDS1634Module(1, false).Properties);

            Assert.Equal(2, memory.Length);
            // Blocks are found by slot 0, region and start address, not by array position, and
            // hold only zeros until content is loaded.
            Assert.Equal(new byte[2], Tree.Block(memory, 2, 0));
            Assert.Equal(new byte[4], Tree.Block(memory, 2, 16));
        }

        [Fact]
        public void InitMountingParametersBuildsTheVersionNodeFromTheModuleMemory()
        {
            IConsistentNode mountingData = MountingTests.InitMountingParameters(PluginHost.ComposeDS1634Module(1, false));

            Assert.Equal("DefaultMountingMigrate", ((IConsistentVersionNode)mountingData).MigrateId);
            Assert.Equal(1, ((IConsistentVersionNode)mountingData).Version);
            Assert.Equal(5, Tree.Value(mountingData, "Number of restart attempts").Value);
            Assert.Equal(2.0, Tree.Value(mountingData, "Time span between restart attempts").Value);
            Assert.Equal(13.5, Tree.Value(mountingData, "Channel 1\\Heater output voltage").Value);
            Assert.Equal(11.0, Tree.Value(mountingData, "Channel 2\\Heater output voltage").Value);
        }

        [Fact]
        public void ConvertMountingParametersToModuleMemPacksTheValues()
        {
            IConsistentNode mountingData = MountingTests.InitMountingParameters(PluginHost.ComposeDS1634Module(1, false));
            // 3.2 packs to 32 in the second byte of the first block, and the count 5 stays as it
            // was.
            Tree.SetValue(mountingData, "Time span between restart attempts", 3.2);
            Tree.SetValue(mountingData, "Channel 2\\Heater output voltage", 12.0);

            RapidProMemoryBlock[] memory = Tree.Plugin.ConvertMountingParametersToModuleMem(mountingData);

            Assert.Equal(new byte[] { 5, 32 }, Tree.Block(memory, 2, 0));
            // Only channel 2's voltage was changed, and only the last two bytes differ from those
            // loaded, so the first two still hold channel 1.
            Assert.Equal(new byte[] { 0xBC, 0x34, 0xE0, 0x2E }, Tree.Block(memory, 2, 16));
        }

        [Fact]
        public void PropertiesWithoutVariantGetNoMountingParameters()
        {
            ModuleBlock module = PluginHost.ComposeDS1634Module(1, false);
            // Removing Info makes GetMountingParameterMemory return null, and
            // InitMountingParameters then adds no node.
            module.Properties.Remove("Info");

            Assert.Null(Tree.Plugin.GetMountingParameterMemory(module.Properties));
            Tree.Plugin.InitMountingParameters(new RapidProMemoryBlock[0], module.Properties);
            Assert.False(module.Properties.Contains("Mounting Parameters"));
        }

        [Fact]
        public void MountingConversionsFollowTheModuleEncodingAndLimits()
        {
            byte cell = 0;
            byte[] cells = null;
            double span = 0;

            DS1634Plugin.PackNumberOfRestartAttempts(255, ref cell, null);
            Assert.Equal(255, cell);
            // A count above 255 stays at 255 instead of wrapping around.
            DS1634Plugin.PackNumberOfRestartAttempts(300, ref cell, null);
            Assert.Equal(255, cell);

            // 25.4 packs to 254 and 25.5 to 255, the largest byte value, and tidying 255 gives
            // back 25.5.
            DS1634Plugin.PackTimeSpanBetweenRestartAttempts(25.4, ref cell, null);
            Assert.Equal(254, cell);
            DS1634Plugin.PackTimeSpanBetweenRestartAttempts(25.5, ref cell, null);
            Assert.Equal(255, cell);
            DS1634Plugin.TidyTimeSpanBetweenRestartAttempts(255, ref span, null);
            Assert.Equal(25.5, span);

            // The ref array starts as null and is replaced by a new two byte array.
            CommonModifier.PackOutputVoltage(12.3456, ref cells, null);
            Assert.Equal(new byte[] { 0x3A, 0x30 }, cells);
        }
    }
}
