using System;
using System.Collections.Generic;
using System.IO;

namespace LormeDex
{
    /// <summary>
    /// Reads an INI file once: "[section]" lines, "key=value" lines, ';' or '#' comments.
    /// Sections and keys match whatever their case; a missing file, section or key gives null.
    /// </summary>
    public class IniParser
    {
        private readonly Dictionary<string, string> settings = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        public IniParser(string iniPath)
        {
            if (!File.Exists(iniPath))
                return;
            string section = "";
            foreach (string rawLine in File.ReadAllLines(iniPath))
            {
                string line = rawLine.Trim();
                if (line.Length == 0 || line.StartsWith(";") || line.StartsWith("#"))
                    continue;
                if (line.StartsWith("[") && line.EndsWith("]"))
                {
                    section = line.Substring(1, line.Length - 2).Trim();
                    continue;
                }
                int equals = line.IndexOf('=');
                if (equals > 0)
                    settings[section + "\n" + line.Substring(0, equals).Trim()] = line.Substring(equals + 1).Trim();
            }
        }

        public string GetSetting(string sectionName, string settingName)
        {
            string value;
            return settings.TryGetValue(sectionName + "\n" + settingName, out value) ? value : null;
        }
    }
}
