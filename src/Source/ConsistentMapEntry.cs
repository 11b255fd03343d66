#region Using Directives

using torneTec.HostCoreServer;
using torneTec.HostCoreServer.HWSystem.Plugin;
#endregion

#region CR
namespace torneTec.HostCoreServer.HWSystem.Plugin
{
    /// <summary>
    /// Implements IConsistentMapEntry interface
    /// </summary>
    public class ConsistentMapEntry : ConsistentValue, IConsistentMapEntry
    {
        /// <summary>
        /// autogeneration flag
        /// </summary>
        private bool autogenerate;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="name">Channel name.</param>
        /// <param name="value">Style.</param>
        /// <param name="autogenerate">Enable/Disable autogeneration.</param>
        [DataModelFactoryConstructor]
        public ConsistentMapEntry(string name, string value, bool autogenerate)
            : base(name, string.Empty, true, true, value, null)
        {
            // The base is built with an empty unit, enabled and read-only set, and no range; the
            // channel is the element name and the style is the base value.
            this.autogenerate = autogenerate;
        }

        #region IConsistentMapEntry

        /// <summary>
        /// Gets configured Channel.
        /// </summary>
        public string Channel
        {
            get { return Name; }
        }

        /// <summary>
        /// Gets configured Style.
        /// </summary>
        public string Style
        {
            // The constructor takes the style as a string, so this cast holds as long as the base
            // value is not replaced by another type.
            get { return (string)base.Value; }
        }

        /// <summary>
        /// Gets enable status.
        /// </summary>
        public bool AutoGenerate
        {
            get { return this.autogenerate; }
        }
        #endregion
    }
}
#endregion
