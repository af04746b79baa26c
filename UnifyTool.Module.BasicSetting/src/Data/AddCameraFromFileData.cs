/*
 * Holds the bindable state of a view that adds cameras from a file: the device list, a
 * selected-count text, five result counters and an enable flag. Every setter except CountSelected
 * stores its value and raises PropertyChanged with a literal property name, and that name must be
 * kept in step with any rename.
 */
using System.Collections.Generic;
using System.ComponentModel;

namespace UnifyTool.Module.BasicSetting.Data
{
    public class AddCameraFromFileData : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
        private void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        private List<MyDevice> _ListDevices;
        /// <summary>
        /// Only reassigning the list notifies; changes made inside the existing
        /// List&lt;MyDevice&gt; are not reported to bindings.
        /// </summary>
        public List<MyDevice> ListDevices
        {
            get { return _ListDevices; }
            set { _ListDevices = value; OnPropertyChanged("ListDevices"); }
        }

        /// <summary>
        /// Auto-property with no notification; nothing here derives the SelectedCount text from it.
        /// </summary>
        public int CountSelected { get; set; }
        private string _selectedCount;
        public string SelectedCount
        {
            get { return _selectedCount; }
            set { _selectedCount = value; OnPropertyChanged("SelectedCount"); }
        }
        /// <summary>
        /// Counters start at zero and notify on every assignment, even when the value is unchanged.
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
    }

   
}
