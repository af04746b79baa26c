/*
 * Keeps the security screen's bindable state in one object. Each setter stores its value and
 * raises PropertyChanged with the property's name, so the grid, counters and filter controls
 * refresh when a caller assigns them. The class holds filter choices and the address range as
 * plain values and applies none of them; the rows change only when ListDevices is assigned.
 * Setters notify even for an unchanged value.
 */
using System.Collections.Generic;
using System.ComponentModel;
using Honeywell.Style.UiModel;
using UnifyTool.Module.BasicSetting;

namespace UnifyTool.Module.Security.Data
{
    /// <summary>
    /// The security screen's list, selection and filter state, bound to the screen's grid.
    /// </summary>
    public class SecurityData : INotifyPropertyChanged
    {
        /// <summary>
        /// All addresses and the same subnet are chosen at first; every filter is off.
        /// </summary>
        private bool _checkAllIp = true;

        private bool _isSmSubnet = true;
        private TabHeaderList _tabHeaders;
        /// <summary>
        /// Starts as an empty list rather than null, so a binding made before the first filtering
        /// shows no rows.
        /// </summary>
        private List<Device> _listDevices = new List<Device>();
        /// <summary>
        /// CountSelected and IssueEnable are independent; setting the count never changes
        /// IssueEnable.
        /// </summary>
        private int _countSelected;
        private bool _issueEnable;
        private string _selectLabel;
        private string _certificateState = "";
        private string _onvifState = "";
        private bool _isFilterType;
        private bool _isFilterStatus;
        private bool _isIpStatus;
        private bool _isUnInitialized;
        private bool _isNetworkFailure;
        /// <summary>
        /// Range ends start empty and are stored as typed text. Nothing here parses or orders them,
        /// so a start above the end is kept as given.
        /// </summary>
        private string _strIpStart = "";
        private string _strIpEnd = "";

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The string must equal the property name exactly, because bindings match on it.
        /// </summary>
        private void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Starts null until a caller assigns the headers.
        /// </summary>
        public TabHeaderList TabHeaders
        {
            get { return _tabHeaders; }
            set
            {
                _tabHeaders = value;
                OnPropertyChanged("TabHeaders");
            }
        }

        /// <summary>
        /// The rows shown: a new list is assigned on each filtering.
        /// </summary>
        public List<Device> ListDevices
        {
            get { return _listDevices; }
            set
            {
                _listDevices = value;
                OnPropertyChanged("ListDevices");
            }
        }

        public int CountSelected
        {
            get { return _countSelected; }
            set
            {
                _countSelected = value;
                OnPropertyChanged("CountSelected");
            }
        }

        public bool IssueEnable
        {
            get { return _issueEnable; }
            set
            {
                _issueEnable = value;
                OnPropertyChanged("IssueEnable");
            }
        }

        /// <summary>
        /// The property name starts in lower case, and the notification string uses the same
        /// spelling, which bindings must use too.
        /// </summary>
        public string selectLabel
        {
            get { return _selectLabel; }
            set
            {
                _selectLabel = value;
                OnPropertyChanged("selectLabel");
            }
        }

        /// <summary>
        /// The certificate state shown: "1" normal, "0" about to expire, "-1" expired, "" all.
        /// </summary>
        public string CertificateState
        {
            get { return _certificateState; }
            set
            {
                _certificateState = value;
                OnPropertyChanged("CertificateState");
            }
        }

        /// <summary>
        /// The protocol shown: "HTTP", "HTTPS", or "" for all.
        /// </summary>
        public string ONVIFState
        {
            get { return _onvifState; }
            set
            {
                _onvifState = value;
                OnPropertyChanged("ONVIFState");
            }
        }

        /// <summary>
        /// IsFilterType and IsFilterStatus are independent flags. Turning one on does not change
        /// CertificateState or ONVIFState.
        /// </summary>
        public bool IsFilterType
        {
            get { return _isFilterType; }
            set
            {
                _isFilterType = value;
                OnPropertyChanged("IsFilterType");
            }
        }

        public bool IsFilterStatus
        {
            get { return _isFilterStatus; }
            set
            {
                _isFilterStatus = value;
                OnPropertyChanged("IsFilterStatus");
            }
        }

        /// <summary>
        /// The address filter is on; with CheckAllIp off, only StrIpStart to StrIpEnd is shown.
        /// </summary>
        public bool IsIPStatus
        {
            get { return _isIpStatus; }
            set
            {
                _isIpStatus = value;
                OnPropertyChanged("IsIPStatus");
            }
        }

        /// <summary>
        /// Starts true. Changing it does not clear StrIpStart or StrIpEnd, so a range typed earlier
        /// is still held.
        /// </summary>
        public bool CheckAllIp
        {
            get { return _checkAllIp; }
            set
            {
                _checkAllIp = value;
                OnPropertyChanged("CheckAllIp");
            }
        }

        /// <summary>
        /// Starts true and has no link to CheckAllIp in this class; each is set on its own.
        /// </summary>
        public bool IsSmSubnet
        {
            get { return _isSmSubnet; }
            set
            {
                _isSmSubnet = value;
                OnPropertyChanged("IsSmSubnet");
            }
        }

        /// <summary>
        /// IsUnInitialized and IsNetworkFailure start false and change only when assigned.
        /// </summary>
        public bool IsUnInitialized
        {
            get { return _isUnInitialized; }
            set
            {
                _isUnInitialized = value;
                OnPropertyChanged("IsUnInitialized");
            }
        }

        public bool IsNetworkFailure
        {
            get { return _isNetworkFailure; }
            set
            {
                _isNetworkFailure = value;
                OnPropertyChanged("IsNetworkFailure");
            }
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
    }
}
