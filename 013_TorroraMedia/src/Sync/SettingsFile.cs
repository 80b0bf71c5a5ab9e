/*
 * A settings file of the engine: one "NAME=value" per line, read whole and written whole.
 */
namespace Torrora.Media.Sync
{
    using System.Collections.Generic;
    using System.IO;

    /// <summary>
    /// Keeps a settings file's pairs in a dictionary: the constructor reads the file once, Get and
    /// Set touch only that dictionary, and Save writes every pair back over the file, so changes
    /// are lost without Save.
    /// </summary>
    internal class SettingsFile
    {
        private readonly string _path;
        private readonly Dictionary<string, string> _values = new Dictionary<string, string>();

        public SettingsFile(string path)
        {
            _path = path;
            Existed = File.Exists(path);
            if (Existed)
            {
                foreach (string line in File.ReadAllLines(path))
                {
                    // A line with no '=' or with '=' first (an empty name) is skipped; the value
                    // keeps any later '=', so "A=b=c" gives A = "b=c", and a repeated name keeps
                    // its last value.
                    int split = line.IndexOf('=');
                    if (split > 0)
                    {
                        _values[line.Substring(0, split)] = line.Substring(split + 1);
                    }
                }
            }
        }

        /// <summary>
        /// The file was there when this object read it.
        /// </summary>
        public bool Existed { get; private set; }

        public string Get(string name, string defaultValue)
        {
            string value;
            return _values.TryGetValue(name, out value) ? value : defaultValue;
        }

        public long Get(string name, long defaultValue)
        {
            long value;
            // A missing name gives null, which fails to parse, so both a missing name and text
            // such as "12x" yield the default.
            return long.TryParse(Get(name, (string) null), out value) ? value : defaultValue;
        }

        public void Set(string name, object value)
        {
            // Null is stored as an empty string, so the string Get then returns "" rather than its
            // default.
            _values[name] = value == null ? string.Empty : value.ToString();
        }

        public void Save()
        {
            // Creating the folder first lets the first Save succeed where the folder does not yet
            // exist.
            Directory.CreateDirectory(Path.GetDirectoryName(_path));
            List<string> lines = new List<string>();
            foreach (KeyValuePair<string, string> pair in _values)
            {
                lines.Add(pair.Key + "=" + pair.Value);
            }
            File.WriteAllLines(_path, lines.ToArray());
            Existed = true;
        }
    }
}
