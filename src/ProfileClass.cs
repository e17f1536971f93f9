/*
 * Keeps string settings in an XML tree of Section elements holding Key elements, both matched by
 * their Name attribute, with the key's text as the value. Load remembers the folder and replaces
 * the tree, WriteString adds missing sections and keys as needed, and Save writes the tree back,
 * by default into the loaded folder. The typed readers and writers go through text with the
 * invariant culture, so stored numbers read the same under any regional setting.
 */
namespace BloodTest {
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Xml.Linq;

    /// <summary>
    /// 設定ファイル（Profile.xml）: string values under a section and a key.
    /// </summary>
    public class ProfileClass
    {
        public const string FileName = "Profile.xml";
        /// <summary>
        /// Set only by Load, and used by Save when it is given an empty folder.
        /// </summary>
        string folder = "";
        XElement root = new XElement("Profile");

        /// <summary>
        /// Remembers folder and reads its Profile.xml. Without the file the profile starts empty.
        /// </summary>
        public void Load(string folder)
        {
            this.folder = folder;
            string path = Path.Combine(folder, FileName);
            root = File.Exists(path) ? XElement.Load(path) : new XElement("Profile");
        }

        /// <summary>
        /// Writes Profile.xml into folder, or into the loaded folder when folder is "".
        /// </summary>
        public void Save(string folder)
        {
            if (folder == "") folder = this.folder;
            Directory.CreateDirectory(folder);
            root.Save(Path.Combine(folder, FileName));
        }

        private XElement Section(string section)
        {
            // The first Section with that Name wins; with none this gives null, which Key passes
            // on as null.
            return root.Elements("Section").FirstOrDefault(x => (string)x.Attribute("Name") == section);
        }

        private static XElement Key(XElement sec, string key)
        {
            return sec?.Elements("Key").FirstOrDefault(x => (string)x.Attribute("Name") == key);
        }

        public string ReadString(string section, string key, string def)
        {
            XElement k = Key(Section(section), key);
            return k == null ? def : k.Value;
        }

        public void WriteString(string section, string key, string value)
        {
            XElement sec = Section(section);
            if (sec == null) {
                sec = new XElement("Section", new XAttribute("Name", section));
                root.Add(sec);
            }
            XElement k = Key(sec, key);
            if (k == null) {
                k = new XElement("Key", new XAttribute("Name", key));
                sec.Add(k);
            }
            // A null value is stored as empty text, so a later read returns "" rather than the
            // default.
            k.Value = value ?? "";
        }

        // A value that does not read as a number gives the default.
        public int ReadInt(string section, string key, string def)
        {
            if (int.TryParse(ReadString(section, key, def), NumberStyles.Integer, CultureInfo.InvariantCulture, out int n)) return n;
            // The default is text parsed here, so it must itself be an integer; for example def
            // "0" gives 0 when the key holds "abc".
            return int.Parse(def, CultureInfo.InvariantCulture);
        }

        public void WriteInt(string section, string key, int value)
        {
            WriteString(section, key, value.ToString(CultureInfo.InvariantCulture));
        }

        public bool ReadBool(string section, string key, bool def)
        {
            // The fallback "" fails TryParse, so a missing key returns def.
            if (bool.TryParse(ReadString(section, key, ""), out bool b)) return b;
            return def;
        }

        public void WriteBool(string section, string key, bool value)
        {
            WriteString(section, key, value.ToString());
        }

        public double ReadDouble1(string section, string key, string def)
        {
            if (double.TryParse(ReadString(section, key, def), NumberStyles.Float, CultureInfo.InvariantCulture, out double d)) return d;
            return double.Parse(def, CultureInfo.InvariantCulture);
        }

        public void WriteDouble1(string section, string key, double value)
        {
            // The round-trip format "R" keeps every digit, so ReadDouble1 gets back the same
            // double.
            WriteString(section, key, value.ToString("R", CultureInfo.InvariantCulture));
        }
    }
}
