#region Using Directives

using torneTec.HostCoreServer;
using torneTec.HostCoreServer.HWSystem.Plugin;
#endregion

#region CR
namespace torneTec.HostCoreServer.HWSystem.Plugin
{
    /// <summary>
    /// Implements IConsistentSignalInversionAccess interface
    /// </summary>
    public class ConsistenSignalInversionAccess : ConsistentValue, IConsistentSignalInversionAccess
    {
        /// <summary>
        /// Slot and pin number are set once in the constructor and only exposed through getters, so
        /// they cannot change afterwards.
        /// </summary>
        private uint slot;
        private uint slotPinNumber;
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="name">Channel name.</param>
        /// <param name="value">Initial value.</param>
        /// <param name="slot">Slot.</param>
        /// <param name="slotPinNumber">Slot pin number.</param>
        [DataModelFactoryConstructor]
        public ConsistenSignalInversionAccess(string name, object value, uint slot, uint slotPinNumber)
            : base(name, string.Empty, true, true, value, null)
        {
            // The base is built with an empty unit, enabled and read-only set, and no range.
            this.slot = slot;
            this.slotPinNumber = slotPinNumber;
        }
        #region IConsistentSignalInversionAccess Members

        /// <summary>
        /// Gets the slot
        /// </summary>
        public uint Slot
        {
            get { return this.slot; }
        }

        /// <summary>
        /// Gets the slot pin number
        /// </summary>
        public uint SlotPinNumber
        {
            get { return this.slotPinNumber; }
        }

        #endregion
    }
}
#endregion
