using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace DORRENO.CALTANOR.AlroTia.UI
{
    /// <summary>
    /// Base for bindable classes: raises PropertyChanged for a named property.
    /// </summary>
    public class NotifyBase : INotifyPropertyChanged
    {
        /// <summary>
        /// Raised when a property value changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises PropertyChanged; without an argument it names the calling property.
        /// </summary>
        protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
