/*
 * Checks three things. SettingManager reads Toolbox.ini from beside its assembly. UpdateDialogVM
 * picks the builds newer than 1.5 out of an update log given by file Url. The licence check
 * refuses. ReadLog points the shared Utility.SettingManager at a temp file and resets it
 * afterwards, so the log has to be read inside the constructor.
 */
using System;
using System.IO;
using System.Linq;
using DORRENO.CALTANOR.AlroTia.Settings;
using DORRENO.CALTANOR.AlroTia.Updates;
using Xunit;

namespace DORRENO.CALTANOR.AlroTia.Tests
{
    public class SettingsAndUpdatesTests
    {
        [Fact]
        public void ToolboxIniGivesProviderPathsAndUpdateLogUrl()
        {
            // The ini has to sit in the assembly's folder. It is deleted in finally so that later
            // SettingManager instances do not read it.
            var iniPath = Path.Combine(Path.GetDirectoryName(typeof(SettingManager).Assembly.Location), "Toolbox.ini");
            // Mixes a section header, a comment, a blank line and spaces around "=" and the value.
            // Only the two LocalConfig values and UpdateLogUrl should come out, trimmed.
            File.WriteAllText(iniPath, "[Sources]\n; a comment\nLocalConfig1=/data/content.json\n\nLocalConfig2 = http://127.0.0.1:8080/query? \nUpdateLogUrl=file:///tmp/toolbox_updatelog.xml\n");
            try
            {
                var settings = new SettingManager();

                Assert.Equal(new[] { "/data/content.json", "http://127.0.0.1:8080/query?" }, settings.LocalProviderPaths);
                Assert.Equal("file:///tmp/toolbox_updatelog.xml", settings.UpdateLogUrl);
            }
            finally
            {
                File.Delete(iniPath);
            }
        }

        private static UpdateDialogVM ReadLog(string log)
        {
            var path = Path.GetTempFileName();
            File.WriteAllText(path, log);
            Utility.SettingManager.UpdateLogUrl = new Uri(path).AbsoluteUri;
            try
            {
                // The log is read while the Url is still set and the file still exists; the
                // finally block runs only after the constructor returns.
                return new UpdateDialogVM(new Version(1, 5));
            }
            finally
            {
                Utility.SettingManager.UpdateLogUrl = null;
                File.Delete(path);
            }
        }

        [Fact]
        public void UpdateLogListsNewerBuildsAndRejectsMissingAttributes()
        {
            var updates = ReadLog(@"<?xml version=""1.0""?>
                <Builds DownloadURL=""https://example.invalid/download"" HistoryURL=""https://example.invalid/history"">
                  <Build Version=""2.0"" ReleaseDate=""2026-11-01"" Description=""New""><Change Description=""Faster sync"" /></Build>
                  <Build Version=""1.0"" ReleaseDate=""2025-01-01"" Description=""Old"" />
                </Builds>");

            Assert.True(updates.IsValid);
            Assert.True(updates.HasNewBuilds);
            // Against a running 1.5, only the 2.0 build counts as new, and LatestBuild carries its
            // single change line.
            Assert.Equal(new[] { new Version(2, 0) }, updates.NewBuilds.Select(x => x.BuildVersion));
            Assert.Equal("Faster sync", updates.LatestBuild.Updates.Single().Text);
            Assert.Equal("https://example.invalid/download", updates.DownloadURL);
            Assert.Equal("https://example.invalid/history", updates.HistoryURL);

            // A build without a ReleaseDate attribute makes IsValid false for the whole log.
            Assert.False(ReadLog(@"<Builds DownloadURL=""d"" HistoryURL=""h""><Build Version=""2.0"" Description=""x"" /></Builds>").IsValid);
        }

        [Fact]
        public void LicenceCheckIsRefused()
        {
            // The check is refused, leaving IsLicensed false and no licence object.
            Utility.CheckLicense("2024", "RVT");

            Assert.False(Utility.IsLicensed);
            Assert.Null(Utility.License);
        }
    }
}
