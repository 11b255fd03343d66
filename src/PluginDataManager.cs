/*
 * Builds configuration parameter trees for a hardware module plugin from XML template files and
 * merges them into existing module, channel and port nodes. GenerateRootNode picks the file from
 * the identifier, a file type taken from the parameter scope, and the variant number, loads it
 * through DataFileCache, and finds the scope node. GenerateParameters turns that node's Module or
 * Channels section into a new node with cloned checks and duplicated memory allocations.
 * ReallocateParameters then copies values and checks into target nodes without replacing names
 * that are already there. The remaining public methods build on these to create setup structures,
 * memory maps, inversion flags and default texts, and to stamp migration versions onto
 * configuration nodes.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Resources;

using torneTec.HostCoreServer;
using torneTec.HostCoreServer.HWSystem;
using torneTec.HostCoreServer.SystemConfiguration;

using torneTec.Common.MessageHandler.Message;
using torneTec.Common.MessageHandler.MessageWrapper;

using torneTec.HostCoreServer.HWSystem.Plugin.Messages;

#pragma warning disable 1591

namespace torneTec.HostCoreServer.HWSystem.Plugin
{
    // This class is responsible for loading the parameter structure template from XML file ...
    internal class PluginDataManager
    {
        /// <summary>
        /// Set only by the constructor that takes a ResourceManager. With the other constructor it
        /// stays null, and UpdatePluginTextValues returns without doing anything.
        /// </summary>
        private PluginDefaultText defaultText;
        // dSNumber in format DSxxxxx
        // This field can be null if the plugin doesn't know how to customize template file name. 
        // This is common when a plugin handles many different types of hardware. However, all hardware should only ever
        // use a single target applicaiton.
        private string identifier;

        /// <summary>
        /// Use this constructor when default texts are needed; the identifier is used later to form
        /// every template file name.
        /// </summary>
        public PluginDataManager(string dsNumber, ResourceManager resourceManager)
        {
            identifier = dsNumber;
            this.defaultText = new PluginDefaultText(resourceManager);
        }

        /// <summary>
        /// Builds a manager with no default text source, so only the parameter, setup, memory and
        /// migration methods have any effect.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode",
            Justification = "This code fragment belongs to a collection of patterns which help to create various modul plugins. ")]
        public PluginDataManager(string dsNumber)
        {
            identifier = dsNumber;
        }

        /// <summary>
        /// Returns null only when parameterScope is null or the scope node cannot be found in the
        /// template. If the owner section is missing, the result is an empty, non-null node named
        /// after the scope. For Module, each memory allocation in the section is duplicated
        /// directly into the result. For Channels, each map entry becomes a child node named by its
        /// Channel, filled from the style implementation it references.
        /// </summary>
        public IConsistentNode GenerateParameters(string parameterScope, ParameterOwner owner, UInt32 variantNo)
        {
            if (parameterScope == null)
            {
                return null;
            }
            
            IConsistentNode rootNode = GenerateRootNode(parameterScope, variantNo);
            if (rootNode == null)
            {
                return null;
            }

            ParameterScope scope = new ParameterScope(parameterScope);
            IConsistentNode scopeNode = new ConsistentNode(scope.Name);
            IConsistentNode ownerNode;
            // The section is looked up by the enum member name, so the template must contain a
            // child named exactly like the ParameterOwner value.
            if (rootNode.TryGetNode(owner.ToString(), out ownerNode))
            {
                foreach (ICheck check in ((ConsistentNode)ownerNode).Checks)
                {
                    // Each check is cloned against the new node, so it belongs to the generated
                    // tree rather than to the cached template node.
                    scopeNode.AddCheck(((CheckBase)check).Clone(scopeNode));
                }
                switch (owner)
                {
                    case ParameterOwner.Module:
                        foreach (IConsistentElement element in ownerNode)
                        {
                            ICoreMemoryAllocation memAllocation = element as ICoreMemoryAllocation;
                            if (memAllocation != null)
                            {
                                scopeNode.Add(memAllocation.Duplicate());
                            }
                        }
                        break;
                    case ParameterOwner.Channels:
                        IConsistentNode mapNode, styleNode;
                        // Both Map and Styles must be present; if either is missing, no channels
                        // are generated and the node keeps only the cloned checks.
                        if (ownerNode.TryGetNode("Map", out mapNode) && ownerNode.TryGetNode("Styles", out styleNode))
                        {
                            StyleImplementations styleImplementations = new StyleImplementations();

                            foreach (IConsistentElement element in mapNode)
                            {
                                IConsistentMapEntry mapEntry = element as IConsistentMapEntry;
                                if (mapEntry != null)
                                {
                                    if (mapEntry.AutoGenerate)
                                    {
                                        styleImplementations.Add(mapEntry.Style, mapEntry.Channel);
                                    }

                                    IConsistentNode implNode;
                                    if (styleNode.TryGetNode(mapEntry.Style, out implNode))
                                    {
                                        IConsistentNode channelProps = new ConsistentNode(mapEntry.Channel);
                                        foreach (ICheck check in ((ConsistentNode)implNode).Checks)
                                        {
                                            channelProps.AddCheck(((CheckBase)check).Clone(channelProps));
                                        }

                                        foreach (IConsistentElement element2 in implNode)
                                        {
                                            ICoreMemoryAllocation memAllocation = element2 as ICoreMemoryAllocation;
                                            if (memAllocation != null)
                                            {
                                                int multiplyFactor = 0;
                                                if (mapEntry.AutoGenerate)
                                                {
                                                    multiplyFactor = styleImplementations.Count(mapEntry.Style) - 1;
                                                }
                                                ICoreMemoryAllocation memAllocationClone = memAllocation.Duplicate(multiplyFactor);
                                                // The test reads the template allocation, not the
                                                // clone, so a template CellBatch of 0 becomes 1 on
                                                // the generated allocation whatever Duplicate did to
                                                // the clone.
                                                if (memAllocation.CellBatch == 0)
                                                {
                                                    memAllocationClone.CellBatch = 1;
                                                }
                                                channelProps.Add(memAllocationClone);
                                            }
                                        }
                                        scopeNode.Add(channelProps);
                                    }
                                }
                            }
                        }
                        break;
                    default:
                        break;
                }
            }
            return scopeNode;
        }

        /// <summary>
        /// Builds both sections and merges the module values and checks into the channel tree,
        /// which is the merge target here. The result is one scope-named node holding the channel
        /// nodes plus the module-level values.
        /// </summary>
        public IConsistentNode GenerateParameters(string parameterScope, UInt32 variantNo)
        {
            IConsistentNode channelNodes = GenerateParameters(parameterScope, ParameterOwner.Channels, variantNo);
            IConsistentNode moduleNode = GenerateParameters(parameterScope, ParameterOwner.Module, variantNo);
            if (channelNodes != null)
            {
                ReallocateParameters(channelNodes, moduleNode);
                return channelNodes;
            }
            else if (moduleNode != null)
            {
                return moduleNode;
            }

            return null;
        }

        /// <summary>
        /// Expects map entries to name their channels "Channel N". For example, channelNo 3 is
        /// looked up as "Channel 3", formatted with the invariant culture so the digits do not
        /// depend on locale.
        /// </summary>
        public IConsistentNode GenerateParametersOfChannel(string parameterScope, UInt32 channelNo, UInt32 variantNo)
        {
            IConsistentNode channelNodes = GenerateParameters(parameterScope, ParameterOwner.Channels, variantNo);
            IConsistentNode channelNode;
            if (channelNodes != null && channelNodes.TryGetNode("Channel " + channelNo.ToString(NumberFormatInfo.InvariantInfo), out channelNode))
            {
                return channelNode;
            }

            return null;
        }

        // Reallocates the consistency checks and the bottom level nodes of parameterNode under moduleNode
        public static void ReallocateParameters(IConsistentNode moduleNode, IConsistentNode parameterNode)
        {
            if (moduleNode == null || parameterNode == null)
            {
                return;
            }
            
            foreach (ICheck check in ((ConsistentNode)parameterNode).Checks)
            {
                moduleNode.AddCheck(((CheckBase)check).Clone(moduleNode));
            }
            // The loop runs over a snapshot list, so the order and count of elements are fixed
            // before any of them is added to the target.
            List<IConsistentElement> elements = new List<IConsistentElement>(parameterNode);
            for (int i = 0; i < elements.Count; i++)
            {
                bool isChannelNode = elements[i].Name.StartsWith("Channel", true, CultureInfo.InvariantCulture);
                if (elements[i] is IConsistentValue && !moduleNode.Contains(elements[i].Name))
                {
                    moduleNode.Add(elements[i]);
                }
                else if (elements[i] is IConsistentNode & isChannelNode)
                {
                    List<IConsistentElement> leafNode = new List<IConsistentElement>((IConsistentNode)elements[i]);
                    // Creates the matching channel node in the target when it does not exist yet;
                    // existing channel nodes are reused.
                    IConsistentNode channelNode = EnsureSubNode(moduleNode, elements[i].Name);
                    foreach (ICheck check in ((ConsistentNode)elements[i]).Checks)
                    {
                        channelNode.AddCheck(((CheckBase)check).Clone(channelNode));
                    }
                    for (int j = 0; j < leafNode.Count; j++)
                    {
                        if (leafNode[j] is IConsistentValue && !channelNode.Contains(leafNode[j].Name))
                        {
                            channelNode.Add(leafNode[j]);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Merges the combined module and channel tree straight into moduleNode. Channel parameters
        /// land in child nodes named "Channel ...", which are created when missing.
        /// </summary>
        public void AttachParameters(IConsistentNode moduleNode, string parameterScope, UInt32 variantNo)
        {
            if (moduleNode == null)
            {
                return;
            }

            IConsistentNode parameterNode = GenerateParameters(parameterScope, variantNo);
            ReallocateParameters(moduleNode, parameterNode);
        }

        /// <summary>
        /// Module parameters go under moduleNode\subNodePath, but only when there are any, so an
        /// empty result does not create the path. Each generated channel is merged into
        /// moduleNode's existing node of the same name, under subNodePath. Channels with no
        /// matching node are skipped, not created.
        /// </summary>
        public void AttachParameters(IConsistentNode moduleNode, string subNodePath, string parameterScope, UInt32 variantNo)
        {
            if (moduleNode == null)
            {
                return;
            }

            IConsistentNode moduleNodes = GenerateParameters(parameterScope, ParameterOwner.Module, variantNo);
            if (moduleNodes != null && moduleNodes.Count > 0)
            {
                ReallocateParameters(EnsureSubNode(moduleNode, subNodePath), moduleNodes);
            }

            IConsistentNode channelNodes = GenerateParameters(parameterScope, ParameterOwner.Channels, variantNo);
            if (channelNodes != null)
            {
                // The cast holds because the Channels result holds only the channel nodes added in
                // GenerateParameters.
                foreach (IConsistentNode channelNode in channelNodes)
                {
                    IConsistentNode target;
                    if (moduleNode.TryGetNode(channelNode.Name, out target))
                    {
                        // The sub path is created under every matched channel, even when the
                        // generated channel node has no values.
                        ReallocateParameters(EnsureSubNode(target, subNodePath), channelNode);
                    }
                }
            }
        }

        /// <summary>
        /// Produces a node named name with one empty child per entry in the template's
        /// Channels\Map. No checks or values are copied; only the names of the map entries are
        /// used.
        /// </summary>
        private IConsistentNode GenerateSetupStructure(string parameterScope, UInt32 variantNo, string name)
        {
            if (parameterScope == null || string.IsNullOrEmpty(name))
            {
                return null;
            }

            IConsistentNode rootNode = GenerateRootNode(parameterScope, variantNo);
            if (rootNode == null)
            {
                return null;
            }

            IConsistentNode scopeNode = new ConsistentNode(name);
            IConsistentNode mapNode;
            if (rootNode.TryGetNode("Channels\\Map", out mapNode))
            {
                foreach (IConsistentElement element in mapNode)
                {
                    IConsistentNode channelNode = new ConsistentNode(element.Name);
                    scopeNode.Add(channelNode);
                }
            }
            return scopeNode;
        }

        /// <summary>
        /// Ensures subNodePath exists and then merges the generated skeleton into it. Because
        /// ReallocateParameters moves only channel-named nodes, the effect is one empty node per
        /// "Channel ..." map entry. If the template cannot be loaded, the sub path is still created
        /// and returned.
        /// </summary>
        public IConsistentNode EnsureSetupStructure(IConsistentNode moduleProperties, string subNodePath, string parameterScope, UInt32 variantNo)
        {
            if (moduleProperties == null)
            {
                return null;
            }

            IConsistentNode setupNode = EnsureSubNode(moduleProperties, subNodePath);

            IConsistentNode generateSetupNode = GenerateSetupStructure(parameterScope, variantNo, parameterScope);
            ReallocateParameters(setupNode, generateSetupNode);

            return setupNode;
        }

        /// <summary>
        /// Same as EnsureSetupStructure, but the last segment of subNodePath becomes a version node
        /// stamped with nodeMigrateInfo's migrate id and version. nodeMigrateInfo is dereferenced,
        /// so it must not be null.
        /// </summary>
        public IConsistentNode EnsureVersionSetupStructure(IConsistentNode moduleProperties, string subNodePath, string parameterScope,
            UInt32 variantNo,  NodeMigrateInfo nodeMigrateInfo)
        {
            if (moduleProperties == null)
            {
                return null;
            }

            IConsistentNode setupNode = EnsureVersionSubNode(moduleProperties, subNodePath, nodeMigrateInfo.MigrateID, nodeMigrateInfo.Version);

            IConsistentNode generateSetupNode = GenerateSetupStructure(parameterScope, variantNo, parameterScope);
            ReallocateParameters(setupNode, generateSetupNode);

            return setupNode;
        }

        // provides an overview of all installed memory blocks
        public RapidProMemoryBlock[] GenerateMemoryMap(string parameterScope, ParameterAccessibility access, UInt32 variantNo)
        {
            ParameterScope scope = new ParameterScope(parameterScope);
            IConsistentNode scopeNode = new ConsistentNode(scope.Name);

            IConsistentNode moduleParameters = GenerateParameters(parameterScope, ParameterOwner.Module, variantNo);
            IConsistentNode channelParameters = GenerateParameters(parameterScope, ParameterOwner.Channels, variantNo);
            if (moduleParameters != null)
            {
                List<IConsistentElement> elements = new List<IConsistentElement>(moduleParameters);
                for (int i = 0; i < elements.Count; i++)
                {
                    scopeNode.Add(elements[i]);
                }
            }
            if (channelParameters != null)
            {
                List<IConsistentElement> elements = new List<IConsistentElement>(channelParameters);
                for (int i = 0; i < elements.Count; i++)
                {
                    scopeNode.Add(elements[i]);
                }
            }

            return PluginAssistance.CumulateMemory(scopeNode, false, access);
        }

        /// <summary>
        /// Reads the "Signal Inversion Access Table" scope, which comes from the Configuration file
        /// because the name is not "Mounting". Only BoardIo ports that have a matching table entry
        /// and a Configuration\GlobalConfiguration node are changed. A false entry removes
        /// "Inverted". A true entry adds "Inverted" with value false if it is missing, and leaves
        /// an existing value untouched.
        /// </summary>
        public void UpdateInversionAccess(IModuleBlock module, uint variant)
        {
            if (module == null)
            {
                return;
            }

            IConsistentNode scope = GenerateRootNode("Signal Inversion Access Table", variant);
            if (scope == null)
            {
                return;
            }

            foreach (IModulePort port in module.AllModulePorts)
            {
                if (port.SignalPosition.PortType == PortType.BoardIo)
                {
                    IConsistentNode globalConfig;

                    // The scope node is searched as a collection, so only its direct children are
                    // matched against the port's slot and pin.
                    IConsistentSignalInversionAccess inversionAccess = FindSignalInversionAccessValue(
                        scope, port.SignalPosition.Slot, port.SignalPosition.SlotPinNumber);

                    if (inversionAccess != null
                        && port.Properties.TryGetNode("Configuration\\GlobalConfiguration", out globalConfig))
                    {
                        if (!(bool)inversionAccess.Value)
                        {
                            globalConfig.Remove("Inverted");
                        }
                        else if (!globalConfig.Contains("Inverted"))
                        {
                            globalConfig.Add(new ConsistentValue("Inverted", string.Empty, false));
                        }
                    }

                }
            }
        } // End of method UpdateInversionAccess

        /// <summary>
        /// Writes default names, descriptions and HWT types into ports and channels. Module-level
        /// ports pass true and channel ports pass false as the first lookup argument. A text is
        /// written only where the target value exists and already holds a string.
        /// </summary>
        public void UpdatePluginTextValues(IModuleBlock moduleBlock, bool isSingleUnit)
        {
            if (moduleBlock == null || defaultText == null)
            {
                return;
            }
            #region Recommendation-based plugin texts

            UInt32 signalNumber;

            foreach (IModulePort modulePort in moduleBlock.ModulePorts)
            {
                // Module signal numbers count 8 pins per slot. For example, slot 2 pin 3 gives 3 +
                // 8 * 2 = 19.
                signalNumber = modulePort.SignalPosition.SlotPinNumber + 8 * modulePort.SignalPosition.Slot;

                // Module signals have different default texts based on IO / Aurora, In / Out / BiDirectional
                UpdateTextValue(
                  modulePort,
                  "Name",
                  defaultText.LookupModuleSignal(true, PluginStringLabel.Name,
                      signalNumber, modulePort.Direction, modulePort.SignalPosition.PortType, isSingleUnit)
                );
                UpdateTextValue(modulePort, "Description",
                  defaultText.LookupModuleSignal(true, 
                      PluginStringLabel.Desc, signalNumber, modulePort.Direction, modulePort.SignalPosition.PortType,
                      isSingleUnit)
                );
                UpdateTextValue(modulePort, "HwtType",
                    defaultText.LookupModuleSignal(true,
                        PluginStringLabel.Hwt, signalNumber, modulePort.Direction, modulePort.SignalPosition.PortType, isSingleUnit)
                );
            }
            foreach (IConnectorPort connectorPort in moduleBlock.ConnectorPorts)
            {
                // Connector positions count 9 pins per slot, so slot 2 pin 3 gives 3 + 9 * 2 = 21,
                // not 19 as for module signals.
                signalNumber = connectorPort.Position.SlotPinNumber + 9 * connectorPort.Position.Slot;
                UpdateTextValue(connectorPort, "Name", defaultText.LookupConnectorPort(true, PluginStringLabel.Name, signalNumber));
                UpdateTextValue(connectorPort, "Description", defaultText.LookupConnectorPort(true, PluginStringLabel.Desc, signalNumber));
            }
            foreach (IModuleChannel moduleChannel in moduleBlock.Channels)
            {
                foreach (IModulePort modulePort in moduleChannel.ModulePorts)
                {
                    signalNumber = modulePort.SignalPosition.SlotPinNumber + 8 * modulePort.SignalPosition.Slot;
                    UpdateTextValue(modulePort, "Name",
                        defaultText.LookupModuleSignal(false, PluginStringLabel.Name,
                        signalNumber, modulePort.Direction, modulePort.SignalPosition.PortType, isSingleUnit));
                    UpdateTextValue(modulePort, "Description",
                        defaultText.LookupModuleSignal(false, PluginStringLabel.Desc, signalNumber, modulePort.Direction,
                        modulePort.SignalPosition.PortType, isSingleUnit));
                    UpdateTextValue(modulePort, "HwtType",
                        defaultText.LookupModuleSignal(false, PluginStringLabel.Hwt,
                        signalNumber, modulePort.Direction, modulePort.SignalPosition.PortType, isSingleUnit));
                }
                foreach (IConnectorPort connectorPort in moduleChannel.ConnectorPorts)
                {
                    signalNumber = connectorPort.Position.SlotPinNumber + 9 * connectorPort.Position.Slot;
                    UpdateTextValue(connectorPort, "Name", defaultText.LookupConnectorPort(false, PluginStringLabel.Name, signalNumber));
                    UpdateTextValue(connectorPort, "Description", defaultText.LookupConnectorPort(false, PluginStringLabel.Desc, signalNumber));
                }
                // Channel names for plugins and data model
                UpdateTextValue(moduleChannel, "Configuration\\GlobalConfiguration\\Name", defaultText.LookupChannel(PluginStringLabel.Name, moduleChannel.ChannelNo));
                // The same channel-name text goes into both GlobalConfiguration\Name and
                // Info\DefaultName.
                UpdateTextValue(moduleChannel, "Info\\DefaultName", defaultText.LookupChannel(PluginStringLabel.Name, moduleChannel.ChannelNo));
                UpdateTextValue(moduleChannel, "Info\\Description", defaultText.LookupChannel(PluginStringLabel.Desc, moduleChannel.ChannelNo));
            }

            #endregion
        }

        /// <summary>
        /// Returns true only when the value exists, currently holds a string, and was overwritten.
        /// A null targetText leaves the value unchanged. The callers here ignore the result.
        /// </summary>
        private static bool UpdateTextValue(ISubBlock block, string valueName, string targetText)
        {
            IConsistentValue textValue;
            if (block != null && valueName != null && targetText != null &&
                block.ConfigData.TryGetValue(valueName, out textValue) && textValue.Value is string)
            {
                ((IConsistentValueInternal)textValue).SetValue(targetText);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Same rule as the block overload, but the value is looked up in the port's Properties
        /// instead of ConfigData.
        /// </summary>
        private static bool UpdateTextValue(IPort port, string valueName, string targetText)
        {
            IConsistentValue textValue;
            if (port != null && valueName != null && targetText != null &&
                port.Properties.TryGetValue(valueName, out textValue) && textValue.Value is string)
            {
                ((IConsistentValueInternal)textValue).SetValue(targetText);
                return true;
            }
            return false;

        }

        /// <summary>
        /// Only the exact, case-sensitive scope "Mounting" reads the InOutCircuit file; every other
        /// scope, including the inversion table, reads the Configuration file.
        /// </summary>
        private static FileType ExtractFileType(string parameterScope)
        {
            if (parameterScope == "Mounting")
            {
                return FileType.InOutCircuit;
            }
            else
            {
                return FileType.Configuration;
            }
        }

        /// <summary>
        /// The name is the identifier, then the file type name, then a variant suffix for any
        /// variant other than 1. With identifier X and Configuration, variant 1 gives
        /// "XConfiguration.xml" and variant 2 gives "XConfigurationVariant2.xml". A null identifier
        /// concatenates as empty, so the name becomes "Configuration.xml".
        /// </summary>
        private string ComposeXmlFilePath(FileType fileType, UInt32 variantNo)
        {
            string fileName = identifier + fileType.ToString();
            if (variantNo == 1)
            {
                fileName += ".xml";
            }
            else
            {
                fileName += "Variant" + variantNo.ToString(NumberFormatInfo.InvariantInfo) + ".xml";
            }

            // A null path makes GenerateRootNode return null.
            return AssemblyLoader.GetFullPathForFilename(fileName);
        }

        /// <summary>
        /// Ties file selection, cached loading and scope lookup together. A corrupt file raises a
        /// DataModelFactoryException, which is reported as a CorruptXmlFileFound message carrying
        /// the identifier, and the method then returns null instead of throwing.
        /// </summary>
        private IConsistentNode GenerateRootNode(string parameterScope, UInt32 variantNo)
        {
            if (parameterScope == null) return null;

            FileType fileType = ExtractFileType(parameterScope);
            string xmlFilePath = ComposeXmlFilePath(fileType, variantNo);
            if (xmlFilePath == null) return null;

            // Starts as an empty array so that the failure path falls through to a lookup that
            // finds nothing and yields null.
            IConsistentElement[] elements = new IConsistentElement[0];
            try
            {
                elements = DataFileCache.ProvideFileContent(xmlFilePath);
            }
            catch (DataModelFactoryException)
            {
                using (MessageWrapper msg = new MessageWrapper(
                    MessageHandlerConstants.mainModuleNo,
                    MessageHandlerConstants.subModuleNo,
                    MessageHandlerConstants.moduleString))
                {
                    msg.Submit(new CorruptXmlFileFound(identifier));
                }
            }
            if (elements == null)
            {
                return null;
            }

            return FindConsistentElement<IConsistentNode>(elements, parameterScope);
        }

        /// <summary>
        /// Scans the top-level elements in order and returns the first of the requested type. A
        /// match is either an element whose name equals the full path, or an element named like the
        /// path's root that contains the relative path. An empty path or null collection gives the
        /// default value.
        /// </summary>
        private static InterfaceType FindConsistentElement<InterfaceType>(ICollection<IConsistentElement> elements, string path)
        {
            if (elements == null || string.IsNullOrEmpty(path))
            {
                return default(InterfaceType);
            }

            ParameterScope scope = new ParameterScope(path);
            foreach (IConsistentElement element in elements)
            {
                if ((element.Name == scope.FullPath) && (element is InterfaceType))
                {
                    return (InterfaceType)element;
                }
                else
                {
                    IConsistentNode consistentRootNode = element as IConsistentNode;
                    IConsistentElement consistentElement;
                    if (element.Name == scope.Root
                        && consistentRootNode != null
                        && consistentRootNode.TryGetElement(scope.RelativePath, out consistentElement)
                        && consistentElement is InterfaceType)
                    {
                        return (InterfaceType)consistentElement;
                    }
                }
            }

            return default(InterfaceType);
        }

        /// <summary>
        /// Stamps the Configuration node of the block, of each channel, and of each channel's
        /// module ports with the matching entry from the migrate table. Ports that belong directly
        /// to the module are not visited. pluginMigrateTable is dereferenced, so it must not be
        /// null.
        /// </summary>
        public static void UpdateConfigMigrateVersion(IGeneralConfigBlock generalConfigBlock, PluginMigrateTable pluginMigrateTable)
        {
            if (generalConfigBlock == null)
                return;

            SetDataModelVersion(pluginMigrateTable.ConfigOfModule, generalConfigBlock.ConfigData, "Configuration");

            IModuleBlock moduleBlock = generalConfigBlock as IModuleBlock;
            if (moduleBlock != null)
            {
                foreach (IModuleChannel channel in moduleBlock.Channels)
                {
                    SetDataModelVersion(pluginMigrateTable.ConfigOfChannel, channel.ConfigData, "Configuration");

                    foreach (IModulePort port in channel.ModulePorts)
                    {
                        SetDataModelVersion(pluginMigrateTable.ModulePortConfigOfModule, port.Properties, "Configuration");
                    }
                }
            }
        }

        /// <summary>
        /// Does nothing when the node is missing or is not a version node; existing plain nodes are
        /// not converted here.
        /// </summary>
        private static void SetDataModelVersion(NodeMigrateInfo nodeMigrateInfo, IConsistentNode rootNode, string nodeName)
        {
            IConsistentNode node;

            if (rootNode.TryGetNode(nodeName, out node))
            {
                IConsistentVersionNode versionNode = node as IConsistentVersionNode;
                if (versionNode != null)
                {
                    versionNode.Version = nodeMigrateInfo.Version;
                    versionNode.MigrateId = nodeMigrateInfo.MigrateID;
                }
            }
        }

        /// <summary>
        /// Linear search that returns the first inversion entry with the same slot and pin, or
        /// null.
        /// </summary>
        private static IConsistentSignalInversionAccess FindSignalInversionAccessValue(ICollection<IConsistentElement> elements, uint slot, uint slotPinNumber)
        {
            if (elements == null)
            {
                return null;
            }

            foreach (IConsistentElement element in elements)
            {
                IConsistentSignalInversionAccess access = element as IConsistentSignalInversionAccess;
                if (access != null && access.Slot == slot && access.SlotPinNumber == slotPinNumber)
                {
                    return access;
                }
            }

            return null;
        }

        /// <summary>
        /// Splits the path on backslashes, drops empty segments, and creates each missing level as
        /// a plain node, returning the deepest one. For example, "Setup\A" reuses or adds Setup
        /// under rootNode, then A under Setup. An empty path returns rootNode itself. subNodePath
        /// must not be null.
        /// </summary>
        private static IConsistentNode EnsureSubNode(IConsistentNode rootNode, string subNodePath)
        {
            string[] subPaths = subNodePath.Split(new char[]{'\\'}, StringSplitOptions.RemoveEmptyEntries);

            int pathLevel = subPaths.Length;
            IConsistentNode subNode = rootNode;
            if (pathLevel > 0)
            {
                if (!rootNode.TryGetNode(subPaths[0], out subNode))
                {
                    subNode = new ConsistentNode(subPaths[0]);
                    rootNode.Add(subNode);
                }
                if (pathLevel > 1)
                {
                    subNode = EnsureSubNode(subNode, string.Join("\\", subPaths, 1, pathLevel - 1));
                }
            }

            return subNode;
        }

        /// <summary>
        /// Like EnsureSubNode, but only the last segment is created as a version node, and it is
        /// stamped with migrateId and version. An existing plain node at the last level is wrapped
        /// in a new version node that replaces it in its parent. If the node has no parent, the
        /// wrapper is returned without being attached. An empty path returns rootNode without
        /// stamping.
        /// </summary>
        private static IConsistentNode EnsureVersionSubNode(IConsistentNode rootNode, string subNodePath, string migrateId, int version)
        {
            string[] subPaths = subNodePath.Split(new char[] { '\\' }, StringSplitOptions.RemoveEmptyEntries);

            int pathLevel = subPaths.Length;
            IConsistentNode subNode = rootNode;
            if (pathLevel > 0)
            {
                if (!rootNode.TryGetNode(subPaths[0], out subNode))
                {
                    // A new last-level node is created as a version node with just its name; its
                    // id and version are set in the block below.
                    if (pathLevel == 1)
                        subNode = new ConsistentVersionNode(subPaths[0]);
                    else
                        subNode = new ConsistentNode(subPaths[0]);

                    rootNode.Add(subNode);
                }
                if (pathLevel > 1)
                {
                    subNode = EnsureVersionSubNode(subNode, string.Join("\\", subPaths, 1, pathLevel - 1), migrateId, version);
                }
            }

            // pathLevel equals 1 only in the call that handles the last segment, so stamping
            // happens once per path.
            if(pathLevel == 1 && subNode != null)
            {
                IConsistentNode parentNode = subNode.Parent as IConsistentNode;
                IConsistentVersionNode versionNode = subNode as IConsistentVersionNode;
                if(versionNode != null)
                {
                    versionNode.MigrateId = migrateId;
                    versionNode.Version = version;
                }
                else
                {
                    // The existing node must be a ConsistentNode for this cast; the wrapper takes
                    // over its content along with the version and id.
                    versionNode = new ConsistentVersionNode((ConsistentNode)subNode, version, migrateId);

                    if (parentNode != null)
                    {
                        parentNode.Remove(subNode);
                        parentNode.Add(versionNode);
                    }
                }

                subNode = versionNode;
            }

            return subNode;
        }
    } // End of class PluginDataManager
}

#pragma warning restore 1591
