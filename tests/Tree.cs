using System;
using torneTec.HostCoreServer.Example;
using torneTec.HostCoreServer.HWSystem;

namespace torneTec.HostCoreServer.Tests
{
    /// <summary>
    /// The plug-in as the host loads it, and look-ups in what it gives.
    /// </summary>
    internal static class Tree
    {
        /// <summary>
        /// The plug-in, loaded from the test's folder as the host loads it.
        /// </summary>
        internal static readonly IHWModulePlugin Plugin = PluginHost.LoadPlugin(AppContext.BaseDirectory);

        /// <summary>
        /// Gets the value at a backslash path, or null.
        /// </summary>
        internal static IConsistentValue Value(IConsistentNode node, string path)
        {
            IConsistentValue value;
            // The missing-value tests rely on this giving null when the path is absent.
            node.TryGetValue(path, out value);
            return value;
        }

        /// <summary>
        /// Sets the value at a backslash path as a user would.
        /// </summary>
        internal static void SetValue(IConsistentNode node, string path, object newValue)
        {
            ((IConsistentValueInternal)Tree.Value(node, path)).SetValue(newValue);
        }

        /// <summary>
        /// Finds the memory block of slot 0 that starts at this region and address.
        /// </summary>
        internal static byte[] Block(RapidProMemoryBlock[] memory, uint region, uint start)
        {
            foreach (RapidProMemoryBlock block in memory)
            {
                if (block.Slot == 0 && block.Region == region && block.Start == start)
                {
                    // The array itself is returned, so writes to it change the block.
                    return block.Content;
                }
            }
            // Null here makes the callers' Assert.Equal fail rather than throw.
            return null;
        }
    }
}
