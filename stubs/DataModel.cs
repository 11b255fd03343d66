// Stands in for the HCS framework: the data model tree of the HostCoreServer, with only what the DS1634 plug-in calls.

using System;
using System.Collections;
using System.Collections.Generic;
using torneTec.HostCoreServer.DataModelActions;

namespace torneTec.HostCoreServer
{
    /// <summary>
    /// An element of the data model tree: a node or a value.
    /// </summary>
    public interface IConsistentElement
    {
        /// <summary>
        /// Gets the name of the element.
        /// </summary>
        string Name { get; }

        /// <summary>
        /// Gets or sets the node that holds the element.
        /// </summary>
        IConsistentNode Parent { get; set; }

        /// <summary>
        /// Adds a consistency check to the element.
        /// </summary>
        void AddCheck(ICheck check);
    }

    /// <summary>
    /// A node of the data model tree: a collection of named elements.
    /// </summary>
    public interface IConsistentNode : IConsistentElement, ICollection<IConsistentElement>
    {
        /// <summary>
        /// Finds the element at a backslash path below this node.
        /// </summary>
        bool TryGetElement(string path, out IConsistentElement element);

        /// <summary>
        /// Finds the node at a backslash path below this node.
        /// </summary>
        bool TryGetNode(string path, out IConsistentNode node);

        /// <summary>
        /// Finds the value at a backslash path below this node.
        /// </summary>
        bool TryGetValue(string path, out IConsistentValue value);

        /// <summary>
        /// Tells whether the node holds a child of this name.
        /// </summary>
        bool Contains(string name);

        /// <summary>
        /// Removes the child of this name.
        /// </summary>
        bool Remove(string name);
    }

    /// <summary>
    /// A node that carries the version of its structure for a later migration.
    /// </summary>
    public interface IConsistentVersionNode : IConsistentNode
    {
        /// <summary>
        /// Gets or sets the structure version.
        /// </summary>
        int Version { get; set; }

        /// <summary>
        /// Gets or sets the identifier of the migration that applies to the node.
        /// </summary>
        string MigrateId { get; set; }
    }

    /// <summary>
    /// A value of the data model tree.
    /// </summary>
    public interface IConsistentValue : IConsistentElement
    {
        /// <summary>
        /// Gets the value.
        /// </summary>
        object Value { get; }

        /// <summary>
        /// Gets or sets the range of the value.
        /// </summary>
        IRange Range { get; set; }

        /// <summary>
        /// The actions of the value; each handler's Action attribute says when it runs.
        /// </summary>
        event EventHandler<ActionEventArgs> ActionEvent;

        /// <summary>
        /// Creates the working layer's view of the value.
        /// </summary>
        IWorkingValue CreateWorkingValue();
    }

    /// <summary>
    /// Sets a value past its range and read-only state.
    /// </summary>
    public interface IConsistentValueInternal
    {
        /// <summary>
        /// Sets the value.
        /// </summary>
        void SetValue(object value);
    }

    /// <summary>
    /// The working layer's view of a value.
    /// </summary>
    public interface IWorkingValue
    {
        /// <summary>
        /// Gets whether the value is read-only in the working layer.
        /// </summary>
        bool ReadOnly { get; }

        /// <summary>
        /// Gets the working value.
        /// </summary>
        object Value { get; }

        /// <summary>
        /// Gets the data model element behind the working value.
        /// </summary>
        IConsistentElement ConsistentElement { get; }
    }

    /// <summary>
    /// Sets a working value.
    /// </summary>
    public interface IWorkingValueInternal
    {
        /// <summary>
        /// Sets the working value.
        /// </summary>
        void SetValue(object value);
    }

    /// <summary>
    /// The working layer's view of a node.
    /// </summary>
    public interface IWorkingNode
    {
        /// <summary>
        /// Gets the data model element behind the working node.
        /// </summary>
        IConsistentElement ConsistentElement { get; }

        /// <summary>
        /// Gets the working value of this name.
        /// </summary>
        IWorkingValue GetValue(string name);
    }

    /// <summary>
    /// The range of a value.
    /// </summary>
    public interface IRange
    {
    }

    /// <summary>
    /// A range given by the list of its items.
    /// </summary>
    public class ItemRange<T> : IRange
    {
        private IList<T> list;

        /// <summary>
        /// Creates a range of these items.
        /// </summary>
        public ItemRange(IList<T> list)
        {
            this.list = list;
        }

        /// <summary>
        /// Gets the items of the range.
        /// </summary>
        public IList<T> List
        {
            get { return this.list; }
        }
    }

    /// <summary>
    /// A consistency check of an element.
    /// </summary>
    public interface ICheck
    {
    }

    /// <summary>
    /// The base of the consistency checks.
    /// </summary>
    public abstract class CheckBase : ICheck
    {
        /// <summary>
        /// Copies the check for another element.
        /// </summary>
        public abstract ICheck Clone(IConsistentElement owner);
    }

    /// <summary>
    /// A node of the data model tree.
    /// </summary>
    public class ConsistentNode : IConsistentNode
    {
        private string name;
        private IConsistentNode parent;
        private List<IConsistentElement> elements = new List<IConsistentElement>();
        private List<ICheck> checks = new List<ICheck>();

        /// <summary>
        /// Creates an empty node.
        /// </summary>
        public ConsistentNode(string name)
        {
            this.name = name;
        }

        /// <summary>
        /// Gets the name of the node.
        /// </summary>
        public string Name
        {
            get { return this.name; }
        }

        /// <summary>
        /// Gets or sets the node that holds this node.
        /// </summary>
        public IConsistentNode Parent
        {
            get { return this.parent; }
            set { this.parent = value; }
        }

        /// <summary>
        /// Gets the consistency checks of the node.
        /// </summary>
        public ICollection<ICheck> Checks
        {
            get { return this.checks; }
        }

        /// <summary>
        /// Gets the number of children.
        /// </summary>
        public int Count
        {
            get { return this.elements.Count; }
        }

        /// <summary>
        /// Gets false: children can be added and removed.
        /// </summary>
        public bool IsReadOnly
        {
            get { return false; }
        }

        /// <summary>
        /// Adds a consistency check to the node.
        /// </summary>
        public void AddCheck(ICheck check)
        {
            this.checks.Add(check);
        }

        /// <summary>
        /// Adds a child and makes this node its parent.
        /// </summary>
        public void Add(IConsistentElement item)
        {
            item.Parent = this;
            this.elements.Add(item);
        }

        /// <summary>
        /// Removes all children.
        /// </summary>
        public void Clear()
        {
            this.elements.Clear();
        }

        /// <summary>
        /// Tells whether the node holds this child.
        /// </summary>
        public bool Contains(IConsistentElement item)
        {
            return this.elements.Contains(item);
        }

        /// <summary>
        /// Tells whether the node holds a child of this name.
        /// </summary>
        public bool Contains(string name)
        {
            IConsistentElement element;
            return this.TryGetElement(name, out element);
        }

        /// <summary>
        /// Copies the children into an array.
        /// </summary>
        public void CopyTo(IConsistentElement[] array, int arrayIndex)
        {
            this.elements.CopyTo(array, arrayIndex);
        }

        /// <summary>
        /// Removes this child.
        /// </summary>
        public bool Remove(IConsistentElement item)
        {
            return this.elements.Remove(item);
        }

        /// <summary>
        /// Removes the child of this name.
        /// </summary>
        public bool Remove(string name)
        {
            IConsistentElement element;
            return this.TryGetElement(name, out element) && this.elements.Remove(element);
        }

        /// <summary>
        /// Finds the element at a backslash path below this node.
        /// </summary>
        public bool TryGetElement(string path, out IConsistentElement element)
        {
            element = this;
            foreach (string childName in path.Split(new char[] { '\\' }, StringSplitOptions.RemoveEmptyEntries))
            {
                IConsistentNode node = element as IConsistentNode;
                element = null;
                if (node != null)
                {
                    foreach (IConsistentElement child in node)
                    {
                        if (child.Name == childName)
                        {
                            element = child;
                            break;
                        }
                    }
                }
                if (element == null)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Finds the node at a backslash path below this node.
        /// </summary>
        public bool TryGetNode(string path, out IConsistentNode node)
        {
            IConsistentElement element;
            this.TryGetElement(path, out element);
            node = element as IConsistentNode;
            return node != null;
        }

        /// <summary>
        /// Finds the value at a backslash path below this node.
        /// </summary>
        public bool TryGetValue(string path, out IConsistentValue value)
        {
            IConsistentElement element;
            this.TryGetElement(path, out element);
            value = element as IConsistentValue;
            return value != null;
        }

        /// <summary>
        /// Enumerates the children.
        /// </summary>
        public IEnumerator<IConsistentElement> GetEnumerator()
        {
            return this.elements.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.elements.GetEnumerator();
        }
    }

    /// <summary>
    /// A node that carries the version of its structure for a later migration.
    /// </summary>
    public class ConsistentVersionNode : ConsistentNode, IConsistentVersionNode
    {
        private int version;
        private string migrateId;

        /// <summary>
        /// Creates an empty version node.
        /// </summary>
        public ConsistentVersionNode(string name)
            : base(name)
        {
        }

        /// <summary>
        /// Creates a version node that takes over the name and the children of a node.
        /// </summary>
        public ConsistentVersionNode(ConsistentNode node, int version, string migrateId)
            : base(node.Name)
        {
            foreach (IConsistentElement element in new List<IConsistentElement>(node))
            {
                this.Add(element);
            }
            this.version = version;
            this.migrateId = migrateId;
        }

        /// <summary>
        /// Gets or sets the structure version.
        /// </summary>
        public int Version
        {
            get { return this.version; }
            set { this.version = value; }
        }

        /// <summary>
        /// Gets or sets the identifier of the migration that applies to the node.
        /// </summary>
        public string MigrateId
        {
            get { return this.migrateId; }
            set { this.migrateId = value; }
        }
    }

    /// <summary>
    /// A value of the data model tree.
    /// </summary>
    public class ConsistentValue : IConsistentValue, IConsistentValueInternal
    {
        private string name;
        private string unit;
        private bool enabled;
        private bool readOnly;
        private object value;
        private IRange range;
        private IConsistentNode parent;
        private List<ICheck> checks = new List<ICheck>();
        private Dictionary<ActionTarget, EventHandler<ActionEventArgs>> actions = new Dictionary<ActionTarget, EventHandler<ActionEventArgs>>();

        /// <summary>
        /// Creates a value.
        /// </summary>
        public ConsistentValue(string name, string unit, bool enabled, bool readOnly, object value, IRange range)
        {
            this.name = name;
            this.unit = unit;
            this.enabled = enabled;
            this.readOnly = readOnly;
            this.value = value;
            this.range = range;
        }

        /// <summary>
        /// Creates an enabled, writable value without a range.
        /// </summary>
        public ConsistentValue(string name, string unit, object value)
            : this(name, unit, true, false, value, null)
        {
        }

        /// <summary>
        /// Gets the name of the value.
        /// </summary>
        public string Name
        {
            get { return this.name; }
        }

        /// <summary>
        /// Gets the unit of the value.
        /// </summary>
        public string Unit
        {
            get { return this.unit; }
        }

        /// <summary>
        /// Gets whether the value can be selected.
        /// </summary>
        public bool Enabled
        {
            get { return this.enabled; }
        }

        /// <summary>
        /// Gets whether the value is read-only.
        /// </summary>
        public bool ReadOnly
        {
            get { return this.readOnly; }
            protected set { this.readOnly = value; }
        }

        /// <summary>
        /// Gets the value.
        /// </summary>
        public object Value
        {
            get { return this.value; }
        }

        /// <summary>
        /// Gets or sets the range of the value.
        /// </summary>
        public IRange Range
        {
            get { return this.range; }
            set { this.range = value; }
        }

        /// <summary>
        /// Gets or sets the node that holds the value.
        /// </summary>
        public IConsistentNode Parent
        {
            get { return this.parent; }
            set { this.parent = value; }
        }

        /// <summary>
        /// Gets the consistency checks of the value.
        /// </summary>
        public ICollection<ICheck> Checks
        {
            get { return this.checks; }
        }

        /// <summary>
        /// Gets the action handlers, by the target they run for.
        /// </summary>
        protected IDictionary<ActionTarget, EventHandler<ActionEventArgs>> Actions
        {
            get { return this.actions; }
        }

        /// <summary>
        /// The actions of the value; each handler's Action attribute says when it runs.
        /// </summary>
        public event EventHandler<ActionEventArgs> ActionEvent
        {
            add
            {
                ActionTarget target = ((ActionAttribute)Attribute.GetCustomAttribute(value.Method, typeof(ActionAttribute))).Target;
                EventHandler<ActionEventArgs> handlers;
                this.actions.TryGetValue(target, out handlers);
                this.actions[target] = handlers + value;
            }
            remove
            {
                ActionTarget target = ((ActionAttribute)Attribute.GetCustomAttribute(value.Method, typeof(ActionAttribute))).Target;
                EventHandler<ActionEventArgs> handlers;
                if (this.actions.TryGetValue(target, out handlers))
                {
                    handlers -= value;
                    if (handlers == null)
                    {
                        this.actions.Remove(target);
                    }
                    else
                    {
                        this.actions[target] = handlers;
                    }
                }
            }
        }

        /// <summary>
        /// Adds a consistency check to the value.
        /// </summary>
        public void AddCheck(ICheck check)
        {
            this.checks.Add(check);
        }

        /// <summary>
        /// Creates the working value, which starts with this value's read-only state and runs its Read actions.
        /// </summary>
        public IWorkingValue CreateWorkingValue()
        {
            WorkingValue workingValue = new WorkingValue(this);
            EventHandler<ActionEventArgs> readActions;
            if (this.actions.TryGetValue(ActionTarget.Read, out readActions))
            {
                ReadOnlyReadActionEventArgs arguments = new ReadOnlyReadActionEventArgs(workingValue.ReadOnly);
                readActions(workingValue, arguments);
                workingValue.ReadOnly = arguments.ReadOnly;
            }
            return workingValue;
        }

        void IConsistentValueInternal.SetValue(object value)
        {
            this.value = value;
        }

        /// <summary>
        /// Renames the value.
        /// </summary>
        protected void SetName(string name)
        {
            this.name = name;
        }
    }

    /// <summary>
    /// The working layer's view of a value.
    /// </summary>
    internal class WorkingValue : IWorkingValue, IWorkingValueInternal
    {
        private ConsistentValue consistentValue;
        private bool readOnly;
        private object value;

        public WorkingValue(ConsistentValue consistentValue)
        {
            this.consistentValue = consistentValue;
            this.readOnly = consistentValue.ReadOnly;
            this.value = consistentValue.Value;
        }

        public bool ReadOnly
        {
            get { return this.readOnly; }
            set { this.readOnly = value; }
        }

        public object Value
        {
            get { return this.value; }
        }

        public IConsistentElement ConsistentElement
        {
            get { return this.consistentValue; }
        }

        public void SetValue(object value)
        {
            this.value = value;
        }
    }
}
