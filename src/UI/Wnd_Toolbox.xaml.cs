using System.Windows;

namespace DORRENO.CALTANOR.AlroTia.UI
{
    /// <summary>
    /// Interaction logic for Wnd_Toolbox.xaml: the toolbox window, bound to a ToolboxVM.
    /// </summary>
    internal partial class Wnd_Toolbox : Window
    {
        /// <summary>
        /// Creates the window; the caller sets its DataContext.
        /// </summary>
        public Wnd_Toolbox()
        {
            InitializeComponent();
        }
    }
}
