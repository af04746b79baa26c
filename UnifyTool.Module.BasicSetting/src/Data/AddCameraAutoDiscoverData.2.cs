/*
 * Holds the bindable state of an automatic camera discovery view: the discovered Device list,
 * three filter flags, an IP range, per-status counters and display strings. IsHoney, IsOnline,
 * IsLogin and CountSelected are plain fields, and every other property raises PropertyChanged on
 * set through OnPropertyChanged with a hard-coded name (IsFilterType only when its value actually
 * changes). Setting IsFilterType, IsFilterStatus or IsIPStatus calls CheckedFilter, which
 * recomputes IsFilter from the three flags, so IsFilter behaves as a derived value. Reset empties
 * the device list in place and zeroes the counters, leaving the flags, IP range and text
 * properties as they were.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;


namespace UnifyTool.Module.BasicSetting.Data
{
    public class AddCameraAutoDiscoverData: INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises PropertyChanged for the given name; callers pass string literals, so renaming a
        /// property means updating its literal too or bindings stop refreshing.
        /// </summary>
        private void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Starts as null until a collection is assigned; Reset checks for this before clearing.
        /// </summary>
        private ObservableCollection<Device> _ListDevices;
        public ObservableCollection<Device> ListDevices {
            get { return _ListDevices; }
            set {
                _ListDevices = value;
                // Fires only when a new collection is assigned; adds and removes inside the
                // collection are reported by ObservableCollection's own CollectionChanged.
                OnPropertyChanged("ListDevices");
            }
        }

        private bool _isFilterType;
        public bool IsFilterType
        {
            get { return _isFilterType; }
            set {
                // Returning early on an unchanged value skips both the notification and the
                // CheckedFilter recomputation, unlike the IsFilterStatus and IsIPStatus setters,
                // which always run both.
                if (value == _isFilterType) return;
                _isFilterType = value;
                OnPropertyChanged("IsFilterType");
                // The backing field is assigned before CheckedFilter runs, because CheckedFilter
                // reads the fields rather than the properties.
                CheckedFilter();
            }
        }

        private bool _IsFilter;
        /// <summary>
        /// Publicly settable, but the next change to any of the three filter flags overwrites
        /// whatever was set here.
        /// </summary>
        public bool IsFilter
        {
            get { return _IsFilter; }
            set {
                _IsFilter = value;
                OnPropertyChanged("IsFilter");
            }
        }

        private bool _isFilterStatus;
        public bool IsFilterStatus
        {
            get { return _isFilterStatus; }
            set {
                _isFilterStatus = value;
                OnPropertyChanged("IsFilterStatus");
                CheckedFilter();
            }
        }

        private bool _isIpStatus;
        public bool IsIPStatus
        {
            get { return _isIpStatus; }
            set {
                _isIpStatus = value;
                OnPropertyChanged("IsIPStatus");
                CheckedFilter();
            }
        }

        /// <summary>
        /// Sets IsFilter to true if any of the type, status or IP flags is on, otherwise false. For
        /// example, type false, status true, IP false returns at the status check with IsFilter
        /// true. Because it assigns through the property, PropertyChanged for IsFilter is raised
        /// even when the value stays the same.
        /// </summary>
        private void CheckedFilter()
        {
            if (_isFilterType)
            {
                IsFilter = true;
                return;
            }

            if (_isFilterStatus)
            {
                IsFilter = true;
                return;
            }

            if (_isIpStatus)
            {
                IsFilter = true;
                return;
            }
            // Reached only when all three flags are false.
            IsFilter = false;
            
        }



        private bool _IsSmSubnet = true;
        public bool IsSmSubnet
        {
            get { return _IsSmSubnet; }
            set
            {
                _IsSmSubnet = value;
                OnPropertyChanged("IsSmSubnet");
            }
        }
        /// <summary>
        /// IsHoney, IsOnline and IsLogin start true and raise no PropertyChanged, so changes made
        /// in code are not pushed to bound controls.
        /// </summary>
        private bool _isHoney = true;
        public bool IsHoney
        {
            get { return _isHoney; }
            set
            {
                _isHoney = value;
            }
        }
        private bool _isOnline = true;
        public bool IsOnline
        {
            get { return _isOnline; }
            set
            {
                _isOnline = value;
            }
        }
        private bool _isLogin = true;
        public bool IsLogin
        {
            get { return _isLogin; }
            set
            {
                _isLogin = value;
            }
        }
        /// <summary>
        /// The IP range bounds default to empty strings rather than null; nothing here validates
        /// their format or order.
        /// </summary>
        private string _strIpStart = "";
        public string StrIpStart
        {
            get { return _strIpStart; }
            set
            {
                _strIpStart = value;
                OnPropertyChanged("StrIpStart");
            }
        }
        private string _strIpEnd = "";
        public string StrIpEnd
        {
            get { return _strIpEnd; }
            set
            {
                _strIpEnd = value;
                OnPropertyChanged("StrIpEnd");
            }
        }

        /// <summary>
        /// Raises no notification; SelectedCount is the separate string used for display, and this
        /// class does not keep the two in step.
        /// </summary>
        private int _countSelected;
        public int CountSelected
        {
            get { return _countSelected; }
            set
            {
                _countSelected = value;
            }
        }

        

        private string _selectLabel;
        /// <summary>
        /// The notification name keeps the lower-case spelling, so bindings must use "selectLabel"
        /// exactly.
        /// </summary>
        public string selectLabel
        {
            get { return _selectLabel; }
            set {
                _selectLabel = value;
                OnPropertyChanged("selectLabel");
            }
        }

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

        private string _discoverContent;
        public string DiscoverContent  {
            get { return _discoverContent; }
            set {
                _discoverContent = value;
                OnPropertyChanged("DiscoverContent");
            }
        }


        /// <summary>
        /// Clears the existing collection instead of replacing it, so views bound to that same
        /// instance see the removals. CountSelected is zeroed silently, while the five status
        /// counters each raise PropertyChanged.
        /// </summary>
        public void Reset()
        {
            if(ListDevices != null)
            {
                ListDevices.Clear();
            }
            CountSelected = 0;
            ExitCount = 0;
            ConflictCount = 0;
            NetWorkFaileCount = 0;
            UninitializedCount = 0;
            UnauthenticatedCount = 0;
        }
    }

    
}
