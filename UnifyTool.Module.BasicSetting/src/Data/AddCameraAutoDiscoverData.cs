/*
 * Holds the bindable state of a camera auto-discovery view: the found device list, filter
 * switches, an IP range, result counters and display strings. Each notifying setter raises
 * PropertyChanged with a literal name, so renaming a property means changing its string as well.
 * Each of the three filter switches (IsFilterType, IsFilterStatus, IsIPStatus) calls CheckedFilter
 * after storing its value. CheckedFilter sets IsFilter to true when at least one switch is on. A
 * few members store values without notifying, so a binding to them only shows what it read when it
 * was bound or refreshed.
 */
using System.Collections.Generic;
using System.ComponentModel;

namespace UnifyTool.Module.BasicSetting.Data
{
    public class AddCameraAutoDiscoverData : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Raises PropertyChanged for the given name; with no subscriber the null-conditional call
        /// does nothing.
        /// </summary>
        private void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        private List<MyDevice> _ListDevices;
        /// <summary>
        /// Only assigning a new list notifies; adding to or removing from the current
        /// List&lt;MyDevice&gt; raises nothing, so a bound view refreshes only when the whole list
        /// is reassigned.
        /// </summary>
        public List<MyDevice> ListDevices
        {
            get { return _ListDevices; }
            set { _ListDevices = value; OnPropertyChanged("ListDevices"); }
        }


        

        /// <summary>
        /// 是否设置过滤条件
        /// </summary>
        private bool _isFilterType;
        public bool IsFilterType
        {
            get => this._isFilterType;
            set
            {
                // Unlike the other two filter switches, this setter skips both the notification
                // and the recompute when the value is unchanged.
                if (value == this._isFilterType) return;
                this._isFilterType = value;
                this.OnPropertyChanged("IsFilterType");
                this.CheckedFilter();
            }
        }

        private bool _IsFilter;
        /// <summary>
        /// Derived flag written by CheckedFilter; its setter notifies on every write, even one that
        /// does not change the value.
        /// </summary>
        public bool IsFilter
        {
            get => this._IsFilter;
            set
            {
                this._IsFilter = value;
                this.OnPropertyChanged("IsFilter");
            }
        }

        /// <summary>
        /// 是否显示过滤条件
        /// </summary>
        private bool _isFilterStatus;

        /// <summary>
        /// Notifies and recomputes IsFilter on every assignment, even when the value is the same.
        /// </summary>
        public bool IsFilterStatus
        {
            get => this._isFilterStatus;
            set
            {
                this._isFilterStatus = value;
                this.OnPropertyChanged("IsFilterStatus");
                this.CheckedFilter();
            }
        }


        private bool _isIpStatus;

        public bool IsIPStatus
        {
            get => this._isIpStatus;
            set
            {
                this._isIpStatus = value;
                this.OnPropertyChanged("IsIPStatus");
                this.CheckedFilter();
            }
        }



        /// <summary>
        /// Reads the backing fields, which the calling setter has already updated. Example: type
        /// off, status on, IP off gives IsFilter true at the status check; turning status off
        /// afterwards gives false, since none of the three is set.
        /// </summary>
        private void CheckedFilter()
        {
            if (this._isFilterType)
            {
                this.IsFilter = true;
                return;
            }

           
            if (this._isFilterStatus)
            {
                this.IsFilter = true;
                return;
            }

            if (this._isIpStatus)
            {
                this.IsFilter = true;
                return;
            }
            this.IsFilter = false;
        }




        /// <summary>
        /// Starts as true, as do IsHoney, IsOnline and IsLogin.
        /// </summary>
        private bool _IsSmSubnet = true;
        public bool IsSmSubnet
        {
            get => this._IsSmSubnet;
            set
            {
                this._IsSmSubnet = value;
                this.OnPropertyChanged("IsSmSubnet");
            }
        }

        private bool _isHoney = true;
        /// <summary>
        /// This setter, like those of IsOnline and IsLogin, stores the value without raising
        /// PropertyChanged.
        /// </summary>
        public bool IsHoney
        {
            get { return this._isHoney; }
            set { this._isHoney = value; }
        }

        private bool _isOnline = true;
        public bool IsOnline
        {
            get { return this._isOnline; }
            set { this._isOnline = value; }
        }

        private bool _isLogin = true;
        public bool IsLogin
        {
            get => this._isLogin;
            set { this._isLogin = value; }
        }

        /// <summary>
        /// Both ends of the IP range start as empty strings rather than null.
        /// </summary>
        private string _strIpStart = "";
        public string StrIpStart
        {
            get => this._strIpStart;
            set
            {
                this._strIpStart = value;
                this.OnPropertyChanged("StrIpStart");
            }
        }

        private string _strIpEnd = "";
        public string StrIpEnd
        {
            get => this._strIpEnd;
            set
            {
                this._strIpEnd = value;
                this.OnPropertyChanged("StrIpEnd");
            }
        }


        /// <summary>
        /// Plain auto-property with no notification; nothing in this class ties it to the
        /// SelectedCount text.
        /// </summary>
        public int CountSelected { get; set; }

        private string _selectLabel;
        public string selectLabel
        {
            get { return _selectLabel; }
            set { _selectLabel = value; OnPropertyChanged("selectLabel"); }
        }

        private string _selectedCount;
        public string SelectedCount
        {
            get { return _selectedCount; }
            set { _selectedCount = value; OnPropertyChanged("SelectedCount"); }
        }
        /// <summary>
        /// This counter and the four after it start at zero and notify on every assignment.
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
        public string DiscoverContent
        {
            get { return _discoverContent; }
            set { _discoverContent = value; OnPropertyChanged("DiscoverContent"); }
        }
    }
}
