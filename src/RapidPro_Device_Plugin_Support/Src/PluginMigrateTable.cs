/*
 * Groups the migration data a plugin declares for five kinds of nodes. Each entry pairs a version
 * number with a migration ID. Both types only store what they are given and expose it read-only.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace torneTec.HostCoreServer.HWSystem.Plugin {
    /// <summary>
    /// Provides every required information to perform a migration of one node.
    /// </summary>
    internal struct NodeMigrateInfo {
        private int versionNumber;
        private string migrateID;
        /// <summary>
        /// No value is checked. A default NodeMigrateInfo has version 0 and a null ID.
        /// </summary>
        public NodeMigrateInfo(int versionNumber, string migrateID) {
            this.versionNumber = versionNumber;
            this.migrateID = migrateID;
        }
        public int Version { get { return this.versionNumber; } }
        public string MigrateID { get { return this.migrateID; } }
    }
    /// <summary>
    /// Contains node migration information according to plugins.
    /// </summary>
    internal class PluginMigrateTable {
        /// <summary>
        /// Each field holds its own copy of a NodeMigrateInfo, because the struct is copied on
        /// assignment and the properties return it by value.
        /// </summary>
        private NodeMigrateInfo configOfModule;
        private NodeMigrateInfo configOfChannel;
        private NodeMigrateInfo modulePortConfigOfModule;
        private NodeMigrateInfo modulePortConfigOfChannel;
        private NodeMigrateInfo mountingParameters;
        /// <summary>
        /// Arguments are taken by position in the same order as the properties below. All five have
        /// the same type, so swapping two of them at a call site still compiles.
        /// </summary>
        public PluginMigrateTable(NodeMigrateInfo configOfModule, NodeMigrateInfo configOfChannel, NodeMigrateInfo modulePortConfigOfModule, NodeMigrateInfo modulePortConfigOfChannel, NodeMigrateInfo mountingParameters) {
            this.configOfModule = configOfModule;
            this.configOfChannel = configOfChannel;
            this.modulePortConfigOfModule = modulePortConfigOfModule;
            this.modulePortConfigOfChannel = modulePortConfigOfChannel;
            this.mountingParameters = mountingParameters;
        }
        public NodeMigrateInfo ConfigOfModule { get { return this.configOfModule; } }
        public NodeMigrateInfo ConfigOfChannel { get { return this.configOfChannel; } }
        public NodeMigrateInfo ModulePortConfigOfModule { get { return this.modulePortConfigOfModule; } }
        public NodeMigrateInfo ModulePortConfigOfChannel {
            [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "The code fragment belongs to a collection of patterns which help to create various modul plugins.")]
            get { return this.modulePortConfigOfChannel; }
        }
        public NodeMigrateInfo MountingParameters { get { return this.mountingParameters; } }
    }
}
