// Helper functions to simplify the work with Plugins

#region Using Directives Spezification
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using torneTec.HostCoreServer;
using torneTec.HostCoreServer.HWSystem;
using torneTec.HostCoreServer.HWSystem.Plugin;
#endregion

#region CR

namespace torneTec.HostCoreServer.HWSystem.Plugin
{
    /// <summary>
    /// Implementation of plugin helping routines.
    /// </summary>
    static class PluginAssistance
    {
        /// <summary>
        /// Cumulates a memory raw data byte array out of a setup with core value elements.
        /// </summary>
        /// <param name="setup">Setup containing the core values.</param>
        /// <param name="fillContent">Zero content flag.</param>
        /// <param name="access">Parameter accessibility (read-only or writable).</param>        
        /// <returns>Memory raw data byte array out of a setup with core value elements.</returns>
        public static RapidProMemoryBlock[] CumulateMemory(IConsistentElement setup, bool fillContent, ParameterAccessibility access)
        {
            // The private overload below appends one block per qualifying core value to this list,
            // in depth-first order of the setup tree. The collected blocks are then handed to
            // RapidProMemoryOptimizer, and its result is returned in place of the raw list.
            List<RapidProMemoryBlock> rapidProMemory = new List<RapidProMemoryBlock>();
            CumulateMemory(setup, fillContent, access, rapidProMemory);

            RapidProMemoryOptimizer memoryOptimizer = new RapidProMemoryOptimizer(rapidProMemory.ToArray());

            return memoryOptimizer.GetOptimizedMemory();
        }

        /// <summary>
        /// Cumulates a memory raw data byte array out of a setup with core value elements.
        /// </summary>
        /// <param name="setup">Setup containing the core values.</param>
        /// <param name="fillContent">Zero content flag.</param>
        /// <param name="access">Parameter accessibility (read-only or writable).</param>
        /// <param name="memory">List collecting the memory blocks of the core values.</param>        
        private static void CumulateMemory(IConsistentElement setup, bool fillContent, ParameterAccessibility access, List<RapidProMemoryBlock> memory)
        {
            // Both casts are tried on the same element. Because the core-value branch is tested
            // first, an element that is both a core value and a node is treated as a leaf and its
            // children are not visited. An element that is neither is skipped.
            ICoreMemoryAllocation coreValue = setup as ICoreMemoryAllocation;
            IConsistentNode consistentNode = setup as IConsistentNode;

            if (coreValue != null)
            {
                // A value is included when its working copy is writable, or when the requested
                // access is anything other than ReadWritable. Example: a read-only value is
                // skipped for ReadWritable but included for any other accessibility, while a
                // writable value is always included.
                if (!coreValue.CreateWorkingValue().ReadOnly || access != ParameterAccessibility.ReadWritable)
                {
                    // The buffer is exactly CellBatch bytes and starts zeroed. With fillContent
                    // false, or when packing is not possible, the block is still emitted with
                    // all-zero content at the value's location.
                    byte[] helper = new byte[coreValue.CellBatch];

                    if (fillContent)
                    {
                        // The buffer is passed by ref because the Byte[] pack modifiers receive it
                        // by ref and may replace it; whatever helper refers to afterwards goes
                        // into the block. The bool result is ignored, so an unsupported value type
                        // still yields a zero-filled block.
                        TransformConfigurationParameter(ref helper, setup);
                    }

                    memory.Add(new RapidProMemoryBlock(coreValue.Location, helper));                    
                }
            }
            else if (consistentNode != null)
            {
                // Children are visited in enumeration order, and that order becomes the order of
                // blocks in the list passed to the optimizer.
                foreach(IConsistentElement node in consistentNode)
                {
                    CumulateMemory(node, fillContent, access, memory);
                }
            }
        }

        /// <summary>
        /// Tidies the value of an IConsistent element from the RapidPro memory.
        /// </summary>
        ///<param name="memory">RapidPro memory</param>
        /// <param name="parameter">Parameter to be tidied from the RapidPro memory.</param>        
        /// <returns>True, if an update could have been derived from the memory, otherwise false.</returns>
        public static bool UpdateSetupParameter(RapidProMemoryBlock[] memory, IConsistentValue parameter)
        {
            // A null memory or parameter reports "no update" instead of throwing.
            if (memory == null || parameter == null)
            {
                return false;
            }

            // Only elements that carry a memory location and cell batch can be looked up. Any
            // other parameter falls through to false and keeps its value.
            ICoreMemoryAllocation coreParameter = parameter as ICoreMemoryAllocation;

            if (coreParameter != null)
            {
                // The result is a separate copy of the first block that fully contains the
                // parameter's byte range, or null when no single block covers it.
                byte[] content = GetMemoryCellsContent(memory, coreParameter.Location, coreParameter.CellBatch);
                if (content != null)
                {
                    // On success the parameter's own value is overwritten through ForceValue. The
                    // result is false when the value type has no tidy mapping or the extracted
                    // content is empty.
                    return TransformMemoryCellsContent(content, parameter);
                }
            }

            return false;
        }

        /// <summary>
        /// Tidies all IConsistent children of a consistent node from the RapidPro memory.
        /// </summary>
        ///<param name="memory">RapidPro memory</param>
        /// <param name="setup">Setup consisting multiple parameter nodes</param>        
        public static void UpdateSetupParameters(RapidProMemoryBlock[] memory, IConsistentNode setup)
        {
            // A null memory or setup leaves everything unchanged.
            if (memory == null || setup == null)
            {
                return;
            }
            // The walk is recursive: core values are refreshed in place and nested nodes are
            // descended into. The per-parameter result is discarded, so parameters not covered by
            // the memory silently keep their previous values.
            foreach (IConsistentElement parameter in setup)
            {
                ICoreMemoryAllocation coreParameter = parameter as ICoreMemoryAllocation;
                IConsistentNode consistentNode = parameter as IConsistentNode; 

                if (coreParameter != null)
                {
                    UpdateSetupParameter(memory, (IConsistentValue)parameter);
                }
                else if (consistentNode != null)
                {
                    UpdateSetupParameters(memory, consistentNode);
                }
            }
            return;
        }

        /// <summary>
        /// Tidies all IWorking children of a working node (with valid relative names) from the RapidPro memory.
        /// </summary>
        /// <param name="rapidProMem">RapidPro memory</param>
        /// <param name="subNode">Working node consisting multiple parameters</param>        
        public static void UpdateMonitoringParameters(RapidProMemoryBlock[] rapidProMem, IWorkingNode subNode)
        {
            // A null memory or working node leaves everything unchanged.
            if (rapidProMem == null || subNode == null)
            {
                return;
            }
            // Only the direct children of the node's consistent element are visited; nested nodes
            // are not descended into. The explicit cast requires ConsistentElement to be an
            // IConsistentNode and throws InvalidCastException otherwise.
            foreach (IConsistentElement parameter in (IConsistentNode)subNode.ConsistentElement)
            {
                ICoreMemoryAllocation coreParameter = parameter as ICoreMemoryAllocation;

                if (coreParameter != null)
                {
                    // The working value is located by the core value's Name, so model names and
                    // working-node names must match for the comparison below.
                    IWorkingValue workval = subNode.GetValue(coreParameter.Name);
                    // The memory read is applied to a shallow copy, so the model element is only
                    // touched when the decoded value actually differs. The copy keeps location,
                    // cell batch, modifiers, value and checks, but no action handlers.
                    ICoreMemoryAllocation copy = coreParameter.ShallowCopy();

                    // StructuralEqualityComparer compares arrays element by element, so an Int32[]
                    // with identical contents counts as unchanged and causes no write. Only a
                    // successful decode that differs from the working value is pushed into the
                    // model via the internal setter.
                    if (PluginAssistance.UpdateSetupParameter(rapidProMem, copy) && !StructuralComparisons.StructuralEqualityComparer.Equals(copy.Value, workval.Value))
                    {
                        ((IConsistentValueInternal)coreParameter).SetValue(copy.Value);
                    }                    
                }
            }
            // Nothing is reported back; callers cannot tell how many parameters changed.
            return;
        }


        /// <summary>
        /// Gets a certain cell batch memory content
        /// </summary>
        /// <param name="memory">Consistent memory blocks</param>
        /// <param name="location">Memory location</param>
        /// <param name="cellBatch">Block size</param>
        /// <returns>Return the byte array or null</returns>
        static private byte[] GetMemoryCellsContent(RapidProMemoryBlock[] memory, RapidProMemoryBlockLocation location, uint cellBatch)
        {
            // The first matching block wins. A block must share slot and region and fully contain
            // [Start, Start + cellBatch). Example: a block at Start 100 with 16 bytes covers
            // 100–115; a location at 108 with batch 8 passes (116 >= 116) and bytes at offset 8–15
            // are copied, while a location at 110 needs 118 and is rejected.
            foreach (RapidProMemoryBlock currentContent in memory)
            {
                if (currentContent.Location.Slot == location.Slot && currentContent.Location.Region == location.Region &&
                    currentContent.Start <= location.Start && currentContent.Start + currentContent.Content.Length >= location.Start + cellBatch )
                {
                    // A fresh array is returned so that later decoding cannot modify the stored
                    // memory block.
                    byte[] helper = new byte[cellBatch];
                    Array.Copy(currentContent.Content, location.Start - currentContent.Start, helper, 0, cellBatch);

                    return helper;
                }
            }
            // Null is also returned when the range is only covered by spreading across two
            // adjacent blocks, since each block is checked on its own.
            return null;
        }
        /// <summary>
        /// Extracts the cyclic variant number from the topology
        /// </summary>
        /// <param name="moduleTopology">Complete module topology</param>
        /// <returns>Returns the cyclic version number</returns>
        public static uint ExtractVariantNo(IConsistentNode moduleTopology)
        {
            // The variant is read from the fixed relative path Info\VariantVer inside the
            // topology.
            IConsistentValue variantReading;            

            // A null topology or a missing entry yields 0, so 0 also serves as the "unknown
            // variant" result.
            if (moduleTopology != null && moduleTopology.TryGetValue("Info\\VariantVer", out variantReading))
            {
                // Invariant culture makes a string value such as "3" parse the same on every
                // locale. Convert.ToUInt32 throws for non-numeric or negative values and for
                // values above UInt32.MaxValue.
                return Convert.ToUInt32(variantReading.Value, CultureInfo.InvariantCulture);
            }
            return 0;
        }

        /// <summary>
        /// synchronizes all core values of two setups.
        /// </summary>
        /// <param name="sourceNode">the source node </param>
        /// <param name="targetNode">the target node</param>
        public static void SynchronizeCoreValues(IConsistentNode sourceNode, IConsistentNode targetNode)
        {
            if (sourceNode != null && targetNode != null)
            {
                // Both trees are flattened first, so nesting depth and structure do not have to
                // match between source and target. Only memory placement links the two.
                List<ICoreMemoryAllocation> sourceCoreValues = new List<ICoreMemoryAllocation>();
                List<ICoreMemoryAllocation> targetCoreValues = new List<ICoreMemoryAllocation>();

                ListAllCoreValues(sourceNode, sourceCoreValues);
                ListAllCoreValues(targetNode, targetCoreValues);

                // This is a nested loop over all pairs, O(source × target). A target is matched by
                // every source sharing its location, so when several sources share a location, the
                // last one in traversal order determines the target's value.
                foreach (ICoreMemoryAllocation sourceValue in sourceCoreValues)
                {
                    foreach (ICoreMemoryAllocation targetValue in targetCoreValues)
                    {
                        // Slot, Region and Start must all be equal, while CellBatch is not
                        // compared. Values flow only from source to target through ForceValue,
                        // which bypasses the normal setter.
                        if (sourceValue.Location.Slot == targetValue.Location.Slot &&
                            sourceValue.Location.Start == targetValue.Location.Start && 
                            sourceValue.Location.Region == targetValue.Location.Region)
                        {
                            ((ICoreValue)targetValue).ForceValue(sourceValue.Value);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// lists all core values of a node and its sub element recursively.
        /// </summary>
        /// <param name="node">the node</param>
        /// <param name="coreValueList">the list to store the core values</param>
        private static void ListAllCoreValues(IConsistentNode node, ICollection<ICoreMemoryAllocation> coreValueList)
        {
            // A null node or list makes this a no-op.
            if (node != null && coreValueList != null)
            {
                foreach (IConsistentElement element in node)
                {
                    ICoreMemoryAllocation coreValue = element as ICoreMemoryAllocation;
                    IConsistentNode subNode = element as IConsistentNode;

                    // These two checks are independent, unlike in CumulateMemory. An element that
                    // is both a core value and a node is listed and also searched recursively, in
                    // depth-first pre-order.
                    if (coreValue != null)
                    {
                        coreValueList.Add(coreValue);
                    }

                    if (subNode != null)
                    {
                        ListAllCoreValues(subNode, coreValueList);
                    }
                }
            }
        }

        /// <summary>
        /// Assigns the content of a RapidPro memory block into a byte array.
        /// </summary>
        /// <param name="cellContent">Byte array for assigning.</param>
        /// <param name="parameter">Core Value.</param>
        /// <returns>True, if the assignment mechanism could have been applied onto the byte array or not.</returns>
        private static bool TransformConfigurationParameter(ref byte[] cellContent, IConsistentElement parameter)
        {
            // Null input reports failure without touching the buffer.
            if (cellContent == null || parameter == null )
            {
                return false;
            }
            else if (cellContent.Length == 0)
            {
                // An empty buffer is rejected, which guarantees that cellContent[0] exists for the
                // single-byte cases below.
                return false;
            }

            // ValueType selects which generic IConsistentCoreValue instantiation the element can
            // be cast to. These cases must stay in step with the UserType/HardwareType mapping in
            // ConsistentCoreValue.ValueType, or the cast throws InvalidCastException.
            ICoreParameterInformation coreParameter = parameter as ICoreParameterInformation;
            IConsistentValue paramVal = parameter as IConsistentValue;

            if (coreParameter != null)
            {
                switch (coreParameter.ValueType)
                {
                    // Byte variants get a ref to element 0 only, so the remaining bytes of the
                    // batch stay zero. The unboxing cast requires the stored value to be exactly
                    // the user type; for example, a boxed Int64 throws here.
                    case ConsistentCoreValueType.CoreValueInt32ToByte:
                        ((IConsistentCoreValue<Int32, Byte>)parameter).PackModifier((Int32)paramVal.Value, ref cellContent[0], paramVal);
                        break;

                    // Byte[] variants receive the whole buffer by ref, so the modifier can fill it
                    // or replace it with a different array.
                    case ConsistentCoreValueType.CoreValueInt32ToByteArray:
                        ((IConsistentCoreValue<Int32, Byte[]>)parameter).PackModifier((Int32)paramVal.Value, ref cellContent, paramVal);
                        break;

                    case ConsistentCoreValueType.CoreValueInt32ArrayToByteArray:
                        ((IConsistentCoreValue<Int32[], Byte[]>)parameter).PackModifier((Int32[])paramVal.Value, ref cellContent, paramVal);
                        break;

                    case ConsistentCoreValueType.CoreValueDoubleToByte:
                        ((IConsistentCoreValue<Double, Byte>)parameter).PackModifier((Double)paramVal.Value, ref cellContent[0], paramVal);
                        break;

                    case ConsistentCoreValueType.CoreValueDoubleToByteArray:
                        ((IConsistentCoreValue<Double, Byte[]>)parameter).PackModifier((Double)paramVal.Value, ref cellContent, paramVal);
                        break;

                    case ConsistentCoreValueType.CoreValueDoubleArrayToByteArray:
                        ((IConsistentCoreValue<Double[], Byte[]>)parameter).PackModifier((Double[])paramVal.Value,ref cellContent, paramVal);
                        break;

                    case ConsistentCoreValueType.CoreValueStringToByte:                        
                        ((IConsistentCoreValue<String, Byte>)parameter).PackModifier((String)paramVal.Value, ref cellContent[0], paramVal);
                        break;

                    case ConsistentCoreValueType.CoreValueStringToByteArray:
                        ((IConsistentCoreValue<String, Byte[]>)parameter).PackModifier((String)paramVal.Value, ref cellContent, paramVal);
                        break;                        
                                         
                    case ConsistentCoreValueType.CoreValueStringArrayToByteArray:
                        ((IConsistentCoreValue<String[],Byte[]>)parameter).PackModifier((String[])paramVal.Value, ref cellContent, paramVal);
                        break;

                    // UInt64 values are unboxed strictly as well; a boxed UInt32 or Int64 would
                    // throw here.
                    case ConsistentCoreValueType.CoreValueUInt64ToByte:
                        ((IConsistentCoreValue<UInt64, Byte>)parameter).PackModifier((UInt64)paramVal.Value, ref cellContent[0], paramVal);
                        break;

                    case ConsistentCoreValueType.CoreValueUInt64ToByteArray:
                        ((IConsistentCoreValue<UInt64, Byte[]>)parameter).PackModifier((UInt64)paramVal.Value, ref cellContent, paramVal);
                        break;

                    case ConsistentCoreValueType.CoreValueUInt64ArrayToByteArray:
                        ((IConsistentCoreValue<UInt64[], Byte[]>)parameter).PackModifier((UInt64[])paramVal.Value, ref cellContent, paramVal);
                        break;

                    case ConsistentCoreValueType.CoreValueBoolToByte:
                        ((IConsistentCoreValue<Boolean, Byte>)parameter).PackModifier((Boolean)paramVal.Value, ref cellContent[0], paramVal);
                        break;

                    case ConsistentCoreValueType.CoreValueBoolArrayToByteArray:
                        ((IConsistentCoreValue<Boolean[], Byte[]>)parameter).PackModifier((Boolean[])paramVal.Value, ref cellContent, paramVal);
                        break;

                    // None, and any type without a mapping, leaves the buffer untouched and
                    // reports failure.
                    default:
                        return false;
                }
                // True only means that a pack modifier was invoked; whatever the modifier wrote is
                // not checked.
                return true;
            }
            return false;
        }

        /// <summary>
        /// Assigns the content of a byte array into the unpacked RapidPro memory blocks.
        /// </summary>
        /// <param name="cellContent">Byte array - content of the raw RapidPro memory.</param>
        /// <param name="parameter">Core Value.</param>
        /// <returns>True, if the byte array could have been tidies from the core value or not.</returns>
        private static bool TransformMemoryCellsContent(byte[] cellContent, IConsistentElement parameter)
        {
            // The same guards as packing apply; an empty buffer is rejected so that cellContent[0]
            // is safe to read.
            if (cellContent == null || parameter == null)
            {
                return false;
            }
            else if (cellContent.Length == 0)
            {
                return false;
            }

            // The same object is viewed three ways: to pick the type mapping, to pass as context
            // to the modifier, and to force the decoded value.
            ICoreParameterInformation coreParameter = parameter as ICoreParameterInformation;
            IConsistentValue paramVal = parameter as IConsistentValue;
            ICoreValue coreVal = parameter as ICoreValue;

            if (coreParameter != null)
            {
                switch (coreParameter.ValueType)
                {
                    case ConsistentCoreValueType.CoreValueInt32ToByte:
                        {
                            // Each case seeds the result with the type's default value, and the
                            // tidy modifier fills it by ref. Whatever remains is forced, so a
                            // modifier that never assigns writes 0, false or null into the
                            // parameter.
                            Int32 retVal = 0;
                            ((IConsistentCoreValue<Int32, Byte>)parameter).TidyModifier(cellContent[0], ref retVal, paramVal);
                            coreVal.ForceValue(retVal);                            
                            break;
                        }
                    case ConsistentCoreValueType.CoreValueInt32ToByteArray:
                        {
                            Int32 retVal = 0;
                            ((IConsistentCoreValue<Int32, Byte[]>)parameter).TidyModifier(cellContent, ref retVal, paramVal);
                            coreVal.ForceValue(retVal);
                            break;
                        }

                    // Array results start as null and must be allocated by the modifier itself.
                    case ConsistentCoreValueType.CoreValueInt32ArrayToByteArray:
                        {
                            Int32[] retVal = null;
                            ((IConsistentCoreValue<Int32[], Byte[]>)parameter).TidyModifier(cellContent, ref retVal, paramVal);
                            coreVal.ForceValue(retVal);                            
                            break;
                        }

                    // Single-byte variants decode from cellContent[0] alone, ignoring any further
                    // bytes of the batch.
                    case ConsistentCoreValueType.CoreValueDoubleToByte:
                        {
                            Double retVal = 0;
                            ((IConsistentCoreValue<Double, Byte>)parameter).TidyModifier(cellContent[0], ref retVal, paramVal);
                            coreVal.ForceValue(retVal);                            
                            break;
                        }

                    case ConsistentCoreValueType.CoreValueDoubleToByteArray:
                        {
                            Double retVal = 0;
                            ((IConsistentCoreValue<Double, Byte[]>)parameter).TidyModifier(cellContent, ref retVal, paramVal);
                            coreVal.ForceValue(retVal);                            
                            break;
                        }
                    case ConsistentCoreValueType.CoreValueDoubleArrayToByteArray:
                        {
                            Double[] retVal = null;
                            ((IConsistentCoreValue<Double[], Byte[]>)parameter).TidyModifier(cellContent, ref retVal, paramVal);
                            coreVal.ForceValue(retVal);                            
                            break;
                        }

                    case ConsistentCoreValueType.CoreValueStringToByte:
                        {
                            String retVal = null;
                            ((IConsistentCoreValue<String, Byte>)parameter).TidyModifier(cellContent[0], ref retVal, paramVal);
                            coreVal.ForceValue(retVal);                            
                            break;
                        }
                    case ConsistentCoreValueType.CoreValueStringToByteArray:
                        {
                            String retVal = null;
                            ((IConsistentCoreValue<String, Byte[]>)parameter).TidyModifier(cellContent, ref retVal, paramVal);
                            coreVal.ForceValue(retVal);                            
                            break;
                        }
                    case ConsistentCoreValueType.CoreValueStringArrayToByteArray:
                        {
                            String[] retVal = null;
                            ((IConsistentCoreValue<String[],Byte[]>)parameter).TidyModifier(cellContent, ref retVal, paramVal);
                            coreVal.ForceValue(retVal);                            
                            break;
                        }

                    case ConsistentCoreValueType.CoreValueUInt64ToByte:
                        {
                            UInt64 retVal = 0;
                            ((IConsistentCoreValue<UInt64, Byte>)parameter).TidyModifier(cellContent[0], ref retVal, paramVal);
                            coreVal.ForceValue(retVal);                            
                            break;
                        }
                    case ConsistentCoreValueType.CoreValueUInt64ToByteArray:
                        {
                            UInt64 retVal = 0;
                            ((IConsistentCoreValue<UInt64, Byte[]>)parameter).TidyModifier(cellContent, ref retVal, paramVal);
                            coreVal.ForceValue(retVal);                            
                            break;
                        }
                    case ConsistentCoreValueType.CoreValueUInt64ArrayToByteArray:
                        {
                            UInt64[] retVal = null;
                            ((IConsistentCoreValue<UInt64[], Byte[]>)parameter).TidyModifier(cellContent, ref retVal, paramVal);
                            coreVal.ForceValue(retVal);                            
                            break;
                        }
                    
                    case ConsistentCoreValueType.CoreValueBoolToByte:
                        {
                            Boolean retVal = false;
                            ((IConsistentCoreValue<Boolean, Byte>)parameter).TidyModifier(cellContent[0], ref retVal, paramVal);
                            coreVal.ForceValue(retVal);                            
                            break;
                        }

                    case ConsistentCoreValueType.CoreValueBoolArrayToByteArray:
                        {
                            Boolean[] retVal = null;
                            ((IConsistentCoreValue<Boolean[], Byte[]>)parameter).TidyModifier(cellContent, ref retVal, paramVal);
                            coreVal.ForceValue(retVal);                            
                            break;
                        }

                    // An unsupported type leaves the parameter's value unchanged and reports
                    // failure to UpdateSetupParameter.
                    default:
                        return false;
                }
                // True means that a decoded value, possibly still the seeded default, was forced
                // into the parameter.
                return true;
            }
            return false;            
        }
    }
    #endregion

}
