/*
 * Looks up default display texts for channels, front pins, connector ports and rear signals in a
 * resource manager. Each resource key is built from a type keyword, a label, an index and a signal
 * sense, joined by underscores. Channel and front-pin lookups always use the Idle sense.
 * Rear-signal lookups use the given sense and may add an SU marker for single units. Module
 * variants use the ModPinFront and ModSigRear keywords instead.
 */
using System.Globalization;
using System.Resources;
using torneTec.HostCoreServer.SystemConfiguration;

namespace torneTec.HostCoreServer.HWSystem.Plugin {
    internal class PluginDefaultText {
        private ResourceManager resource;
        public PluginDefaultText(ResourceManager resourceManager) {
            this.resource = resourceManager;
        }
        public string LookupChannel(PluginStringLabel label, uint index) {
            return this.LookupKey(ChannelKey, label.ToString(), index, SignalSenseIdle);
        }
        public string LookupPinFront(bool moduleSpec, PluginStringLabel label, uint index) {
            if (moduleSpec == false) {
                return this.LookupKey(PinFrontKey, label.ToString(), index, SignalSenseIdle);
            } else {
                return this.LookupKey(ModulePinFrontKey, label.ToString(), index, SignalSenseIdle);
            }
        }
        public string LookupConnectorPort(bool moduleSpec, PluginStringLabel label, uint index) {
            // Connector ports share the pin-front keys, so both give the same text for the same
            // arguments.
            return this.LookupPinFront(moduleSpec, label, index);
        }
        public string LookupSigRear(bool moduleSpec, PluginStringLabel label, uint index, PluginSignalSense sense, bool isSingleUnit) {
            // The SU marker is joined to the keyword itself. A single-unit module lookup with
            // label text L and index 2 builds ModSigRearSU_L_2_ followed by the sense text.
            string sizeIndicator = isSingleUnit == true ? SingleUnitKey : "";
            if (moduleSpec == false) {
                return this.LookupKey(SigRearKey + sizeIndicator, label.ToString(), index, sense.ToString());
            } else {
                return this.LookupKey(ModuleSigRearKey + sizeIndicator, label.ToString(), index, sense.ToString());
            }
        }
        public string LookupModuleSignal(bool moduleSpec, PluginStringLabel label, uint index, SignalDirection signalDirection, PortType portType, bool isSingleUnit) {
            if (portType == PortType.Digital) {
                if (signalDirection == SignalDirection.Input) {
                    return this.LookupSigRear(moduleSpec, label, index, PluginSignalSense.DigIn, isSingleUnit);
                } else {
                    return this.LookupSigRear(moduleSpec, label, index, PluginSignalSense.DigOut, isSingleUnit);
                }
            } else if (portType == PortType.Analog) {
                return this.LookupSigRear(moduleSpec, label, index, PluginSignalSense.Analog, isSingleUnit);
            } else {
                // Port types other than digital and analog have no key scheme and yield null.
                return null;
            }
        }
        const string ChannelKey = "Channel";
        const string ModulePinFrontKey = "ModPinFront";
        const string ModuleSigRearKey = "ModSigRear";
        const string PinFrontKey = "PinFront";
        const string SigRearKey = "SigRear";
        const string SignalSenseIdle = "Idle";
        const string SingleUnitKey = "SU";
        public string LookupKey(string keyword) {
            // ResourceManager.GetString returns null when no resource has this name, so unknown
            // keys come back as null.
            return this.resource.GetString(keyword);
        }
        public string LookupKey(string type, string label, uint index, string sense) {
            // The index is formatted with the invariant culture so that the key does not change
            // with the current thread's culture.
            return this.LookupKey(type + "_" + label + "_" + index.ToString(NumberFormatInfo.InvariantInfo) + "_" + sense);
        }
    }
}
