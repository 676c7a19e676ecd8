using System.Diagnostics;
using System.Windows;
using System.Windows.Navigation;

namespace DORRENO.CALTANOR.AlroTia.Updates
{
    /// <summary>
    /// Interaction logic for Dlg_Updates.xaml: shows the builds newer than the running one.
    /// </summary>
    internal partial class Dlg_Updates : Window
    {
        /// <summary>
        /// Creates the dialog over the given update log.
        /// </summary>
        public Dlg_Updates(UpdateDialogVM viewModel)
        {
            InitializeComponent();
            DataContext = viewModel;
        }

        /// <summary>
        /// Opens a link in the default browser.
        /// </summary>
        private void Link_RequestNavigate(object sender, RequestNavigateEventArgs e)
        {
            Process.Start(e.Uri.AbsoluteUri);
            e.Handled = true;
        }
    }
}
