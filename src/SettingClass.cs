using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace 名札クリエーター
{
    /// <summary>
    /// The program's settings (window placement, zoom, licence key, ...), kept as plain text in
    /// the data folder: one "key=value" a line. Free of WPF so the tests can compile it.
    /// </summary>
    public class SettingClass
    {
        public string documentPath;

        const string settingFileName = "設定.txt";

        Dictionary<string, string> values = new Dictionary<string, string>();

        //================================================
        /// <summary>
        /// "" means the settings file in documentPath. A missing file is no error: the settings
        /// stay empty.
        /// </summary>
        public bool Load(string fileName)
        {
            values.Clear();
            if (fileName == "") { fileName = Path.Combine(documentPath, settingFileName); }
            if (!File.Exists(fileName)) { return true; }

            foreach (string line in File.ReadAllLines(fileName, Encoding.UTF8))
            {
                int pos = line.IndexOf('=');
                if (pos < 1) { continue; }
                values[line.Substring(0, pos)] = line.Substring(pos + 1);
            }
            return true;
        }

        //================================================
        public bool Save(string fileName)
        {
            if (fileName == "") { fileName = Path.Combine(documentPath, settingFileName); }
            var lines = new List<string>();
            foreach (var pair in values)
            {
                lines.Add(pair.Key + "=" + pair.Value);
            }
            File.WriteAllLines(fileName, lines, Encoding.UTF8);
            return true;
        }

        //================================================
        /// <summary>
        /// null when the key was never set.
        /// </summary>
        public string GetValue(string key)
        {
            string value;
            if (values.TryGetValue(key, out value)) { return value; }
            return null;
        }

        public string GetValue(string key, string defaultValue)
        {
            return GetValue(key) ?? defaultValue;
        }

        /// <summary>
        /// A stored value that is not a number reads as the default.
        /// </summary>
        public double GetDoubleValue(string key, string defaultValue)
        {
            double value;
            if (double.TryParse(GetValue(key, defaultValue), NumberStyles.Float, CultureInfo.InvariantCulture, out value)) { return value; }
            double.TryParse(defaultValue, NumberStyles.Float, CultureInfo.InvariantCulture, out value);
            return value;
        }

        //================================================
        public void SetValue(string key, string value)
        {
            values[key] = value;
        }

        public void SetValue(string key, double value)
        {
            SetValue(key, value.ToString("R", CultureInfo.InvariantCulture));
        }
    }
}
