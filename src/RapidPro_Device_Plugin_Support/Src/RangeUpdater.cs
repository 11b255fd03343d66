/*
 * Attaches a value range to a data-model parameter and reapplies it whenever the parameter raises
 * its action event. The update is either built in, keeping the selected item's position across
 * item lists, or supplied by the caller along with dependency objects. Initialize builds the
 * updater, which subscribes itself to the parameter's ActionEvent, and then runs the update once
 * right away with no working value.
 */
using System;
using System.Collections.Generic;
using torneTec.HostCoreServer;
using torneTec.HostCoreServer.DataModelActions;
using System.Diagnostics.CodeAnalysis;

namespace torneTec.HostCoreServer.HWSystem.Plugin {
    /// <summary>
    /// Range updater class
    /// </summary>
    internal class RangeUpdater<valueType> {
        private RangeUpdateMethod updateMethod;

        private IRange range;
        /// <summary>
        /// These are passed unchanged to the custom update method; the built-in update ignores
        /// them.
        /// </summary>
        private object[] dependencies;

        /// <summary>
        /// Registers a range updater at the parameter and applies the new range.
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA1806:DoNotIgnoreMethodResults", Justification="The RangeUpdater enters itself into the datamodel node.")]
        public static void Initialize(IConsistentValue parameter, IRange newRange) {
            new RangeUpdater<valueType>(parameter, newRange).updateMethod(parameter, null, newRange, null);
        }
        /// <summary>
        /// Registers a range updater with a custom update method at the parameter and applies the new range.
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA1806:DoNotIgnoreMethodResults", Justification="The RangeUpdater enters itself into the datamodel node.")]
        public static void Initialize(IConsistentValue parameter, RangeUpdateMethod customUpdateMethod, object[] dependencies, IRange newRange) {
            if (parameter == null) {
                return;
            }
            new RangeUpdater<valueType>(parameter, customUpdateMethod, dependencies, newRange).updateMethod(parameter, null, newRange, dependencies);
        }

        private RangeUpdater(IConsistentValue parameter, IRange newRange) {
            if (parameter == null) {
                return;
            }
            this.updateMethod = UpdateRange;
            this.range = newRange;
            // The handler delegate references this instance, which keeps it reachable for as long
            // as the parameter holds the subscription.
            parameter.ActionEvent += ActionEvent;
        }
        private RangeUpdater(IConsistentValue parameter, RangeUpdateMethod customUpdateMethod, object[] dependencies, IRange newRange) {
            if (parameter == null) {
                return;
            }
            this.updateMethod = customUpdateMethod;
            this.range = newRange;
            this.dependencies = dependencies;
            parameter.ActionEvent += ActionEvent;
        }

        [ActionAttribute(ActionTarget.Get)]
        private void ActionEvent(object sender, ActionEventArgs e) {
            if (sender == null) {
                return;
            }
            IWorkingValue workingParameter = sender as IWorkingValue;
            // Only senders that are working values trigger an update. The update method receives
            // both the working value and the consistent element behind it.
            if (workingParameter != null && this.range != null) {
                IConsistentValue parameter = (IConsistentValue)workingParameter.ConsistentElement;
                this.updateMethod(parameter, workingParameter, this.range, this.dependencies);
            }
        }
        private static void UpdateRange(IConsistentValue parameter, IWorkingValue workingParameter, IRange newRange, object[] dependencies) {
            if (parameter == null) {
                return;
            }
            if (newRange == null) {
                return;
            }
            // When the old and new ranges are both item lists of valueType, the value keeps its
            // position. With old list [a, b, c] holding b (index 1) and new list [x, y], the value
            // becomes y. If the index is past the end of the new list, or either range is not an
            // item list, the value stays as it is and only the range is replaced.
            ItemRange<valueType> oldRange = parameter.Range as ItemRange<valueType>;
            ItemRange<valueType> range = newRange as ItemRange<valueType>;
            if (oldRange != null && range != null) {
                int index = oldRange.List.IndexOf((valueType)parameter.Value);
                if (index >= 0 && index < range.List.Count) {
                    ((IConsistentValueInternal)parameter).SetValue(range.List[index]);
                    if (workingParameter != null) {
                        ((IWorkingValueInternal)workingParameter).SetValue(range.List[index]);
                    }
                }
            }
            // The range is assigned last because the old list must be read first to find the
            // value's index.
            parameter.Range = newRange;
        }
    }
}
