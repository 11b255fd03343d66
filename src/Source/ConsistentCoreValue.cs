//  Implements "Consistent" CoreValue parameter classes  

#region Using directives

using torneTec.HostCoreServer;
using torneTec.HostCoreServer.DataModelActions;
using torneTec.HostCoreServer.HWSystem;
using System;
using torneTec.HostCoreServer.HWSystem.Plugin;
#endregion

#region CR

namespace torneTec.HostCoreServer.HWSystem.Plugin
{
    /// <summary>
    /// Representation of a RapidPro memory access as "ConsistentValue"
    /// </summary>
    /// <typeparam name="UserType">Type of the user interpretation of the memory content</typeparam>
    /// <typeparam name="HardwareType">Type of the memory content</typeparam>
    public class ConsistentCoreValue<UserType, HardwareType> : ConsistentValue, IConsistentCoreValue<UserType, HardwareType>, ICoreValue
    {
        #region Attributes

        /// <summary>
        /// RapidPro memory location
        /// </summary>
        RapidProMemoryBlockLocation location;

        /// <summary>
        /// cell batch
        /// </summary>
        uint cellBatch;

        /// <summary>
        /// modifier function to pack the setup value into the RapidPro memory
        /// </summary>        
        ModifyMethod<UserType, HardwareType> packModifier;

        /// <summary>
        /// modifier function to tidy the setup value from the RapidPro memory
        /// </summary>        
        ModifyMethod<HardwareType, UserType> tidyModifier;


        /// <summary>
        /// action handler in case of a read-only parameter
        /// </summary>        
        EventHandler<ActionEventArgs> forceReadOnlyAction;

        #endregion

        #region Initialization

        /// <summary>
        /// Constructor
        /// </summary>       
        /// <param name="name">name identifier of the parameter</param>
        /// <param name="unit">unit the parameter value is given in.</param>
        /// <param name="enabled">value, if element is selectable</param>
        /// <param name="readOnly">flag indicating a read-only parameter</param>
        /// <param name="value">initial value of the parameter</param>
        /// <param name="range">the range of the initial value</param>
        /// <param name="location">the location in the ControlDesk memory area</param>
        /// <param name="cellBatch">size of the cell batch for this entry</param>
        /// <param name="packModifier">memory content modifier to pack the setup value into the RapidPro memory</param>
        /// <param name="tidyModifier">memory content modifier to tidy the setup value from the RapidPro memory</param>        
        [DataModelFactoryConstructor]
        public ConsistentCoreValue(string name, string unit, bool enabled, bool readOnly, object value, IRange range,
                                    RapidProMemoryBlockLocation location, uint cellBatch,
                                    ModifyMethod<UserType, HardwareType> packModifier, ModifyMethod<HardwareType, UserType> tidyModifier)
            : base(name, unit, enabled, readOnly, value, range)
        {
            this.location = location;
            this.cellBatch = cellBatch;

            this.packModifier = packModifier;
            this.tidyModifier = tidyModifier;

            // The handler is kept in a field so that ForceReadOnlyFlag can unsubscribe it and
            // Duplicate can recognise and skip it.
            this.forceReadOnlyAction = OnReadOnlyChanged;

            // Only read-only values subscribe the handler, so a writable value never has its reads
            // forced to read-only.
            if (readOnly)           // read-only initialization
            {
                // The handler casts the arguments with 'as', so it expects
                // ReadOnlyReadActionEventArgs; any other argument type makes the cast yield null
                // and the assignment throw.
                this.ActionEvent += forceReadOnlyAction;                
            }
        }

        /// <summary>
        /// read-only handling
        /// </summary>
        /// <param name="sender">The generator of the event</param>
        /// <param name="e">Event arguments</param>
        [Action(ActionTarget.Read)]
        private void OnReadOnlyChanged(object sender, ActionEventArgs e)
        {
            (e as ReadOnlyReadActionEventArgs).ReadOnly = true;           

            return;
        }
        #endregion

        #region Properties

        /// <summary>
        /// RapidPro memory location
        /// </summary>
        public RapidProMemoryBlockLocation Location
        {
            // Duplicate and ShallowCopy build a new location from these fields, so later changes
            // here do not move existing copies.
            get {return this.location;}
            set {this.location = value;}
        }

        /// <summary>
        /// cell batch
        /// </summary>
        public uint CellBatch
        {
            get {return this.cellBatch;}
            set {this.cellBatch = value;}
        }
        #endregion

        #region Methods

        /// <summary>
        /// Create a copy of the current element.
        /// </summary>
        /// <returns>Copy of the current element</returns>
        /// <remarks>Use this method only for creating new grid cells in the model browser starting at the origin location
        /// of the underlying memory block.</remarks>
        public ICoreMemoryAllocation Duplicate()
        {
            // A placement of zero keeps the same Start, so the copy overlays the original cells.
            return Duplicate(0);
        }

        /// <summary>
        /// Create a copy of the current element with relative placement in the memory.
        /// </summary>
        /// <param name="relativePlacement">Relative memory placement depending on the cell batch size.</param>
        /// <returns>Copy of the current element</returns>
        public ICoreMemoryAllocation Duplicate(int relativePlacement)
        {
            // The offset moves in whole cell batches in either direction; int times uint is
            // evaluated as long before the cast back to uint. Example: Start 64, cellBatch 8,
            // placement 2 gives 80, and placement -1 gives 56.
            RapidProMemoryBlockLocation placement = new RapidProMemoryBlockLocation(this.location.Slot, this.location.Region,
                                                                                    (uint)((long)this.location.Start + relativePlacement * this.cellBatch));

            // Passing ReadOnly makes the copy's constructor subscribe its own read-only handler,
            // bound to the copy.
            ICoreMemoryAllocation copy = new ConsistentCoreValue<UserType, HardwareType>(this.Name, this.Unit, this.Enabled, this.ReadOnly,
                                                            this.Value, this.Range, placement, this.cellBatch, this.packModifier, this.tidyModifier);

            // Checks are cloned against the copy so they validate the copy's value, not the
            // original's.
            foreach (ICheck check in Checks)
            {
                copy.AddCheck(((CheckBase)check).Clone(copy));
            }

            // The original's read-only handler is skipped because the copy already has its own.
            // Copying it would register it twice, and since it is bound to the original, the
            // copy's ForceReadOnlyFlag(false) could not remove it.
            foreach(EventHandler<ActionEventArgs> action in Actions.Values)
            {
                if (action != this.forceReadOnlyAction)
                {
                    copy.ActionEvent += action;
                }            
            }
                        
            ConsistentCoreValue<UserType, HardwareType> helper = copy as ConsistentCoreValue<UserType, HardwareType>;

            if (helper.ReadOnly)
            {
                helper.forceReadOnlyAction = helper.OnReadOnlyChanged;
            }
            
            return copy;
        }

        /// <summary>
        /// Create an equal copy of the current element.
        /// </summary>
        /// <returns>Copy of the current element</returns>
        public ICoreMemoryAllocation ShallowCopy()
        {
            // Same location as the original. Only checks are carried over; other action handlers
            // are not copied, unlike in Duplicate.
            RapidProMemoryBlockLocation placement = new RapidProMemoryBlockLocation(this.location.Slot, this.location.Region, this.location.Start);

            ICoreMemoryAllocation copy = new ConsistentCoreValue<UserType, HardwareType>(this.Name, this.Unit, this.Enabled, this.ReadOnly,                                                            
                                                            this.Value, this.Range, placement,this.cellBatch, this.packModifier, this.tidyModifier);

            foreach (ICheck check in Checks)
            {
                copy.AddCheck(((CheckBase)check).Clone(copy));
            }

            return copy;
        }

        #endregion

        #region ICoreParameterInformation Members

        /// <summary>
        /// Sets or gets the core value type of a certain value
        /// </summary>
        public ConsistentCoreValueType ValueType
        {
            // The generic pair is mapped to an enum that PluginAssistance switches on to pick the
            // typed cast. Scalar user types map to a single byte or a byte array, array user types
            // only to byte arrays, and Boolean has no scalar-to-array variant.
            get
            {
                if (typeof(UserType) == typeof(Int32) && typeof(HardwareType) == typeof(Byte))
                {
                    return ConsistentCoreValueType.CoreValueInt32ToByte;
                }
                else if (typeof(UserType) == typeof(Int32) && typeof(HardwareType) == typeof(Byte[]))
                {
                    return ConsistentCoreValueType.CoreValueInt32ToByteArray;
                }
                else if (typeof(UserType) == typeof(Int32[]) && typeof(HardwareType) == typeof(Byte[]))
                {
                    return ConsistentCoreValueType.CoreValueInt32ArrayToByteArray;
                }
                else if (typeof(UserType) == typeof(Double) && typeof(HardwareType) == typeof(Byte))
                {
                    return ConsistentCoreValueType.CoreValueDoubleToByte;
                }
                else if (typeof(UserType) == typeof(Double) && typeof(HardwareType) == typeof(Byte[]))
                {
                    return ConsistentCoreValueType.CoreValueDoubleToByteArray;
                }
                else if (typeof(UserType) == typeof(Double[]) && typeof(HardwareType) == typeof(Byte[]))
                {
                    return ConsistentCoreValueType.CoreValueDoubleArrayToByteArray;
                }
                else if (typeof(UserType) == typeof(String) && typeof(HardwareType) == typeof(Byte))
                {
                    return ConsistentCoreValueType.CoreValueStringToByte;
                }
                else if (typeof(UserType) == typeof(String) && typeof(HardwareType) == typeof(Byte[]))
                {
                    return ConsistentCoreValueType.CoreValueStringToByteArray;
                }
                else if (typeof(UserType) == typeof(String[]) && typeof(HardwareType) == typeof(Byte[]))
                {
                    return ConsistentCoreValueType.CoreValueStringArrayToByteArray;
                }
                else if (typeof(UserType) == typeof(UInt64) && typeof(HardwareType) == typeof(Byte))
                {
                    return ConsistentCoreValueType.CoreValueUInt64ToByte;
                }
                else if (typeof(UserType) == typeof(UInt64) && typeof(HardwareType) == typeof(Byte[]))
                {
                    return ConsistentCoreValueType.CoreValueUInt64ToByteArray;
                }
                else if (typeof(UserType) == typeof(UInt64[]) && typeof(HardwareType) == typeof(Byte[]))
                {
                    return ConsistentCoreValueType.CoreValueUInt64ArrayToByteArray;
                }
                else if (typeof(UserType) == typeof(Boolean) && typeof(HardwareType) == typeof(Byte))
                {
                    return ConsistentCoreValueType.CoreValueBoolToByte;
                }
                else if (typeof(UserType) == typeof(Boolean[]) && typeof(HardwareType) == typeof(Byte[]))
                {
                    return ConsistentCoreValueType.CoreValueBoolArrayToByteArray;
                }
                // Any other type pair gives None, and packing and tidying then return false
                // without touching memory or value.
                return ConsistentCoreValueType.None;
            }
        }

        /// <summary>
        /// forcing a new name
        /// </summary>
        /// <param name="name">new name</param>
        public void ForceName(string name)
        {
            SetName(name);
        }

        /// <summary>
        /// forcing a new value
        /// </summary>
        /// <typeparam name="ValueType">the type of the new value</typeparam>
        /// <param name="newValue">the new value</param>
        public void ForceValue<ValueType>(ValueType newValue)
        {
            ((IConsistentValueInternal)this).SetValue(newValue);
            return;
        }

        /// <summary>
        /// forcing read-only flag
        /// </summary>
        /// <param name="flag">new value for the read-only flag</param>
        public void ForceReadOnlyFlag(bool flag)
        {
            // Nothing happens when the flag already matches, so the handler is never subscribed
            // twice or removed when absent.
            if (flag != this.ReadOnly)
            {                
                if (flag)           // read-only initialization
                {                    
                    // The handler stays subscribed exactly while ReadOnly is true: the flag is set
                    // before subscribing and the handler is removed before clearing it.
                    this.ReadOnly = flag;
                    this.ActionEvent += forceReadOnlyAction;
                }
                else
                {
                    this.ActionEvent -= forceReadOnlyAction;
                    this.ReadOnly = flag;
                }
            }

            return;
        }

        /// <summary>
        /// method to modify the content of a a byte array prior sending them into the memory
        /// </summary>
        public ModifyMethod<UserType, HardwareType> PackModifier
        {
            get {return this.packModifier;}
        }

        /// <summary>
        /// Gets the method to modify the content of a byte array which has been tidied from the memory.
        /// </summary>
        public ModifyMethod<HardwareType, UserType> TidyModifier
        {
            get { return this.tidyModifier; }
        }

        #endregion
    }
}
#endregion
