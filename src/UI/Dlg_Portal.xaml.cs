using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Web;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Controls;

namespace DORRENO.CALTANOR.AlroTia.UI
{
    /// <summary>
    /// Interaction logic for Dlg_Portal.xaml
    /// </summary>
    internal partial class Dlg_Portal : Window
    {
        private WebBrowser2 wb_Main;

        // Variables
        private Dictionary<string, string> getData;
        private Window wndClose;

        private string defaultPage;

        /// <summary>
        /// Opens the portal page at url, with getData merged into its query, falling back to the
        /// local defaultPage when the page cannot be reached.
        /// </summary>
        public Dlg_Portal(string url, Dictionary<string, string> getData, string defaultPage, double MinWidth, double MinHeight)
        {
            InitializeComponent();
            this.getData = getData;
            this.defaultPage = defaultPage;
            this.MinWidth = MinWidth;
            this.MinHeight = MinHeight;

            wb_Main = new WebBrowser2();
            browserHost.Child = wb_Main;
            wb_Main.NavigateError += wb_Main_NavigateError;
            wb_Main.BeforeNavigate2 += ie_BeforeNavigate2;
            ContentRendered += Dlg_Portal_ContentRendered;
            wb_Main.Navigate(ValidateUrlArguments(new Uri(url)));
        }

        #region Local
        private void Dlg_Portal_ContentRendered(object sender, EventArgs e)
        {
            // Overlay window that floats the close button above the hosted browser, which would
            // otherwise paint over any WPF element in the same window. It is owned by this dialog
            // so it stays on top and minimizes with it.
            wndClose = new Window()
            {
                WindowStyle = WindowStyle.None,
                ResizeMode = ResizeMode.NoResize,
                AllowsTransparency = true,
                Background = new SolidColorBrush(Colors.Transparent),
                WindowStartupLocation = WindowStartupLocation.Manual,
                Left = Left,
                Top = Top + 16,
                SizeToContent = SizeToContent.WidthAndHeight,
                Resources = Resources,
                ShowInTaskbar = false,
                Owner = this
            };
            wndClose.ContentRendered += wndClose_ContentRendered;
            var btn = new Button()
            {
                HorizontalAlignment = HorizontalAlignment.Right,
                Content = new Image()
                {
                    Source = new BitmapImage(new Uri(@"pack://application:,,,/AlroTia;component/Images/Glyph_WhiteX_16.png"
                        , UriKind.RelativeOrAbsolute)),
                    Stretch = Stretch.None
                },
                Style = Resources["st_AboutButton"] as Style
            };
            btn.Click += btn_Click;
            wndClose.Content = btn;
            wndClose.Show();
        }

        private void wndClose_ContentRendered(object sender, EventArgs e)
        {
            // The width is only known after the overlay renders, so the button is right-aligned
            // here with a 16 px margin. For example, an 800 wide dialog at Left 100 with a 24 wide
            // overlay puts it at 100 + 800 - 24 - 16 = 860.
            wndClose.Left = Left + ActualWidth - wndClose.ActualWidth - 16;
        }

        private void btn_Click(object sender, RoutedEventArgs e)
        {
            // The overlay is closed first; the owned window would otherwise close with its owner
            // anyway.
            wndClose.Close();
            Close();
        }

        #endregion local

        /// <summary>
        /// Allows for the passing of arguments to (and overriding of) the target url
        /// </summary>
        private void ie_BeforeNavigate2(
            object pDisp,
            ref object url,
            ref object flags,
            ref object targetFrameName,
            ref object postData,
            ref object headers,
            ref bool cancel)
        {
            // Blank pages are left alone so the check below cannot rewrite them.
            if (url == null || url.ToString() == "about:blank")
                return;
            // Reassigning the ref url redirects the pending navigation to the rewritten address.
            // It is only reassigned when the text differs, so an unchanged url passes straight
            // through.
            var initial = ValidateUrlArguments(new Uri(url.ToString()));
            if (initial != url.ToString())
                url = initial;
        }

        private void wb_Main_NavigateError(object sender, WebBrowserNavigateErrorEventArgs e)
        {
            // Falls back to the local page only if it exists on disk. Navigating is deferred with
            // BeginInvoke so it does not start inside the error callback.
            if(File.Exists(defaultPage))
                wb_Main.BeginInvoke(new Action(() => { wb_Main.Navigate(defaultPage); }));
        }

        /// <summary>
        /// Handles the parsing of the input Url to the format that the portal expects when passed as a parameter
        /// </summary>
        private string ValidateUrlArguments(Uri url)
        {
            // Strips the query for the blank-page and file cases below.
            var baseUrl = String.IsNullOrEmpty(url.Query)
                ? url.AbsoluteUri
                : url.AbsoluteUri.Replace(url.Query, String.Empty);

            if (baseUrl == "about:blank")
                return url.AbsoluteUri;
            // File urls are returned without any query.
            if (url.IsFile)
                return baseUrl;

            // Get query array from input url, append get data values
            var queryDict = HttpUtility.ParseQueryString(url.Query);
            // getData values override same-named keys already in the url, so the portal always
            // receives them.
            foreach (var pSet in getData)
                queryDict[pSet.Key] = pSet.Value;

            // The parsed query collection's ToString emits url-encoded key=value pairs joined by
            // '&'. An empty collection leaves a trailing "?". The query goes before the fragment,
            // which is kept last.
            return url.GetLeftPart(UriPartial.Path) + "?" + queryDict + url.Fragment;
        }

        private void btn_Close_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
