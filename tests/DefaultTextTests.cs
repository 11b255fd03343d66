/*
 * Checks the names, descriptions, types, inverted flags and port version data that the loaded
 * plug-in's InitConfigElement writes into a newly composed DS1634 module. Each test composes a
 * module through PluginHost, calls InitConfigElement once, then reads values by backslash path
 * through Tree.Value, which gives null when a path is missing.
 */
using torneTec.HostCoreServer.Example;
using torneTec.HostCoreServer.HWSystem;
using Xunit;

namespace torneTec.HostCoreServer.Tests
{
    public class DefaultTextTests
    {
        [Fact]
        public void InitConfigElementGivesSignalsConnectorsAndChannelsTheirTexts()
        {
            // With false as the second argument the module gets the plain texts; the single unit
            // test passes true.
            ModuleBlock module = PluginHost.ComposeDS1634Module(1, false);

            Tree.Plugin.InitConfigElement(module);

            // Channel and port indices count from zero while the texts count from one, so channel
            // 0 gets "Lambda signal 1" and channel 1 gets "Heater 2".
            IConsistentNode analogInput = module.Channels[0].ModulePorts[0].Properties;
            Assert.Equal("Lambda signal 1", Tree.Value(analogInput, "Name").Value);
            Assert.Equal("Analog input of lambda probe 1", Tree.Value(analogInput, "Description").Value);
            Assert.Equal("Analog In", Tree.Value(analogInput, "HwtType").Value);
            Assert.Equal("Heater 2", Tree.Value(module.Channels[1].ModulePorts[1].Properties, "Name").Value);
            Assert.Equal("Digital Out", Tree.Value(module.Channels[1].ModulePorts[1].Properties, "HwtType").Value);
            Assert.Equal("Module enable", Tree.Value(module.ModulePorts[2].Properties, "Name").Value);
            Assert.Equal("Digital In", Tree.Value(module.ModulePorts[2].Properties, "HwtType").Value);
            Assert.Equal("Supply connector", Tree.Value(module.ConnectorPorts[0].Properties, "Name").Value);
            Assert.Equal("Connector pin of lambda probe 2", Tree.Value(module.Channels[1].ConnectorPorts[0].Properties, "Description").Value);
            // The channel's name is set twice, under Configuration\GlobalConfiguration and as
            // Info\DefaultName, both to the same text.
            IConsistentNode channel = module.Channels[1].ConfigData;
            Assert.Equal("Lambda probe 2", Tree.Value(channel, "Configuration\\GlobalConfiguration\\Name").Value);
            Assert.Equal("Lambda probe 2", Tree.Value(channel, "Info\\DefaultName").Value);
            Assert.Equal("Lambda probe interface 2", Tree.Value(channel, "Info\\Description").Value);
        }

        [Fact]
        public void SingleUnitModuleGetsTheSingleUnitSignalTexts()
        {
            ModuleBlock module = PluginHost.ComposeDS1634Module(1, true);

            Tree.Plugin.InitConfigElement(module);

            // The single unit texts add a suffix to both channel port names and module port names.
            Assert.Equal("Lambda signal 1 (single unit)", Tree.Value(module.Channels[0].ModulePorts[0].Properties, "Name").Value);
            Assert.Equal("Module enable (single unit)", Tree.Value(module.ModulePorts[2].Properties, "Name").Value);
        }

        [Fact]
        public void BoardSignalIsLeftWithoutText()
        {
            ModuleBlock module = PluginHost.ComposeDS1634Module(1, false);

            Tree.Plugin.InitConfigElement(module);

            // The board signal at module port 0 keeps the empty string instead of getting a
            // default name.
            Assert.Equal(string.Empty, Tree.Value(module.ModulePorts[0].Properties, "Name").Value);
        }

        [Fact]
        public void BoardSignalsGetOrLoseInvertedAsTheInversionAccessTableSays()
        {
            ModuleBlock module = PluginHost.ComposeDS1634Module(1, false);
            IConsistentNode globalConfiguration;
            // Port 1 gets an Inverted value before initialization, so the test can show
            // InitConfigElement removing it.
            module.ModulePorts[1].Properties.TryGetNode("Configuration\\GlobalConfiguration", out globalConfiguration);
            globalConfiguration.Add(new ConsistentValue("Inverted", string.Empty, true));

            Tree.Plugin.InitConfigElement(module);

            // Port 0 had no Inverted value and gains one set to false, while port 1 loses the one
            // added above, so its look-up gives null.
            Assert.Equal(false, Tree.Value(module.ModulePorts[0].Properties, "Configuration\\GlobalConfiguration\\Inverted").Value);
            Assert.Null(Tree.Value(module.ModulePorts[1].Properties, "Configuration\\GlobalConfiguration\\Inverted"));
        }

        [Fact]
        public void ChannelSignalsGetThePortMigrateVersion()
        {
            ModuleBlock module = PluginHost.ComposeDS1634Module(1, false);

            Tree.Plugin.InitConfigElement(module);

            // Every port of every channel is checked, so any channel port left without the version
            // data fails the test.
            foreach (IModuleChannel channel in module.Channels)
            {
                foreach (IModulePort port in channel.ModulePorts)
                {
                    IConsistentNode configuration;
                    port.Properties.TryGetNode("Configuration", out configuration);
                    // The cast throws, failing the test, if the Configuration node is not a
                    // version node.
                    Assert.Equal("DefaultPortMigrate", ((IConsistentVersionNode)configuration).MigrateId);
                    Assert.Equal(1, ((IConsistentVersionNode)configuration).Version);
                }
            }
        }
    }
}
