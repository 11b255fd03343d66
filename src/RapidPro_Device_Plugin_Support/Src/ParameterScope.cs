/*
 * Splits a backslash-separated parameter path into its first segment, its last segment and the
 * part after the first segment, and keeps the full path as given.
 */
using System;
using System.Collections.Generic;

namespace torneTec.HostCoreServer.HWSystem.Plugin {
    internal struct ParameterScope {
        private string root;
        private string name;
        private string fullPath;
        private string relativePath;
        /// <summary>
        /// A null path leaves all four values empty. The struct's default value, made without this
        /// constructor, has them null instead.
        /// </summary>
        public ParameterScope(string fullPath) {
            this.fullPath = "";
            this.root = "";
            this.name = "";
            this.relativePath = "";
            if (fullPath != null) {
                this.fullPath = fullPath;
                // Empty entries are dropped, so leading, trailing or doubled backslashes are
                // ignored. \A\B\C\ gives root A, name C and relative path B\C. A single segment A
                // gives root and name A and an empty relative path.
                List<string> list = new List<string>(fullPath.Split(new String[] { @"\" }, StringSplitOptions.RemoveEmptyEntries));
                if (list.Count > 0) {
                    this.root = list[0];
                    this.name = list[list.Count - 1];
                    list.RemoveAt(0);
                    this.relativePath = string.Join(@"\", list.ToArray());
                }
            }
        }
        public string Root { get { return this.root; } }
        public string Name { get { return this.name; } }
        public string FullPath { get { return this.fullPath; } }
        public string RelativePath { get { return this.relativePath; } }
    }
}
