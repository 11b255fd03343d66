using System;
using System.Collections.Generic;
using torneTec.HostCoreServer;
using torneTec.HostCoreServer.DataModelActions;
using torneTec.HostCoreServer.HWSystem;
using torneTec.HostCoreServer.SystemConfiguration;

namespace torneTec.HostCoreServer.HWSystem.Plugin {

    /// <summary>
    /// Caches the content of a tree data file, which is used by the plugin.
    /// </summary>
    internal static class DataFileCache {
        /// <summary>
        /// Provides the content of the given tree data file.
        /// </summary>
        /// <param name="fileName">Path of the tree data file including its name.</param>
        public static IConsistentElement[] ProvideFileContent(string fileName) {
            // The whole lookup, including a first load, runs under one lock, so a slow load also
            // blocks callers asking for other files.
            lock (lockCache) {
                if (cache.ContainsKey(fileName) == false) {
                    // If LoadDataModel throws, nothing is cached and the next call for that name
                    // tries again. A null name makes the dictionary throw.
                    cache.Add(fileName, factory.LoadDataModel(fileName));
                }
                // Every caller gets the same array instance for a given name, so changes to its
                // elements are seen by all callers.
                return cache[fileName];
            }
        }
        /// <summary>
        /// Provides a data model factory, which can be used to load and save tree data files.
        /// </summary>
        private static IDataModelFactory factory = torneTec.HostCoreServer.AssemblyLoader.CreateObjectFromAssembly<IDataModelFactory>(TypeStrings.DataModelFactory.Type, TypeStrings.DataModelFactory.FileName);
        /// <summary>
        /// Internal lock object for thread synchronisation.
        /// </summary>
        private static object lockCache = new object();
        /// <summary>
        /// caches the content of a tree data file.
        /// </summary>
        private static Dictionary<string, IConsistentElement[]> cache = new Dictionary<string, IConsistentElement[]>();
    }
}
