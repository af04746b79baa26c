/*
 * Holds the filter and selection state of a report view as properties a WPF view can bind to,
 * raising PropertyChanged from most setters so the view refreshes. The type, status and IP-status
 * filter setters each call CheckedFilter, which recomputes IsFilter from those three flags. Two
 * pairs of properties (IsOnline/IsNOnline and IsLogin/IsNLogin) share one backing field each, with
 * one side the negation of the other. Several properties assign their field without raising any
 * notification, so changes made to them in code are not pushed to bound controls.
 */
using System.ComponentModel;
using System.Reflection;
using System.Windows.Controls;
using System.Windows.Documents;
using UnifyTool.Module.BasicSetting;
using System.Collections.Generic;
using System.Windows;

namespace UnifyTool.Module.Report.Data
{
    public class ReportData : INotifyPropertyChanged
    {
        /// <summary>
        /// Starts true; its setter also calls CheckedFilter, but CheckedFilter never reads this
        /// field, so changing it only recomputes IsFilter from the other three flags.
        /// </summary>
        private bool _checkAllIp = true;

        private bool _isHoney = true;
        private bool _isHoneyNull = true;
        private bool _isOnline = true;
        private bool _isLogin;
        private bool _isFilterStatus;
        private bool _isIpStatus;
        private bool _isFactoryDefaultPassword;
        /// <summary>
        /// Both IP range bounds start as empty strings rather than null.
        /// </summary>
        private string _strIpStart = "";
        private string _strIpEnd = "";
        private bool _selectOnlineStatus = true;
        private Visibility _smNetShow;
        private bool _IsSmSubnet = true;
        private List<Device> _ListDevices;
        private string _selectLabel;
        private bool _IsFilter;
        private bool _isFilterType;
        private bool _CopyEnabled;
        private bool _selectAllCamera;


        public event PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Sets IsFilter to true as soon as any of the type, status or IP-status flags is true, and
        /// to false only when all three are false. For example, IsFilterStatus true with the others
        /// false gives true; clearing it then gives false. Assigning through the IsFilter property
        /// raises its notification on every call, even when the value does not change.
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
            IsFilter = false;
        }
        public bool CheckAllIp
        {
            get { return _checkAllIp; }
            set
            {
                _checkAllIp = value;
                OnPropertyChanged("CheckAllIp");
                CheckedFilter();
            }
        }

        public bool IsHoney
        {
            get { return _isHoney; }
            set { _isHoney = value; }
        }

        public bool IsHoneyNull
        {
            get { return _isHoneyNull; }
            set { _isHoneyNull = value; }
        }

        public bool IsFilterStatus
        {
            get { return _isFilterStatus; }
            set
            {
                _isFilterStatus = value;
                OnPropertyChanged("IsFilterStatus");
                CheckedFilter();
            }
        }
        public bool IsIPStatus
        {
            get { return _isIpStatus; }
            set
            {
                _isIpStatus = value;
                OnPropertyChanged("IsIPStatus");
                CheckedFilter();
            }
        }
        public bool IsOnline
        {
            get { return _isOnline; }
            set { _isOnline = value; }
        }
        /// <summary>
        /// Reads and writes the same field as IsOnline, inverted: setting this to true stores false
        /// in _isOnline. Neither side raises PropertyChanged, so a control bound to the other side
        /// is not refreshed.
        /// </summary>
        public bool IsNOnline
        {
            get { return !_isOnline; }
            set { _isOnline = !value; }
        }
        public bool IsLogin
        {
            get { return _isLogin; }
            set { _isLogin = value; }
        }
        /// <summary>
        /// Same inverted sharing as IsNOnline, here over _isLogin, also without notification.
        /// </summary>
        public bool IsNLogin
        {
            get { return !_isLogin; }
            set { _isLogin = !value; }
        }
        public bool IsFactoryDefaultPassword
        {
            get { return _isFactoryDefaultPassword; }
            set { _isFactoryDefaultPassword = value; }
        }

        public string StrIpStart
        {
            get { return _strIpStart; }
            set
            {
                _strIpStart = value;
                OnPropertyChanged("StrIpStart");
            }
        }
        public string StrIpEnd
        {
            get { return _strIpEnd; }
            set
            {
                _strIpEnd = value;
                OnPropertyChanged("StrIpEnd");
            }
        }
        public bool SelectOnlineStatus
        {
            get { return _selectOnlineStatus; }
            set
            {
                _selectOnlineStatus = value;
                OnPropertyChanged("SelectOnlineStatus");
            }
        }
        /// <summary>
        /// Plain auto-properties with no change notification.
        /// </summary>
        public bool IsUnInitialized { get; set; }
        public bool IsNetworkFailure { get; set; }

        /// <summary>
        /// Holds a Visibility despite its name; the field's default is Visibility.Visible, the
        /// enum's zero value, until a value is set.
        /// </summary>
        public Visibility IsSmNetShow
        {
            get { return _smNetShow; }
            set
            {
                _smNetShow = value;
                OnPropertyChanged("IsSmNetShow");
            }
        }

        /// <summary>
        /// Notifies only when the list reference is replaced; adding or removing items on the
        /// existing List does not raise any event.
        /// </summary>
        public List<Device> ListDevices
        {
            get { return _ListDevices; }
            set
            {
                _ListDevices = value;
                OnPropertyChanged("ListDevices");
            }
        }

        public string selectLabel
        {
            get { return _selectLabel; }
            set
            {
                _selectLabel = value;
                OnPropertyChanged("selectLabel");
            }
        }

        public bool IsSmSubnet
        {
            get { return _IsSmSubnet; }
            set
            {
                _IsSmSubnet = value;
                OnPropertyChanged("IsSmSubnet");
            }
        }

        public bool IsFilter
        {
            get { return _IsFilter; }
            set
            {
                _IsFilter = value;
                OnPropertyChanged("IsFilter");
            }
        }

        /// <summary>
        /// Returns early when the value is unchanged, so neither the notification nor CheckedFilter
        /// runs; the status and IP-status setters have no such check and always notify and
        /// recompute.
        /// </summary>
        public bool IsFilterType
        {
            get { return _isFilterType; }
            set
            {
                if (value == _isFilterType)
                {
                    return;
                }

                _isFilterType = value;
                OnPropertyChanged("IsFilterType");
                CheckedFilter();
            }
        }

        public bool CopyEnabled
        {
            get { return _CopyEnabled; }
            set
            {
                _CopyEnabled = value;
                OnPropertyChanged("CopyEnabled");
            }
        }
        
        /// <summary>
        /// Stores the value without raising PropertyChanged.
        /// </summary>
        public bool SelectAllCamera
        {
            get { return _selectAllCamera; }
            set {
                _selectAllCamera = value;
            }
        }
    }
}
