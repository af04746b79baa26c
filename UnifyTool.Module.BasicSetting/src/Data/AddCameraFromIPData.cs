/*
 * Holds the bindable state of a view that adds cameras by IP address. It has the same members as
 * the file-import data plus a DiscoverContent text. Every setter except CountSelected stores its
 * value and raises PropertyChanged with a literal name, so renaming a property means changing its
 * string as well.
 */
using System.Collections.Generic;
using System.ComponentModel;

namespace UnifyTool.Module.BasicSetting.Data
{
    public class AddCameraFromIPData : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
        private void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        private List<MyDevice> _ListDevices;
        /// <summary>
        /// Only reassigning the list notifies; adding to or removing from the existing
        /// List&lt;MyDevice&gt; is not reported to bindings.
        /// </summary>
        public List<MyDevice> ListDevices
        {
            get { return _ListDevices; }
            set { _ListDevices = value; OnPropertyChanged("ListDevices"); }
        }

        /// <summary>
        /// Auto-property with no notification, kept apart from the SelectedCount text, which
        /// nothing here computes from it.
        /// </summary>
        public int CountSelected { get; set; }
        private string _selectedCount;
        public string SelectedCount
        {
            get { return _selectedCount; }
            set { _selectedCount = value; OnPropertyChanged("SelectedCount"); }
        }
        /// <summary>
        /// Counters start at zero and notify on every assignment, even an unchanged one.
        /// </summary>
        private int _exitCount;
        public int ExitCount
        {
            get { return _exitCount; }
            set { _exitCount = value; OnPropertyChanged("ExitCount"); }
        }
        private int _conflictCount;
        public int ConflictCount
        {
            get { return _conflictCount; }
            set { _conflictCount = value; OnPropertyChanged("ConflictCount"); }
        }
        private int _netWorkFaileCount;
        public int NetWorkFaileCount
        {
            get { return _netWorkFaileCount; }
            set { _netWorkFaileCount = value; OnPropertyChanged("NetWorkFaileCount"); }
        }
        private int _uninitializedCount;
        public int UninitializedCount
        {
            get { return _uninitializedCount; }
            set { _uninitializedCount = value; OnPropertyChanged("UninitializedCount"); }
        }
        private int _unauthenticatedCount;
        public int UnauthenticatedCount
        {
            get { return _unauthenticatedCount; }
            set { _unauthenticatedCount = value; OnPropertyChanged("UnauthenticatedCount"); }
        }

        private bool _ClickEnable;
        public bool ClickEnable
        {
            get { return _ClickEnable; }
            set { _ClickEnable = value; OnPropertyChanged("ClickEnable"); }
        }

        private string _discoverContent;
        /// <summary>
        /// Notifies on each assignment; a null value is stored and passed to bindings as given.
        /// </summary>
        public string DiscoverContent
        {
            get { return _discoverContent; }
            set { _discoverContent = value; OnPropertyChanged("DiscoverContent"); }
        }
    }
}
