/*
 * Holds the bindable state of the view that adds cameras from a file: a MyDevice list, a display
 * string for the selection, per-status counters and a ClickEnable flag. Each property raises
 * PropertyChanged on set through OnPropertyChanged, except CountSelected, which is a plain
 * auto-property. The list is a plain List, so only assigning a whole new list notifies bound
 * views.
 */
using System.Collections.Generic;
using System.ComponentModel;

namespace UnifyTool.Module.BasicSetting.Data
{
    public class AddCameraFromFileData : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Property names are passed as literals, so each literal must match its property exactly
        /// for bindings to refresh.
        /// </summary>
        private void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// A List raises no collection events, so changing items in place is not seen by bindings
        /// until the property is assigned again.
        /// </summary>
        private List<MyDevice> _ListDevices;
        public List<MyDevice> ListDevices {
            get { return _ListDevices; }
            set {
                _ListDevices = value;
                OnPropertyChanged("ListDevices");
            }
        }

        /// <summary>
        /// Text shown for the selection; it is separate from the integer CountSelected, and nothing
        /// here keeps the two in sync.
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
        /// Auto-property with no notification, so bound controls are not told when it changes.
        /// </summary>
        public int CountSelected
        {
            get;set;
        }

      

        /// <summary>
        /// Raises PropertyChanged on every set, even when the value is unchanged.
        /// </summary>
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
    }

}
