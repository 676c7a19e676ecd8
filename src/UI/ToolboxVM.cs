/*
 * Backs the toolbox window by gathering content from a list of providers and showing it through a
 * sorted, filtered view. The list holds a fixed REST source plus one provider per configured path
 * from the settings. Each provider's items are fetched on a background task and added to Content.
 * The view's filter combines host software and version checks, the content type and industry
 * toggle sets, and a case-insensitive search, and changing any of them refreshes the view.
 * Commands sync out-of-date items, open read-me links, show the about and update dialogs, and
 * start content; starting caches the item first when its type is cacheable, then raises
 * StartContent.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;
using DORRENO.CALTANOR.AlroTia.DataModel;
using DORRENO.CALTANOR.AlroTia.Updates;

namespace DORRENO.CALTANOR.AlroTia.UI
{
    /// <summary>
    /// Handles the VM backign for the Toolbox Window, and manages the loading & display of content
    /// </summary>
    internal class ToolboxVM : NotifyBase
    {
        /// <summary>
        /// Backing fields; both setters skip the property-change notification when the same value
        /// is assigned again.
        /// </summary>
        private ContentPiece _selectedContent;
        private string _searchTerm;

        /// <summary>
        /// Each ContentType will be a tile on the UI, and this delegate will always point back to the
        /// Toolbox instantiating class, and will take the selected content as argument
        /// </summary>
        public delegate void StartContentDelegate(ToolboxVM sender, ContentPiece content);

        /// <summary>
        /// Fires when the user has requested to start content. Delegate will point back to the
        /// instantiating class and take the ContentPiece as argument.
        /// </summary>
        public event StartContentDelegate StartContent;

        // UI Stuff
        private readonly CollectionViewSource _contentView;
        /// <summary>
        /// Built once in the constructor; ReloadAllContent fetches from each entry that is not
        /// already loading.
        /// </summary>
        private readonly List<IContentProvider> _contentProviders;

        // Public Properties
        public ObservableCollection<ContentPiece> Content { get; }
        /// <summary>
        /// The view the UI binds to: Content sorted by Name ascending and passed through
        /// PassesFilter.
        /// </summary>
        public ICollectionView ContentView { get { return _contentView.View; } }
        /// <summary>
        /// Every Industries value, ordered by its numeric value.
        /// </summary>
        public IEnumerable<Enums.Industries> IndustryOptions => from Enums.Industries x 
                                                                in Enum.GetValues(typeof(Enums.Industries)) 
                                                                orderby (int)x select x;

        public IEnumerable<Enums.ContentTypes> ContentTypeOptions
        {
            get
            {
                // Code_Block is never offered. The rest follow GetUiOrder, so Family comes first
                // and unlisted types (rank 50) come last, keeping their enum order among
                // themselves because LINQ orderby is stable.
                var types = from Enums.ContentTypes x
                    in System.Enum.GetValues(typeof(Enums.ContentTypes)) where x != Enums.ContentTypes.Code_Block orderby this.GetUiOrder(x) select x;
                return types;
            }
        }
        /// <summary>
        /// An empty set means no filtering on that dimension; each add or remove refreshes the view
        /// through Filter_CollectionChanged.
        /// </summary>
        public ObservableCollection<Enums.ContentTypes> ContentTypeFilter { get; }
        public ObservableCollection<Enums.Industries> IndustryFilter { get; }
        public ContentPiece SelectedContent
        {
            get { return _selectedContent; }
            set
            {
                if (_selectedContent == value) return;
                _selectedContent = value;
                OnPropertyChanged();
            }
        }
        public string SearchTerm
        {
            get { return _searchTerm; }
            set
            {
                if (_searchTerm == value) return;
                _searchTerm = value;
                OnPropertyChanged();
                // The filter reads SearchTerm, but a property change alone does not re-run a
                // collection view's filter, so the view is refreshed explicitly.
                ContentView.Refresh();
            }
        }
        /// <summary>
        /// Providers whose fetch is in progress; GetContentAsync adds a provider before fetching
        /// and removes it on both the success and the error path.
        /// </summary>
        public ObservableCollection<IContentProvider> LoadingProviders { get; set; }
        public bool IsLoadingContent => LoadingProviders.Any();

        // Commands
        public ICommand CmdFilterContentType { get; }
        public ICommand CmdFilterIndustry { get; }
        public ICommand CmdSyncContent { get; }
        public ICommand CmdStartContent { get; }
        public ICommand CmdAbout { get; }
        public ICommand CmdCheckUpdates { get; }
        public ICommand CmdReloadContent { get; }
        public ICommand CmdReadMe { get; }

        public ToolboxVM()
        {
            // Init Lists
            Content = new ObservableCollection<ContentPiece>();
            LoadingProviders = new ObservableCollection<IContentProvider>();
            ContentTypeFilter = new ObservableCollection<Enums.ContentTypes>();
            IndustryFilter = new ObservableCollection<Enums.Industries>();
            ContentTypeFilter.CollectionChanged += Filter_CollectionChanged;
            IndustryFilter.CollectionChanged += Filter_CollectionChanged;
            LoadingProviders.CollectionChanged += LoadingProviders_CollectionChanged;

            // Configure View     
            _contentView = new CollectionViewSource { Source = Content };
            _contentView.SortDescriptions.Add(new SortDescription("Name", ListSortDirection.Ascending));
            // Items that are not a ContentPiece are rejected outright.
            _contentView.Filter += (sender, args) => args.Accepted = args.Item is ContentPiece content && PassesFilter(content);


            // Filter Commands
            CmdFilterContentType = new RelayCommand(parameter =>
            {
                // Toggles the value in its filter set: a present value is removed and an absent
                // one is added; a parameter of any other type is ignored.
                if (!(parameter is Enums.ContentTypes f)) return;
                if (ContentTypeFilter.Contains(f)) ContentTypeFilter.Remove(f);
                else ContentTypeFilter.Add(f);
            });
            CmdFilterIndustry = new RelayCommand(parameter =>
            {
                if (!(parameter is Enums.Industries industry)) return;
                if (IndustryFilter.Contains(industry)) IndustryFilter.Remove(industry);
                else IndustryFilter.Add(industry);
            });

            // Content Commands
            CmdSyncContent = new RelayCommand(SyncContent, CanSync);
            // CanStartContent looks at SelectedContent, not at the command parameter.
            CmdStartContent = new RelayCommand(SendStartContent, CanStartContent);
            CmdAbout = new RelayCommand(parameter => ShowAbout());
            // Passes the running assembly's version to the update dialog's view model.
            CmdCheckUpdates = new RelayCommand(parameter => new Dlg_Updates(new UpdateDialogVM(typeof(ToolboxVM).Assembly.GetName().Version)).ShowDialog());
            CmdReloadContent = new RelayCommand(ReloadAllContent);
            CmdReadMe = new RelayCommand(parameter =>
            {
                if (!(parameter is ContentPiece content))
                    return;
                // Only absolute http or https links, or any non-blank link from a
                // JsonContentProvider, reach Process.Start.
                if (!IsOpenableReadMeLink(content))
                {
                    MessageBox.Show("There was an error showing the read more document:\n\nThe link is not a web address.", "Error",
                        MessageBoxButton.OK, MessageBoxImage.Error);
                    return;
                }
                try
                {
                    // A failure to open the link is reported in a message box rather than thrown.
                    Process.Start(content.ReadMeLink);
                }
                catch (Exception e)
                {
                    MessageBox.Show("There was an error showing the read more document:\n\n" + e.Message, "Error",
                        MessageBoxButton.OK, MessageBoxImage.Error);
                }
            });
            // The fixed REST provider is always first; configured paths follow in settings order.
            _contentProviders = new List<IContentProvider>()
                { new RestContentProvider("https://www.toolbox-vendor.example/community/wp-json/wp/v2/toolbox") };
                
            foreach (var setting in Utility.SettingManager.LocalProviderPaths)
            {
                if (setting.ToLower().StartsWith("http"))
                {
                    if (setting.ToLower().EndsWith("?"))
                        _contentProviders.Add(new QueryContentProvider(setting.Trim('?')));
                    else
                        _contentProviders.Add(new RestContentProvider(setting));
                }
                else
                    _contentProviders.Add(new JsonContentProvider(setting));
            }
            // Starts loading during construction; the fetches run in the background and fill
            // Content as each one completes.
            ReloadAllContent(null);
        }
        
        public void ReloadAllContent(object commandParameter)
        {
            // The list is cleared before refetching, otherwise every provider's items would be
            // duplicated. A provider still loading is not fetched again: its items arrive after
            // the clear.
            Content.Clear();
            SelectedContent = null;
            // ToList is needed for ForEach. Each GetContentAsync call returns once its background
            // fetch is started, so the providers load concurrently.
            _contentProviders.Where(p => !LoadingProviders.Contains(p)).ToList().ForEach(GetContentAsync);
        }
        private void SendStartContent(object commandParameter)
        {
            // Error Condition
            if (!(commandParameter is ContentPiece content))
            {
                MessageBox.Show("Command parameter was not a content piece and could not be sent", "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }
            try
            {
                // Only cacheable types are downloaded, and only when no cached copy exists. A
                // caching failure stops the start, so StartContent is not raised for that item.
                if (Utility.CacheableTypes.Contains(content.ContentType) && CacheManager.GetCachedVersion(content) == null)
                    CacheManager.DownloadToCache(content);
            }
            catch (Exception e)
            {
                MessageBox.Show("There was an error caching the content, content could not be started:\n\n" + e.Message, "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }

            // Valid Call
            StartContent?.Invoke(this, content);
        }
        private void SyncContent(object commandParameter)
        {
            // With a ContentPiece parameter only that item is synced; otherwise every out-of-date
            // item in Content is synced in turn.
            if (commandParameter is ContentPiece content)
            {
                try
                {
                    content.Provider.SyncContent(content);
                }
                catch (Exception e)
                {
                    MessageBox.Show("There was an error syncing the content '" + content.Name + "':\n\n" + e.Message, "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                }
            }
            else
            {
                foreach (var cp in Content.Where(x => x.IsOutOfDate))
                {
                    try
                    {
                        // Each failure is shown, and the loop goes on with the next item.
                        cp.Provider.SyncContent(cp);
                    }
                    catch (Exception e)
                    {
                        MessageBox.Show("There was an error syncing the content '" + cp.Name + "':\n\n" + e.Message, "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                    }
                }
            }

        }
        
        /// <summary>
        /// Blocks starting while nothing is selected or while the selected item is syncing.
        /// </summary>
        private bool CanStartContent(object obj) => SelectedContent != null && !SelectedContent.IsSyncing;
        private static bool IsOpenableReadMeLink(ContentPiece content)
        {
            if (String.IsNullOrWhiteSpace(content.ReadMeLink))
                return false;
            if (Uri.TryCreate(content.ReadMeLink, UriKind.Absolute, out var link) &&
                (link.Scheme == Uri.UriSchemeHttp || link.Scheme == Uri.UriSchemeHttps))
                return true;
            // Locally configured sources may point at local documents
            return content.Provider is JsonContentProvider;
        }
        /// <summary>
        /// Mirrors SyncContent: a single item must be out of date and not already syncing. With no
        /// item, the command is enabled when any item is out of date, whether or not it is syncing.
        /// </summary>
        private bool CanSync(object obj)
        {
            if (obj is ContentPiece content)
                return content.IsOutOfDate && !content.IsSyncing;
            return Content.Any(x => x.IsOutOfDate);
        }
        private async void GetContentAsync(IContentProvider provider)
        {
            // Added before the fetch so a ReloadAllContent during loading does not start a second
            // fetch for this provider.
            LoadingProviders.Add(provider);
            // GetContent runs on a thread-pool task. Any exception becomes a one-item list whose
            // item is named <error> and carries the message in LongDescription.
            var data = (await Task.Factory.StartNew(() =>
            {
                try
                {
                    return provider.GetContent();
                }
                catch (Exception e)
                {
                    return new List<ContentPiece>()
                    {
                        new ContentPiece()
                        {
                            Name = "<error>",
                            LongDescription = e.Message,
                            ReadMeLink = e.StackTrace
                        }
                    };
                }
            })).ToList();

            // A result of exactly one item named <error> is taken as the failure marker, so
            // nothing from this provider is added.
            if (data.Count == 1 && data.First().Name == "<error>")
            {
                // DisplayName is read from each concrete provider type, so the provider is found
                // by type tests, with a placeholder for any other type.
                var name = provider is JsonContentProvider jsonP ? jsonP.DisplayName :
                            provider is RestContentProvider restP ? restP.DisplayName :
                            provider is QueryContentProvider queryP ? queryP.DisplayName :
                            "<Unknown Provider>";
                MessageBox.Show("There was an error getting content from '" + name + "':\n\n" + data.First().LongDescription, "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                LoadingProviders.Remove(provider);
                return;
            }

            // Runs after the await, back on the context that called GetContentAsync.
            foreach (var cp in data)
                Content.Add(cp);
            LoadingProviders.Remove(provider);
        }

        private void ShowAbout()
        {
            // The about page receives the version and the license expiry as query values.
            // Dlg_Portal merges them into the url and falls back to the local static page on a
            // navigation error, when that file exists.
            var baseUrl = @"http://www.toolbox-vendor.example/appres/toolbox/toolbox_about.php";
            // The expiry is written as year-month-day without zero padding; with no license, its
            // value is null.
            var postParams = new Dictionary<string, string>()
            {
                {"version", typeof(ToolboxVM).Assembly.GetName().Version.ToString()},
                {"licenseExpiry", Utility.License?.Expiration.ToString("yyyy-M-d")}
            };
            // The fallback page sits in a Static About folder beside the assembly.
            var fallbackPath = Path.Combine(Path.GetDirectoryName(typeof(ToolboxVM).Assembly.Location), "Static About", "toolbox_static_about.html");

            new Dlg_Portal(baseUrl, postParams, fallbackPath, MinWidth: 660, MinHeight: 720).ShowDialog();
        }

        /// <summary>
        /// Determines whether a given ContentPiece passes the applied filters, used by the CollectionViewSource to filter out UI displayed content
        /// </summary>
        private bool PassesFilter(ContentPiece content)
        {
            // First pass check, make sure host software is always honored
            if (content.HostSoftware.Any(x => !String.IsNullOrWhiteSpace(x)) && 
                !content.HostSoftware.Contains("All") && 
                !content.HostSoftware.Contains(ToolboxApi.HostSoftwareName))
                return false;
            // Works like the host software check above: a version list with any non-blank entry
            // must contain All or exactly the running host version.
            if (content.HostSoftwareSupportedVersions.Any(x => !String.IsNullOrWhiteSpace(x)) &&
                !content.HostSoftwareSupportedVersions.Contains("All") &&
                !content.HostSoftwareSupportedVersions.Contains(ToolboxApi.HostSoftwareVersion))
                return false;

            // Second pass check. if filters have been applied apply filters
            if (ContentTypeFilter.Any() && !ContentTypeFilter.Contains(content.ContentType))
                return false;
            // Content with null Industries passes the industry filter; otherwise at least one of
            // its industries must be in the set. The search that follows matches case-insensitive
            // substrings of Name, LongDescription or any keyword, e.g. "tag" matches a Name of
            // "Wall Tags". A blank term passes everything.
            if (IndustryFilter.Any() && content.Industries != null && !content.Industries.Any(x => IndustryFilter.Contains(x)))
                return false;

            // First wins, this content will be displayed
            return (String.IsNullOrWhiteSpace(SearchTerm) ||
                (content.Name != null && content.Name.ToLower().Contains(SearchTerm.ToLower())) ||
                (content.LongDescription != null && content.LongDescription.ToLower().Contains(SearchTerm.ToLower())) ||
                (content.Keywords != null && content.Keywords.Any(x => x.ToLower().Contains(SearchTerm.ToLower()))));
        }
        
        /// <summary>
        /// Rank used by ContentTypeOptions; a lower rank is shown first.
        /// </summary>
        private int GetUiOrder(Enums.ContentTypes cType)
        {
            switch (cType)
            {
                case Enums.ContentTypes.Macro:
                    return 3;
                case Enums.ContentTypes.Family:
                    return 1;
                case Enums.ContentTypes.Rvt:
                    return 4;
                case Enums.ContentTypes.Dynamo:
                    return 2;
                case Enums.ContentTypes.Video:
                    return 5;
                case Enums.ContentTypes.WhitePaper:
                    return 6;
                case Enums.ContentTypes.Blog:
                    return 7;
                default:
                    return 50;
            }
        }
        // Event Listeners
        private void LoadingProviders_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // IsLoadingContent is computed from LoadingProviders and has no setter, so its change
            // is raised here.
            OnPropertyChanged("IsLoadingContent");
        }
        private void Filter_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Re-runs PassesFilter for every item after a filter set changes.
            _contentView.View.Refresh();
        }
    }
}
