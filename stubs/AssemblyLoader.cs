// Stands in for the HCS framework: how the host loads its parts and finds a plug-in's files.

using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace torneTec.HostCoreServer
{
    /// <summary>
    /// Loads types from assembly files and finds files beside a plug-in.
    /// </summary>
    public static class AssemblyLoader
    {
        /// <summary>
        /// Creates the named type from the named assembly file in the framework's folder.
        /// </summary>
        public static T CreateObjectFromAssembly<T>(string typeName, string fileName)
        {
            string folder = Path.GetDirectoryName(typeof(AssemblyLoader).Assembly.Location);
            return (T)Assembly.LoadFrom(Path.Combine(folder, fileName)).CreateInstance(typeName);
        }

        /// <summary>
        /// Gives the path of a file in the folder that the calling plug-in runs from, or null where there is none.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetFullPathForFilename(string fileName)
        {
            string path = Path.Combine(Path.GetDirectoryName(Assembly.GetCallingAssembly().Location), fileName);
            return File.Exists(path) ? path : null;
        }
    }
}

namespace torneTec.HostCoreServer.SystemConfiguration
{
    /// <summary>
    /// Names the host's replaceable parts.
    /// </summary>
    public static class TypeStrings
    {
        /// <summary>
        /// The data-model factory that reads tree data files.
        /// </summary>
        public static class DataModelFactory
        {
            /// <summary>
            /// The factory's type.
            /// </summary>
            public const string Type = "torneTec.HostCoreServer.DataModelFactory";

            /// <summary>
            /// The assembly file that holds the factory.
            /// </summary>
            public const string FileName = "torneTec.HostCoreServer.dll";
        }
    }
}
