/*
 * View model for one release in the update history. It raises change notifications for its
 * version, date and description, and holds a list of change items.
 */
using System;
using System.Collections.ObjectModel;

namespace DORRENO.CALTANOR.AlroTia.Updates
{
    class BuildVM : UI.NotifyBase
    {
        #region Display Properties
        #region Build Version
        private Version _version;
        public Version BuildVersion
        {
            get { return _version; }
            set
            {
                // Setters return early on equal values, so unchanged assignments raise no
                // PropertyChanged.
                if (_version == value) return;
                _version = value;
                OnPropertyChanged(nameof(BuildVersion));
            }
        }
        #endregion

        #region Release Date
        private DateTime _release = DateTime.MinValue;
        public DateTime ReleaseDate
        {
            get { return _release; }
            set
            {
                if (_release == value) return;
                _release = value;
                OnPropertyChanged(nameof(ReleaseDate));
                // DateDisplay is computed from ReleaseDate, so its change must be announced here
                // too.
                OnPropertyChanged(nameof(DateDisplay));
            }
        }
        /// <summary>
        /// Formatted with the current culture's short date; an unset date shows DateTime.MinValue.
        /// </summary>
        public string DateDisplay => ReleaseDate.ToShortDateString();
        #endregion

        #region Description
        private string _description = string.Empty;
        public string Description
        {
            get { return _description; }
            set
            {
                if (_description == value) return;
                _description = value;
                OnPropertyChanged(nameof(Description));
            }
        }
        #endregion

        #region Changes
        /// <summary>
        /// Created empty in the constructor and filled by the update reader. Adding items notifies
        /// through the collection, not through OnPropertyChanged.
        /// </summary>
        public ObservableCollection<UpdateItem> Updates { get; set; }
        #endregion
        #endregion
        public BuildVM()
        {
            Updates = new ObservableCollection<UpdateItem>();
        }
    }
}
