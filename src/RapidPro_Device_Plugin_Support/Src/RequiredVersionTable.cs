/*
 * Maps module identifiers to the firmware versions they require, stored as one text per module. A
 * static initializer fills the table once from a fixed list. GetVersionInfo reads the table under
 * the same lock that AddVersionInfo uses for writing. Each text is a list of name=number pairs
 * joined by '|'.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace torneTec.HostCoreServer.HWSystem.Plugin {
    /// <summary>
    /// Contains every module, that requires a specific firmware version. The table translates a module name to a list of version names and version numbers.
    /// </summary>
    internal static class RequiredVersionTable {
        /// <summary>
        /// Returns the pair text for the identifier. It returns an empty string both for unknown
        /// identifiers and for modules registered without any pairs, so callers cannot tell these
        /// two cases apart.
        /// </summary>
        public static string GetVersionInfo(string dsIdentifier) {
            string result = "";
            lock (lockTable) {
                if (table.TryGetValue(dsIdentifier, out result) == true) {
                    return result;
                }
            }
            return "";
        }

        static void InitializeVersionInfo() {
            // Pairs are stored in argument order, so DS1601 becomes
            // Version\PICVer=1.3|Version\IoPlFwVer=1.3.
            AddVersionInfo("DS1601",
                   RequiredVersionTable.Map("Version\\PICVer", "1.3"),
                   RequiredVersionTable.Map("Version\\IoPlFwVer", "1.3")
            );
            AddVersionInfo("DS1621",
                   RequiredVersionTable.Map("Version\\PICVer", "1.3")
            );
            AddVersionInfo("DS1651",
                   RequiredVersionTable.Map("Version\\PICVer", "1.3")
            );
            AddVersionInfo("DS1602",
                   RequiredVersionTable.Map("Version\\BfWVer", "1.3"),
                   RequiredVersionTable.Map("Version\\IoPLVer", "1.0")
            );
            AddVersionInfo("DS1603",
                   RequiredVersionTable.Map("Version\\BfWVer", "1.2"),
                   RequiredVersionTable.Map("Version\\IoPLVer", "1.2")
            );
            AddVersionInfo("DS1606",
                   RequiredVersionTable.Map("Version\\PLVer", "1.1")
            );
            AddVersionInfo("DS1607",
                   RequiredVersionTable.Map("Version\\SWVer", "1.2"),
                   RequiredVersionTable.Map("Version\\MicroControllerVersion", "1.1")
            );
            AddVersionInfo("DS1609",
                   RequiredVersionTable.Map("Version\\PLVer", "1.0")
            );
            // From here to DS1668, every entry except DS1637 also requires Info\VariantVer 1,
            // listed as its last pair.
            AddVersionInfo("DS1626",
                   RequiredVersionTable.Map("Version\\SWVer", "1.4"),
                   RequiredVersionTable.Map("Info\\VariantVer", "1")
            );
            AddVersionInfo("DS1631",
                   RequiredVersionTable.Map("Version\\SWVer", "1.4"),
                   RequiredVersionTable.Map("Info\\VariantVer", "1")
            );
            AddVersionInfo("DS1633",
                   RequiredVersionTable.Map("Version\\SWVer", "1.5"),
                   RequiredVersionTable.Map("Info\\VariantVer", "1")
            );
            AddVersionInfo("DS1634",
                   RequiredVersionTable.Map("Version\\SWVer", "1.3"),
                   RequiredVersionTable.Map("Info\\VariantVer", "1")
            );
            AddVersionInfo("DS1635",
                   RequiredVersionTable.Map("Version\\SWVer", "1.3"),
                   RequiredVersionTable.Map("missing constant", "0.11"),
                   RequiredVersionTable.Map("Info\\VariantVer", "1")
            );
            AddVersionInfo("DS1637",
                   RequiredVersionTable.Map("Version\\SWVer", "1.3")
            );
            AddVersionInfo("DS1638",
                   RequiredVersionTable.Map("Version\\SWVer", "1.0"),
                   RequiredVersionTable.Map("missing constant", "0.7"),
                   RequiredVersionTable.Map("Info\\VariantVer", "1")
            );
            AddVersionInfo("DS1642",
                   RequiredVersionTable.Map("Version\\SWVer", "1.3"),
                   RequiredVersionTable.Map("Info\\VariantVer", "1")
            );
            AddVersionInfo("DS1645",
                   RequiredVersionTable.Map("Version\\SWVer", "1.3"),
                   RequiredVersionTable.Map("Info\\VariantVer", "1")
            );
            AddVersionInfo("DS1646",
                   RequiredVersionTable.Map("Version\\SWVer", "1.3"),
                   RequiredVersionTable.Map("Info\\VariantVer", "1")
            );
            AddVersionInfo("DS1647",
                   RequiredVersionTable.Map("Version\\SWVer", "0.7"),
                   RequiredVersionTable.Map("Info\\VariantVer", "1")
            );
            AddVersionInfo("DS1661",
                   RequiredVersionTable.Map("Version\\SWVer", "1.5"),
                   RequiredVersionTable.Map("Info\\VariantVer", "1")
            );
            AddVersionInfo("DS1662",
                   RequiredVersionTable.Map("Version\\SWVer", "1.4"),
                   RequiredVersionTable.Map("Info\\VariantVer", "1")
            );
            AddVersionInfo("DS1663",
                   RequiredVersionTable.Map("Version\\SWVer", "1.4"),
                   RequiredVersionTable.Map("Info\\VariantVer", "1")
            );
            AddVersionInfo("DS1664",
                   RequiredVersionTable.Map("Version\\SWVer", "1.4"),
                   RequiredVersionTable.Map("Version\\PLVer", "1.2"),
                   RequiredVersionTable.Map("Info\\VariantVer", "1")
            );
            AddVersionInfo("DS1667",
                   RequiredVersionTable.Map("Version\\SWVer", "1.7"),
                   RequiredVersionTable.Map("missing constant", "1.1"),
                   RequiredVersionTable.Map("Info\\VariantVer", "1")
            );
            AddVersionInfo("DS1668",
                   RequiredVersionTable.Map("Version\\SWVer", "1.7"),
                   RequiredVersionTable.Map("missing constant", "1.1"),
                   RequiredVersionTable.Map("Info\\VariantVer", "1")
            );
            AddVersionInfo("DS1615",
                   RequiredVersionTable.Map("Version\\SWVer", "1.3")
            );
            AddVersionInfo("DS1618",
                   RequiredVersionTable.Map("Version\\SWVer", "1.0")
            );
            AddVersionInfo("DS1619",
                   RequiredVersionTable.Map("Version\\SWVer", "1.3")
            );
            // Identifiers registered with no pairs are stored with an empty text.
            AddVersionInfo("DS1675");
            AddVersionInfo("DS1676");
            AddVersionInfo("DS1677");
            AddVersionInfo("DS1678");
            AddVersionInfo("DS1671");
            AddVersionInfo("DS1672");
            AddVersionInfo("DS1673");
            AddVersionInfo("DS1693");
        }
        static void AddVersionInfo(string dsIdentifier, params VersionInfo[] versionInformation) {
            // The builder starts empty so that the first pair gets no leading separator; each
            // later pair is preceded by '|'.
            StringBuilder builder = new StringBuilder("");
            foreach (VersionInfo info in versionInformation) {
                if (builder.Length != 0) {
                    builder.Append("|");
                }
                // AppendFormat writes a null argument as empty text, so a null version type or
                // number leaves that side of the '=' empty.
                builder.AppendFormat("{0}={1}", info.VersionType, info.VersionNumber);
            }
            lock (lockTable) {
                string currentValue;
                // Registering an identifier again merges instead of replacing: the new pairs come
                // first, then '|' and the old text. Adding X=1 to an entry holding Y=2 gives
                // X=1|Y=2.
                if (RequiredVersionTable.table.TryGetValue(dsIdentifier, out currentValue)) {
                    builder.AppendFormat("|{0}", currentValue);
                    // The old entry must be removed first because Dictionary.Add throws on an
                    // existing key.
                    RequiredVersionTable.table.Remove(dsIdentifier);
                }
                RequiredVersionTable.table.Add(dsIdentifier, builder.ToString());
            }
        }
        static VersionInfo Map(string versionType, string versionNumber) {
            return new VersionInfo(versionType, versionNumber);
        }
        /// <summary>
        /// Runs from the static field initializer. AddVersionInfo takes the same lock again inside,
        /// which works because a Monitor lock can be re-entered by the thread that already holds
        /// it.
        /// </summary>
        static IDictionary<string, string> InitializeTable() {
            lock (lockTable) {
                // Assigned before InitializeVersionInfo runs, because AddVersionInfo writes into
                // this field and not into the value this method returns.
                table = new Dictionary<string, string>();
                InitializeVersionInfo();
                return table;
            }
        }

        /// <summary>
        /// Declared before table because static initializers run in text order, so the lock object
        /// exists by the time InitializeTable locks on it.
        /// </summary>
        static object lockTable = new object();
        /// <summary>
        /// InitializeTable assigns this field itself and then returns the same dictionary, so this
        /// assignment stores the instance that is already in place.
        /// </summary>
        static IDictionary<string, string> table = RequiredVersionTable.InitializeTable();
    }

    /// <summary>
    /// Defines relationship between version type and version number.
    /// </summary>
    internal class VersionInfo {
        /// <summary>
        /// Both values are kept as plain text; nothing here parses or compares version numbers.
        /// </summary>
        private string versionType;
        private string versionNumber;
        public VersionInfo(string versionType, string versionNumber) {
            this.versionType = versionType;
            this.versionNumber = versionNumber;
        }
        /// <summary>
        /// getter for the version type
        /// </summary>
        public string VersionType { get { return this.versionType; } }
        /// <summary>
        /// getter for the version number
        /// </summary>
        public string VersionNumber { get { return this.versionNumber; } }
    }
}
