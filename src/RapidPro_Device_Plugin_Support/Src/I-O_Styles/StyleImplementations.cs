/*
 * Records which style each channel uses, keyed by channel, and answers for a style which channels
 * carry it or how many do. A channel keeps the first style it was added with.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using torneTec.HostCoreServer.DataModelActions;

namespace torneTec.HostCoreServer.HWSystem.Plugin {
    internal class StyleImplementations {
        /// <summary>
        /// Key is the channel and value is its style, so one channel has at most one style while
        /// one style can map to many channels.
        /// </summary>
        private Dictionary<string, string> map;
        public StyleImplementations() {
            map = new Dictionary<string, string>();
        }

        public void Add(string style, string channel) {
            if (map.ContainsKey(channel) == false) {
                map.Add(channel, style);
            }
        }

        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "For future use")]
        public string[] Get(string style) {
            List<string> list = new List<string>();
            foreach (KeyValuePair<string, string> pair in map) {
                if (pair.Value == style) {
                    list.Add(pair.Key);
                }
            }
            return list.ToArray();
        }

        /// <summary>
        /// Scans every entry; a style that was never added gives 0.
        /// </summary>
        public int Count(string style) {
            int result = 0;
            foreach (KeyValuePair<string, string> pair in map) {
                if (pair.Value == style) {
                    result++;
                }
            }
            return result;
        }

    }
}
