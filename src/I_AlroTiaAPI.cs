/*
 * Gives a host application its static entry point to set up licensing, open and close the toolbox
 * window, and receive requests to run content. Initialize must run first, and ShowToolbox,
 * GetSessionId and ValidateId throw until it has. The window and its view model live in static
 * fields. The view model survives window closes, and its StartContent event is forwarded to
 * ExecuteContent.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Interop;
using Newtonsoft.Json;
using DORRENO.CALTANOR.AlroTia.DataModel;
using DORRENO.CALTANOR.Common.Licensing;
using DORRENO.CALTANOR.AlroTia.UI;
using DORRENO.CALTANOR.AlroTia.Updates;

namespace DORRENO.CALTANOR.AlroTia
{
    public static class ToolboxApi
    {
        /// <summary>
        /// This field is non-null only while a window is open; the Closed handler resets it, and
        /// IsToolboxOpen relies on that.
        /// </summary>
        private static Wnd_Toolbox _window;
        private static ToolboxVM _vm;
        private static ValidationClass _validation;
        private static string _licenseTag;

        public static bool IsToolboxOpen => _window != null;
        public static bool IsInitialized { get; private set; }
        public static bool IsLicensed => Utility.IsLicensed;
        public static string HostSoftwareName { get; private set; }
        public static string HostSoftwareVersion { get; private set; }

        /// <summary>
        /// Raised with the content piece whenever the cached view model raises StartContent.
        /// </summary>
        public static event ExecuteContentDelegate ExecuteContent;
        public delegate void ExecuteContentDelegate(ContentPiece content);

        public static void ShowToolbox()
        {
            if (!IsInitialized) throw new InvalidOperationException(
               $"Toolbox is not initialized.  Please call the Initialize method before attempting to use Toolbox API.");
            if (!IsLicensed) throw new InvalidOperationException(
                $"Toolbox is not licensed.  You must have a valid license to show Toolbox.");

            // handle already open
            if (_window != null)
            {
                _window.Activate();
                return;
            }
            // The handler is attached only when the view model is created, so reusing the view
            // model never doubles the forwarding to ExecuteContent.
            if (_vm == null)
            {
                _vm = new ToolboxVM();
                _vm.StartContent += (sender, content) =>
                {
                    ExecuteContent?.Invoke(content);
                };
            }
            else
            {
                // A reused view model starts each new window with both filters cleared.
                _vm.ContentTypeFilter.Clear();
                _vm.IndustryFilter.Clear();
            }
            _window = new Wnd_Toolbox { DataContext = _vm };

            // Sets the host process's main window as the native owner of the WPF window before it
            // is shown.
            new WindowInteropHelper(_window) { Owner = Process.GetCurrentProcess().MainWindowHandle };
            _window.Closed += (sender, e) => _window = null;
            _window.Show();
        }

        public static void HideToolbox()
        {
            _window?.Close();
            _window = null;
        }

        public static void DestroyCachedData()
        {
            _window?.Close();
            // Closing fires the Closed handler, which clears _window. Dropping the view model
            // makes the next ShowToolbox build a fresh one and subscribe again.
            _vm = null;
        }

        public static void SaveContentConfigurationJson(string path, IEnumerable<ContentPiece> content)
        {
            var provider = new JsonContentProvider(path);
            provider.SaveContent(content);
        }

        public static Guid GetSessionId(string securityKey)
        {
            if (!IsInitialized) throw new InvalidOperationException(
                        $"Toolbox is not initialized.  Please call the Initialize method before attempting to use Toolbox API.");

            // The id is handed out only to a caller passing this machine's name. Any other caller
            // gets Guid.Empty, which will not match in ValidateId.
            return securityKey == Environment.MachineName ? _validation.ValidationId : Guid.Empty;
        }

        public static bool ValidateId(Guid validationId)
        {
            if (!IsInitialized) throw new InvalidOperationException(
                       $"Toolbox is not initialized.  Please call the Initialize method before attempting to use Toolbox API.");

            return validationId == _validation.ValidationId;
        }

        public static void Initialize(string hostSoftware, string hostSoftwareVersion, string hostSoftwareLicenseTag)
        {
            HostSoftwareName = hostSoftware;
            HostSoftwareVersion = hostSoftwareVersion;
            _licenseTag = hostSoftwareLicenseTag;
            // Each call makes a new ValidationClass, so ids obtained before a re-initialization
            // stop validating.
            _validation = new ValidationClass();

            // IsInitialized is set even when the check reports no license; ShowToolbox checks
            // IsLicensed separately.
            Utility.CheckLicense(hostSoftwareVersion, hostSoftwareLicenseTag);
            IsInitialized = true;
        }

        public static void PresentLicensing()
        {
            // Repeats the check with the values stored by Initialize; before Initialize both are
            // null.
            Utility.CheckLicense(HostSoftwareVersion, _licenseTag);
        }
    }

    internal static class Utility
    {
        public static readonly List<Enums.ContentTypes> CacheableTypes = new List<Enums.ContentTypes>
        {
            Enums.ContentTypes.Macro,
            Enums.ContentTypes.Family,
            Enums.ContentTypes.Rvt,
        };

        /// <summary>
        /// Resolves under the current user's roaming application data folder; DllCache is its Cache
        /// subfolder.
        /// </summary>
        public static string BaseFolder => Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "QUAMERA", "Toolbox");

        public static string DllCache => Path.Combine(BaseFolder, "Cache");

        public static DORRENO.CALTANOR.AlroTia.Settings.SettingManager SettingManager { get; } = new DORRENO.CALTANOR.AlroTia.Settings.SettingManager();

        // license status reporting
        public static bool IsLicensed { get; set; }
        private static LicenseInterface _interface;
        public static CaltanorLicense License => _interface?.License;

        public static void CheckLicense(string revitVersion, string softwareTag)
        {
            // One LicenseInterface is created lazily and reused by later checks, so License
            // reflects the latest check.
            if (_interface == null) _interface = new LicenseInterface();

            // The identity is the machine and user names joined by an underscore, and the tag gets
            // a TB prefix, so tag X1 becomes TBX1.
            IsLicensed = _interface.CheckLicenseValidity(Environment.MachineName + "_" + Environment.UserName, "TB" + softwareTag, 
                "Toolbox", typeof(Utility).Assembly.GetName().Version.ToString(), 
                "pack://application:,,,/AlroTia;component/Images/Icon_Toolbox_48.png", revitVersion, 14);
        }
    }

    // used for ensuring API calls come from the same source that initialized
    internal class ValidationClass
    {
        private Guid _id = Guid.NewGuid();
        public Guid ValidationId => _id;
    }
}
