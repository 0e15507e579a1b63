/*
 * Holds a three-part major.minor.patch version as a value type with parsing, formatting, equality
 * and ordering, and converts it to and from SimpleJSON nodes. Dotted strings are parsed leniently:
 * a missing or non-numeric part becomes 0. Comparisons go field by field from major to patch.
 * VersionSerializer writes either one "version" string or three separate fields. When reading, it
 * prefers "version" if that key is present; otherwise it reads whichever fields exist and leaves
 * the rest at 0.
 */
using System;
using SimpleJSON;

namespace Alvotia {
    using System.Diagnostics;
    using Parsing;

    public struct VersionData {
        private int m_major;
        private int m_minor;
        private int m_patch;

        public VersionData(int major, int minor, int patch) {
            m_major = major;
            m_minor = minor;
            m_patch = patch;
        }

        public int major {
            get {
                return m_major;
            }
        }

        public int minor {
            get {
                return m_minor;
            }
        }

        public int patch {
            get {
                return m_patch;
            }
        }

        public static VersionData FromString(string versionString) {
            // Parts after the third are ignored, and a failed TryParse leaves its field at 0. For
            // example, "2.x.7.1" gives 2.0.7, and "" gives 0.0.0. Calling Split on a null string
            // throws.
            string[] splitVersionString = versionString.Split(new char[]{'.'});
            int major = 0, minor = 0, patch = 0;
            if (splitVersionString.Length > 0) {
                int.TryParse(splitVersionString[0], out major);
            }
            if (splitVersionString.Length > 1) {
                int.TryParse(splitVersionString[1], out minor);
            }
            if (splitVersionString.Length > 2) {
                int.TryParse(splitVersionString[2], out patch);
            }
            return new VersionData(major, minor, patch);
        }

        public override string ToString() {
            return string.Format("{0}.{1}.{2}", m_major, m_minor, m_patch);
        }

        public override int GetHashCode() {
            // Packs the fields into one int. Equal versions always hash the same, but 1.0.100 and
            // 1.1.0 both give 10100 and so share a hash.
            return (m_patch + m_minor * 100 + m_major * 10000).GetHashCode();
        }

        public override bool Equals(object obj) {
            if (obj is VersionData) {
                var version = (VersionData)obj;
                return m_major == version.m_major && m_minor == version.m_minor && m_patch == version.m_patch;
            } else if (obj is string) {
                string[] splitVersionString = ((string)obj).Split(new char[]{'.'});
                int major = 0, minor = 0, patch = 0;
                if (splitVersionString.Length > 0) {
                    int.TryParse(splitVersionString[0], out major);
                }
                if (splitVersionString.Length > 1) {
                    int.TryParse(splitVersionString[1], out minor);
                }
                if (splitVersionString.Length > 2) {
                    int.TryParse(splitVersionString[2], out patch);
                }
                return m_major == major && m_minor == minor && m_patch == patch;
            }
            return false;
        }

        public static bool operator ==(VersionData version1, VersionData version2) {
            return version1.m_major == version2.m_major && version1.m_minor == version2.m_minor && version1.m_patch == version2.m_patch;
        }

        public static bool operator !=(VersionData version1, VersionData version2) {
            return (version1.m_major != version2.m_major || version1.m_minor != version2.m_minor || version1.m_patch != version2.m_patch);
        }

        /// <summary>
        /// The first field that differs decides the result, and fully equal versions return false.
        /// For example, 1.10.0 &gt; 1.9.5 is true because minor 10 &gt; 9.
        /// </summary>
        public static bool operator >(VersionData version1, VersionData version2) {
            if (version1.m_major > version2.m_major)
                return true;
            else if (version1.m_major < version2.m_major)
                return false;

            if (version1.m_minor > version2.m_minor)
                return true;
            else if (version1.m_minor < version2.m_minor)
                return false;

            if (version1.m_patch > version2.m_patch)
                return true;
            else if (version1.m_patch < version2.m_patch)
                return false;

            return false;
        }

        /// <summary>
        /// Walks the fields like &gt;, but fully equal versions return true.
        /// </summary>
        public static bool operator >=(VersionData version1, VersionData version2) {
            if (version1.m_major > version2.m_major)
                return true;
            else if (version1.m_major < version2.m_major)
                return false;

            if (version1.m_minor > version2.m_minor)
                return true;
            else if (version1.m_minor < version2.m_minor)
                return false;

            if (version1.m_patch > version2.m_patch)
                return true;
            else if (version1.m_patch < version2.m_patch)
                return false;

            return true;
        }

        /// <summary>
        /// Mirror of &gt;: the first differing field decides, and equal versions return false.
        /// </summary>
        public static bool operator <(VersionData version1, VersionData version2) {
            if (version1.m_major < version2.m_major)
                return true;
            else if (version1.m_major > version2.m_major)
                return false;

            if (version1.m_minor < version2.m_minor)
                return true;
            else if (version1.m_minor > version2.m_minor)
                return false;

            if (version1.m_patch < version2.m_patch)
                return true;
            else if (version1.m_patch > version2.m_patch)
                return false;

            return false;
        }

        /// <summary>
        /// Mirror of &gt;=: equal versions return true.
        /// </summary>
        public static bool operator <=(VersionData version1, VersionData version2) {
            if (version1.m_major < version2.m_major)
                return true;
            else if (version1.m_major > version2.m_major)
                return false;

            if (version1.m_minor < version2.m_minor)
                return true;
            else if (version1.m_minor > version2.m_minor)
                return false;

            if (version1.m_patch < version2.m_patch)
                return true;
            else if (version1.m_patch > version2.m_patch)
                return false;

            return true;
        }
    }

    public class VersionSerializer {
        /// <summary>
        /// JSON key names used by both Serialize and Deserialize.
        /// </summary>
        public static readonly string k_major = "major";
        public static readonly string k_minor = "minor";
        public static readonly string k_patch = "patch";
        public static readonly string k_version = "version";

        /// <summary>
        /// Returns false and writes nothing when root is null. Values are stored as strings:
        /// single-entry mode gives "version":"1.2.3", otherwise "major":"1", "minor":"2" and
        /// "patch":"3".
        /// </summary>
        public virtual bool Serialize(ref JSONNode root, VersionData version, bool singleEntry = false) {
            bool success = false;
            if (root != null) {
                if (singleEntry) {
                    root[k_version] = version.ToString();
                } else {
                    root[k_major] = version.major.ToString();
                    root[k_minor] = version.minor.ToString();
                    root[k_patch] = version.patch.ToString();
                }
                success = true;
            }
            return success;
        }

        /// <summary>
        /// A null node yields 0.0.0 without throwing. A node that fails the validity check throws
        /// ArgumentException.
        /// </summary>
        public virtual VersionData Deserialize(JSONNode jsonNode) {
            int major = 0, minor = 0, patch = 0;
            if (jsonNode != null) {
                // Passes the current source line number, which StackTrace reports as 0 when symbol
                // information is unavailable.
                if (!JsonUtil.IsNodeValid(jsonNode, new StackTrace(true).GetFrame(0).GetFileLineNumber())) {
                    throw new ArgumentException("Invalid JSON", "json");
                }
                var keys = new System.Collections.Generic.List<string>(jsonNode.Keys);
                // When "version" is present, the separate major, minor and patch keys are ignored
                // entirely.
                if (keys.Contains(k_version)) {
                    // If this yields an empty string, FromString produces 0.0.0.
                    string versionString = JsonUtil.ValidateString(jsonNode[k_version], string.Empty);
                    return VersionData.FromString(versionString);
                }
                if (keys.Contains(k_major)) {
                    // SimpleJSON's AsInt reads the string values that Serialize writes, such as
                    // "4", as 4.
                    major = jsonNode[k_major].AsInt;
                }
                if (keys.Contains(k_minor)) {
                    minor = jsonNode[k_minor].AsInt;
                }
                if (keys.Contains(k_patch)) {
                    patch = jsonNode[k_patch].AsInt;
                }
            }
            return new VersionData(major, minor, patch);
        }

        public virtual VersionData Deserialize(string json) {
            var root = JSON.Parse(json);
            // Malformed text therefore throws here instead of falling through to a default 0.0.0.
            if (!JsonUtil.IsNodeValid(root, new StackTrace(true).GetFrame(0).GetFileLineNumber())) {
                throw new ArgumentException("Invalid JSON", "json");
            }
            return Deserialize(root);
        }
    }
}
