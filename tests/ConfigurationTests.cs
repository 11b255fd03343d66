/*
 * Tests the DS1634 plug-in through the host contract. Most tests compose a module and call
 * InitConfigElement before anything else, so that the configuration tree holds the parameters and
 * their memory locations. They then check the memory blocks that the plug-in returns or reads
 * back. Every configuration parameter sits in slot 0, region 1: the watchdog byte at start 0, then
 * one row for each channel parameter at 16, 32 and 48, with one byte per channel. Other tests
 * cover a missing variant, a variant with no data file, a corrupt data file, block merging and the
 * single-value conversions.
 */
using System;
using System.IO;
using torneTec.HostCoreServer.Example;
using torneTec.HostCoreServer.HWSystem;
using torneTec.HostCoreServer.HWSystem.Plugin;
using Xunit;

namespace torneTec.HostCoreServer.Tests
{
    public class ConfigurationTests
    {
        [Fact]
        public void HostFindsThePluginAndItsRequiredVersion()
        {
            Assert.IsType<DS1634Plugin>(Tree.Plugin);
            // The host's version requirement holds two conditions separated by a pipe: a software
            // version and the module variant 1.
            Assert.Equal("Version\\SWVer=1.3|Info\\VariantVer=1", Tree.Plugin.RequiredVersion);
        }

        [Fact]
        public void InitConfigElementPlacesTheParametersAndSetsTheMigrateVersions()
        {
            ModuleBlock module = PluginHost.ComposeDS1634Module(1, false);
            Tree.Plugin.InitConfigElement(module);

            // Each parameter is both a value and an ICoreMemoryAllocation, so its default and its
            // place in module memory can be checked together.
            ICoreMemoryAllocation watchdog = (ICoreMemoryAllocation)Tree.Value(module.ConfigData, "Configuration\\Watchdog enable");
            Assert.Equal(false, watchdog.Value);
            Assert.Equal(new RapidProMemoryBlockLocation(0, 1, 0), watchdog.Location);
            for (uint channelNo = 1; channelNo <= 2; channelNo++)
            {
                string configuration = "Channel " + channelNo + "\\Configuration\\";
                ICoreMemoryAllocation probeType = (ICoreMemoryAllocation)Tree.Value(module.ConfigData, configuration + "Probe type");
                ICoreMemoryAllocation pumpCurrent = (ICoreMemoryAllocation)Tree.Value(module.ConfigData, configuration + "Pump reference current");
                ICoreMemoryAllocation cj125Version = (ICoreMemoryAllocation)Tree.Value(module.ConfigData, configuration + "CJ125 version");
                Assert.Equal("LSU 4.9", probeType.Value);
                Assert.Equal(100, pumpCurrent.Value);
                Assert.Equal(0, cj125Version.Value);
                // Channel n sits at offset n - 1 within each row, so channel 1 uses starts 16, 32
                // and 48, and channel 2 uses 17, 33 and 49.
                Assert.Equal(new RapidProMemoryBlockLocation(0, 1, 15 + channelNo), probeType.Location);
                Assert.Equal(new RapidProMemoryBlockLocation(0, 1, 31 + channelNo), pumpCurrent.Location);
                Assert.Equal(new RapidProMemoryBlockLocation(0, 1, 47 + channelNo), cj125Version.Location);
            }

            IConsistentNode moduleConfiguration;
            IConsistentNode channelConfiguration;
            module.ConfigData.TryGetNode("Configuration", out moduleConfiguration);
            module.ConfigData.TryGetNode("Channel 2\\Configuration", out channelConfiguration);
            // The module Configuration node and each channel's Configuration node get their own
            // migrate id, both at version 1.
            Assert.Equal("DefaultModuleMigrate", ((IConsistentVersionNode)moduleConfiguration).MigrateId);
            Assert.Equal(1, ((IConsistentVersionNode)moduleConfiguration).Version);
            Assert.Equal("DefaultChannelMigrate", ((IConsistentVersionNode)channelConfiguration).MigrateId);
            Assert.Equal(1, ((IConsistentVersionNode)channelConfiguration).Version);
        }

        [Fact]
        public void GetConfigParameterMemoryGivesTheMergedZeroBlocks()
        {
            ModuleBlock module = PluginHost.ComposeDS1634Module(1, false);
            Tree.Plugin.InitConfigElement(module);

            RapidProMemoryBlock[] memory = Tree.Plugin.GetConfigParameterMemory(module);

            // Adjacent channel bytes are merged into one block per row, so five parameters give
            // four blocks, and all bytes are zero.
            Assert.Equal(4, memory.Length);
            Assert.Equal(new byte[1], Tree.Block(memory, 1, 0));
            Assert.Equal(new byte[2], Tree.Block(memory, 1, 16));
            Assert.Equal(new byte[2], Tree.Block(memory, 1, 32));
            Assert.Equal(new byte[2], Tree.Block(memory, 1, 48));
        }

        [Fact]
        public void ConvertConfigParametersToModuleMemPacksTheWritableValues()
        {
            ModuleBlock module = PluginHost.ComposeDS1634Module(1, false);
            Tree.Plugin.InitConfigElement(module);
            Tree.SetValue(module.ConfigData, "Configuration\\Watchdog enable", true);
            Tree.SetValue(module.ConfigData, "Channel 1\\Configuration\\Pump reference current", 120);
            Tree.SetValue(module.ConfigData, "Channel 2\\Configuration\\Probe type", "LSU 4.2");

            RapidProMemoryBlock[] memory = Tree.Plugin.ConvertConfigParametersToModuleMem(module.ConfigData);

            // Only three blocks come back, because the CJ125 version row at start 48 is not
            // packed.
            Assert.Equal(3, memory.Length);
            Assert.Equal(new byte[] { 1 }, Tree.Block(memory, 1, 0));
            // Probe type is packed as its index in the item range: channel 1 keeps the default LSU
            // 4.9, giving 1, and channel 2 was set to LSU 4.2, giving 0.
            Assert.Equal(new byte[] { 1, 0 }, Tree.Block(memory, 1, 16));
            // Pump reference current is stored in tenths: channel 1 set to 120 gives 12, and
            // channel 2 keeps the default 100, giving 10.
            Assert.Equal(new byte[] { 12, 10 }, Tree.Block(memory, 1, 32));
        }

        [Fact]
        public void ConvertModuleMemToConfigParametersReadsTheChangedBytesBack()
        {
            ModuleBlock module = PluginHost.ComposeDS1634Module(1, false);
            Tree.Plugin.InitConfigElement(module);
            RapidProMemoryBlock[] memory = Tree.Plugin.GetConfigParameterMemory(module);
            // Starting from the all-zero blocks, each change below should alter exactly one
            // parameter when read back.
            Tree.Block(memory, 1, 0)[0] = 1;
            Tree.Block(memory, 1, 16)[0] = 0;
            Tree.Block(memory, 1, 32)[1] = 15;
            // 0x0B reads back as CJ125 version 3, which matches keeping only its lowest two bits.
            Tree.Block(memory, 1, 48)[0] = 0x0B;

            Tree.Plugin.ConvertModuleMemToConfigParameters(memory, module.ConfigData);

            Assert.Equal(true, Tree.Value(module.ConfigData, "Configuration\\Watchdog enable").Value);
            Assert.Equal("LSU 4.2", Tree.Value(module.ConfigData, "Channel 1\\Configuration\\Probe type").Value);
            Assert.Equal(150, Tree.Value(module.ConfigData, "Channel 2\\Configuration\\Pump reference current").Value);
            Assert.Equal(3, Tree.Value(module.ConfigData, "Channel 1\\Configuration\\CJ125 version").Value);
        }

        [Fact]
        public void ModuleWithoutVariantGetsNothing()
        {
            ModuleBlock module = PluginHost.ComposeDS1634Module(1, false);
            module.Properties.Remove("Info");

            Tree.Plugin.InitConfigElement(module);

            Assert.Null(Tree.Value(module.ConfigData, "Configuration\\Watchdog enable"));
            // Without Info\VariantVer no parameters are placed, and the channel default name keeps
            // the empty string that ModuleChannel set.
            Assert.Equal(string.Empty, Tree.Value(module.ConfigData, "Channel 1\\Info\\DefaultName").Value);
        }

        [Fact]
        public void VariantWithoutDataFileGetsNoParameters()
        {
            ModuleBlock module = PluginHost.ComposeDS1634Module(2, false);

            Tree.Plugin.InitConfigElement(module);

            // Variant 2 has no data file, so InitConfigElement adds no parameters and no memory is
            // given.
            Assert.Empty(Tree.Plugin.GetConfigParameterMemory(module));
        }

        [Fact]
        public void CorruptDataFileIsReportedAndGetsNoParameters()
        {
            string fileName = Path.Combine(AppContext.BaseDirectory, "DS1634ConfigurationVariant7.xml");
            // A data file for variant 7 is written next to the test binaries, cut off in the
            // middle of a node, so it can't be parsed.
            File.WriteAllText(fileName, "<DataModel><Node Name=\"Configuration\">");
            TextWriter standardError = Console.Error;
            StringWriter messages = new StringWriter();
            ModuleBlock module = PluginHost.ComposeDS1634Module(7, false);
            try
            {
                // MessageWrapper.Submit writes to Console.Error, so redirecting it here captures
                // the report.
                Console.SetError(messages);
                Tree.Plugin.InitConfigElement(module);
            }
            finally
            {
                // Standard error is restored and the file deleted even when the call throws, so
                // later tests see neither.
                Console.SetError(standardError);
                File.Delete(fileName);
            }

            // The expected text follows MessageText.Format: severity, module name, main.sub
            // numbers, code and class name, then the parameter after the colon.
            Assert.Contains("Error Plugin 213.1 code 1 torneTec.HostCoreServer.HWSystem.Plugin.Messages.CorruptXmlFileFound: DS1634", messages.ToString());
            Assert.Empty(Tree.Plugin.GetConfigParameterMemory(module));
        }

        [Fact]
        public void MemoryOptimizerMergesAdjacentBlocksOfOneSlotAndRegionOnly()
        {
            // The three slot 0, region 1 blocks at 8, 10 and 12 are contiguous and out of order.
            // Start 14 leaves a gap after 12, and the other two blocks differ in slot or region.
            RapidProMemoryBlock[] memory = new RapidProMemoryBlock[]
            {
                new RapidProMemoryBlock(new RapidProMemoryBlockLocation(0, 1, 10), new byte[] { 1, 2 }),
                new RapidProMemoryBlock(new RapidProMemoryBlockLocation(0, 1, 12), new byte[] { 3 }),
                new RapidProMemoryBlock(new RapidProMemoryBlockLocation(0, 1, 8), new byte[] { 4, 5 }),
                new RapidProMemoryBlock(new RapidProMemoryBlockLocation(1, 1, 13), new byte[] { 6 }),
                new RapidProMemoryBlock(new RapidProMemoryBlockLocation(0, 2, 13), new byte[] { 7 }),
                new RapidProMemoryBlock(new RapidProMemoryBlockLocation(0, 1, 14), new byte[] { 8 })
            };

            RapidProMemoryBlock[] optimized = new RapidProMemoryOptimizer(memory).GetOptimizedMemory();

            // 8..12 merge into one block sorted by start, giving four blocks in all.
            Assert.Equal(4, optimized.Length);
            Assert.Equal(new byte[] { 4, 5, 1, 2, 3 }, Tree.Block(optimized, 1, 8));
            Assert.Equal(new byte[] { 8 }, Tree.Block(optimized, 1, 14));
            Assert.Equal(new byte[] { 7 }, Tree.Block(optimized, 2, 13));
            // The slot 1 block is expected second, so the order of the output is part of the
            // contract.
            Assert.Equal(new RapidProMemoryBlockLocation(1, 1, 13), optimized[1].Location);
        }

        [Fact]
        public void ConfigurationConversionsFollowTheModuleEncoding()
        {
            ConsistentValue probeType = new ConsistentValue("Probe type", string.Empty, true, false, "LSU 4.9",
                new ItemRange<string>(new string[] { "LSU 4.2", "LSU 4.9" }));
            byte cell = 0;
            bool enabled = false;
            string text = null;
            int number = 0;

            // The watchdog byte 2 reads as enabled and 4 as disabled.
            CommonModifier.TidyWatchdogEnable(2, ref enabled, null);
            Assert.True(enabled);
            CommonModifier.TidyWatchdogEnable(4, ref enabled, null);
            Assert.False(enabled);

            // A text outside the item range packs to 0.
            CommonModifier.PackStringItem("LSU 5.0", ref cell, probeType);
            Assert.Equal(0, cell);
            // Index 9 lies beyond the two items and reads back as the first item, LSU 4.2.
            CommonModifier.TidyStringItem(9, ref text, probeType);
            Assert.Equal("LSU 4.2", text);

            // 150 packs to 15 in tenths; 160 packs to 0, and 16 reads back as 0, so 150 is the
            // highest value that survives.
            DS1634Plugin.PackPumpReferenceCurrent(150, ref cell, null);
            Assert.Equal(15, cell);
            DS1634Plugin.PackPumpReferenceCurrent(160, ref cell, null);
            Assert.Equal(0, cell);
            DS1634Plugin.TidyPumpReferenceCurrent(16, ref number, null);
            Assert.Equal(0, number);

            DS1634Plugin.TidyCJ125Version(0xFA, ref number, null);
            Assert.Equal(2, number);
            cell = 0xF0;
            // Packing version 3 into 0xF0 keeps the upper bits and gives 0xF3.
            DS1634Plugin.PackCJ125Version(3, ref cell, null);
            Assert.Equal(0xF3, cell);
        }
    }
}
