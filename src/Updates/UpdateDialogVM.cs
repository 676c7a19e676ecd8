/*
 * Loads the release history from an XML update log and exposes what a dialog needs to compare it
 * with the running version. The constructor fetches and parses the log synchronously, and any
 * failure leaves IsValid false. The computed properties then query the build list for newer
 * builds, the latest build and the status text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Xml;

namespace DORRENO.CALTANOR.AlroTia.Updates
{
    class UpdateDialogVM : UI.NotifyBase
    {
        #region Display Properties

        #region Is Valid
        private readonly bool _valid;
        public bool IsValid => _valid;
        #endregion

        #region Builds
        /// <summary>
        /// A build counts as new when its Version is greater. With current 2.1 and builds 2.2 and
        /// 2.0, there is one new build and the out-of-date text shows.
        /// </summary>
        public bool HasNewBuilds => _builds.FirstOrDefault(x => x.BuildVersion > _currentBuild) != null;

        public List<BuildVM> NewBuilds => _builds.Where(x => x.BuildVersion > _currentBuild).ToList();

        /// <summary>
        /// Null when the log held no builds.
        /// </summary>
        public BuildVM LatestBuild => _builds.OrderByDescending(x => x.BuildVersion).FirstOrDefault();

        #region Current Version
        private readonly Version _currentBuild;
        public Version CurrentBuild => _currentBuild;
        #endregion

        #region Download URL
        private string _downloadURL = string.Empty;
        public string DownloadURL
        {
            get { return _downloadURL; }
            set
            {
                if (_downloadURL == value) return;
                _downloadURL = value;
                OnPropertyChanged(nameof(DownloadURL));
            }
        }
        #endregion

        #region History URL
        private string _historyURL = string.Empty;
        public string HistoryURL
        {
            get { return _historyURL; }
            set
            {
                if (_historyURL == value) return;
                _historyURL = value;
                OnPropertyChanged(nameof(HistoryURL));
            }
        }
        #endregion

        #region Is Current Text
        public string IsCurrentText => HasNewBuilds ? "Your software is out of date" : "Your software is up to date";
        #endregion

        #endregion
        #endregion

        public UpdateDialogVM(Version currentVersion)
        {
            _currentBuild = currentVersion;

            // ReadBuilds runs after _currentBuild is set and after field initializers, so _builds
            // already exists.
            _valid = ReadBuilds();
        }

        private bool ReadBuilds()
        {
            try
            {
                // webclient: download update xml
                var document = new XmlDocument { XmlResolver = null };
                string updateFileName = "toolbox_updatelog.xml";
                // Toolbox.ini's UpdateLogUrl, when set, replaces the vendor's address.
                string updateFileURL = Utility.SettingManager.UpdateLogUrl ?? "https://www.toolbox-releases.example/appres/toolbox/" + updateFileName;
                
                // Downloads the whole log as a string on the calling thread; network errors land
                // in the catch below.
                using (var client = new WebClient()) document.LoadXml(client.DownloadString(updateFileURL));


                // LastChild is taken as the root element, which skips any XML declaration before
                // it.
                XmlNode doc = document.LastChild;

                // lookup link to download
                _downloadURL = doc.Attributes["DownloadURL"].Value;
                // lookup page with links to other versions
                _historyURL = doc.Attributes["HistoryURL"].Value;

                // Each child of the root must be an element carrying Version, ReleaseDate and
                // Description. A missing attribute or an unparsable value throws and ends reading
                // with false.
                foreach (XmlElement buildNode in doc.ChildNodes)
                {
                    var buildVM = new BuildVM
                    {
                        BuildVersion = Version.Parse(buildNode.Attributes["Version"].Value),
                        ReleaseDate = DateTime.Parse(buildNode.Attributes["ReleaseDate"].Value),
                        Description = buildNode.Attributes["Description"].Value
                    };

                    foreach (XmlNode change in buildNode.ChildNodes)
                    {
                        buildVM.Updates.Add(new UpdateItem { Text = change.Attributes["Description"].Value });
                    }
                    _builds.Add(buildVM);
                }

                // sort builds descending
                _builds = _builds.OrderByDescending(x => x.BuildVersion).ToList();
            }
            catch
            {
                // Every exception is swallowed here; the failure shows only through IsValid.
                return false;
            }

            return true;
        }
        private List<BuildVM> _builds = new List<BuildVM>();
    }
}
