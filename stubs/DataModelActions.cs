// Stands in for the HCS framework: the actions that the data model runs on its values.

using System;

namespace torneTec.HostCoreServer.DataModelActions
{
    /// <summary>
    /// When an action runs.
    /// </summary>
    public enum ActionTarget
    {
        /// <summary>
        /// When the working layer reads the value.
        /// </summary>
        Read,

        /// <summary>
        /// When the working layer gets the value.
        /// </summary>
        Get
    }

    /// <summary>
    /// Says when an action handler runs.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method)]
    public sealed class ActionAttribute : Attribute
    {
        private ActionTarget target;

        /// <summary>
        /// Marks an action handler for this target.
        /// </summary>
        public ActionAttribute(ActionTarget target)
        {
            this.target = target;
        }

        /// <summary>
        /// Gets when the handler runs.
        /// </summary>
        public ActionTarget Target
        {
            get { return this.target; }
        }
    }

    /// <summary>
    /// The arguments of an action.
    /// </summary>
    public class ActionEventArgs : EventArgs
    {
    }

    /// <summary>
    /// The arguments of a Read action, which may make the working value read-only.
    /// </summary>
    public class ReadOnlyReadActionEventArgs : ActionEventArgs
    {
        private bool readOnly;

        /// <summary>
        /// Creates the arguments with the working value's read-only state.
        /// </summary>
        public ReadOnlyReadActionEventArgs(bool readOnly)
        {
            this.readOnly = readOnly;
        }

        /// <summary>
        /// Gets or sets whether the working value is read-only.
        /// </summary>
        public bool ReadOnly
        {
            get { return this.readOnly; }
            set { this.readOnly = value; }
        }
    }
}
