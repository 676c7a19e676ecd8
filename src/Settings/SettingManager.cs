/*
 * Reads Toolbox.ini from the assembly's own folder once, at construction. It collects the value of
 * every setting whose name starts with LocalConfig into LocalProviderPaths, in file order, and
 * takes the UpdateLogUrl value. When the file is missing, the list stays empty and UpdateLogUrl
 * stays null.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DORRENO.Common.TextTools;

namespace DORRENO.CALTANOR.AlroTia.Settings
{
    internal class SettingManager
    {
        public List<string> LocalProviderPaths { get; set; }

        /// <summary>
        /// The address of the update log, from the UpdateLogUrl entry; null when it is not set.
        /// </summary>
        public string UpdateLogUrl { get; set; }


        public SettingManager()
        {
            LocalProviderPaths = new List<string>();

            var iniPath = Path.Combine(Path.GetDirectoryName(GetType().Assembly.Location), "Toolbox.ini");
            if (!File.Exists(iniPath))
                return;

            var settings = IniManager.ReadAllSettings(iniPath);
            foreach (Setting setting in settings.Where(x => x.Parameter.StartsWith("LocalConfig")))
                LocalProviderPaths.Add(setting.Value);
            UpdateLogUrl = settings.FirstOrDefault(x => x.Parameter == "UpdateLogUrl")?.Value;

        }
    }
}
