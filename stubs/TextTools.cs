// Stand-in for the maker's text tools library (DORRENO.Common.TextTools), which cannot be had.
// Only the INI reader that SettingManager calls is here.
using System.Collections.Generic;
using System.IO;

namespace DORRENO.Common.TextTools
{
    /// <summary>
    /// One Name=Value entry of an INI file.
    /// </summary>
    public class Setting
    {
        /// <summary>
        /// The name left of the first '='.
        /// </summary>
        public string Parameter { get; set; }

        /// <summary>
        /// The value right of the first '='.
        /// </summary>
        public string Value { get; set; }
    }

    /// <summary>
    /// Reads INI files.
    /// </summary>
    public static class IniManager
    {
        /// <summary>
        /// Reads every Name=Value line of the file, in order. Section headers, blank lines, ';'
        /// comments and lines without '=' are skipped; names and values are trimmed.
        /// </summary>
        public static List<Setting> ReadAllSettings(string path)
        {
            var settings = new List<Setting>();
            foreach (var rawLine in File.ReadAllLines(path))
            {
                var line = rawLine.Trim();
                var separator = line.IndexOf('=');
                if (line.StartsWith(";") || line.StartsWith("[") || separator < 1)
                    continue;
                settings.Add(new Setting { Parameter = line.Substring(0, separator).Trim(), Value = line.Substring(separator + 1).Trim() });
            }
            return settings;
        }
    }
}
