/*
 * Holds the bindable state of the view that adds cameras by IP: an observable MyDevice collection,
 * a selection display string, per-status counters, a ClickEnable flag and DiscoverContent text.
 * Each property raises PropertyChanged on set, except CountSelected, which is a plain
 * auto-property. Because the list is an ObservableCollection, adds and removes inside it reach
 * bound views through CollectionChanged, while the ListDevices notification fires only when a new
 * collection is assigned.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;

namespace UnifyTool.Module.BasicSetting.Data
{
    public class AddCameraFromIPData : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Names are string literals, so a renamed property needs its literal changed as well for
        /// bindings to keep updating.
        /// </summary>
        private void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Starts as null; callers must assign a collection before adding devices to it.
        /// </summary>
        private ObservableCollection<MyDevice> _ListDevices;
        public ObservableCollection<MyDevice> ListDevices {
            get { return _ListDevices; }
            set {
                _ListDevices = value;
                OnPropertyChanged("ListDevices");
            }
        }

        /// <summary>
        /// The string form of the selection for display, held separately from the integer
        /// CountSelected with no link between the two.
        /// </summary>
        private string _selectedCount;
        public string SelectedCount
        {
            get { return _selectedCount; }
            set
            {
                _selectedCount = value;
                OnPropertyChanged("SelectedCount");
            }
        }

        /// <summary>
        /// The counters are independent ints that start at zero; this class has no reset, so
        /// clearing them is up to the caller.
        /// </summary>
        private int _exitCount;
        public int ExitCount
        {
            get { return _exitCount; }
            set
            {
                _exitCount = value;
                OnPropertyChanged("ExitCount");
            }
        }

        private int _conflictCount;
        public int ConflictCount
        {
            get { return _conflictCount; }
            set
            {
                _conflictCount = value;
                OnPropertyChanged("ConflictCount");
            }
        }

        private int _netWorkFaileCount;
        public int NetWorkFaileCount
        {
            get { return _netWorkFaileCount; }
            set
            {
                _netWorkFaileCount = value;
                OnPropertyChanged("NetWorkFaileCount");
            }
        }

        private int _uninitializedCount;
        public int UninitializedCount
        {
            get { return _uninitializedCount; }
            set
            {
                _uninitializedCount = value;
                OnPropertyChanged("UninitializedCount");
            }
        }

        private int _unauthenticatedCount;
        public int UnauthenticatedCount
        {
            get { return _unauthenticatedCount; }
            set
            {
                _unauthenticatedCount = value;
                OnPropertyChanged("UnauthenticatedCount");
            }
        }


        /// <summary>
        /// Raises no PropertyChanged, unlike the other counters here.
        /// </summary>
        public int CountSelected
        {
            get; set;
        }

        private bool _ClickEnable;
        public bool ClickEnable
        {
            get { return _ClickEnable; }
            set
            {
                _ClickEnable = value;
                OnPropertyChanged("ClickEnable");
            }
        }
        /// <summary>
        /// Free text; each set raises PropertyChanged for DiscoverContent even when the value is
        /// unchanged.
        /// </summary>
        private string _discoverContent;
        public string DiscoverContent
        {
            get { return _discoverContent; }
            set
            {
                _discoverContent = value;
                OnPropertyChanged("DiscoverContent");
            }
        }
        
    }

}
