using System;
using System.IO;

namespace SlimIni
{
    // Reads values from an ini file: [Section] lines and Key=Value lines.
    public class IniFile
    {
        private readonly string path;
        public IniFile(string INIPath)
        {
            path = INIPath;
        }
        /// <summary>
        /// The key's value in the section, "" when the section or the key is missing.
        /// </summary>
        public string IniReadValue(string Section, string Key)
        {
            string CurrSection = "";
            foreach (string FileLine in File.ReadAllLines(path))
            {
                string MyLine = FileLine.Trim();
                int EqIndex = MyLine.IndexOf('=');
                if (MyLine.StartsWith("[") && MyLine.EndsWith("]"))
                    CurrSection = MyLine.Substring(1, MyLine.Length - 2).Trim();
                else if (EqIndex > 0 && string.Equals(CurrSection, Section, StringComparison.OrdinalIgnoreCase)
                    && string.Equals(MyLine.Substring(0, EqIndex).Trim(), Key, StringComparison.OrdinalIgnoreCase))
                    return MyLine.Substring(EqIndex + 1).Trim();
            }
            return "";
        }
    }
}
