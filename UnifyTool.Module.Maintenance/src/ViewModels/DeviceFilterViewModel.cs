/*
 * Holds the switches and the IP range text that filter a device list, as a Caliburn.Micro screen
 * whose notification-message members have empty bodies. FiltType and UnFiltType turn type
 * filtering on and off through IsFilterType. IsFilterType is the one property that raises a change
 * notification; the other flags and the IP start and end strings are plain stored values.
 */
using Caliburn.Micro;
using Honeywell.Style.Interfaces;
using Honeywell.Style.UiModel;

namespace UnifyTool.Module.Maintenance.ViewModels
{
    public class DeviceFilterViewModel : Screen, INotificationMessage
    {
        private bool _isfilterIp;
        private bool _isLogin;
        private bool _isFilterType = true;
        private bool _isFilterStatus = true;
        private bool _isHoney = true;
        private bool _isOnline = true;
        private string _strIpStart = "";
        private string _strIpEnd = "";

        #region ctor

        /// <summary>
        /// Repeats the field defaults through the setters. IsFilterType already holds true, so its
        /// equality check returns early and no notification fires during construction.
        /// </summary>
        public DeviceFilterViewModel()
        {
            IsFilterType = true;
            IsFilterStatus = true;
            IsfilterIp = false;
            IsHoney = true;
            IsOnline = true;
            IsLogin = false;
            StrIpStart = "";
            StrIpEnd = "";
        }

        #endregion
        public bool IsFilterType
        {
            get
            {
                return this._isFilterType;
            }
            set
            {
                // Skipping an unchanged value means that calling FiltType repeatedly raises no
                // extra notifications.
                if (value == this._isFilterType)
                    return;
                this._isFilterType = value;
                NotifyOfPropertyChange(() => this.IsFilterType);
            }
        }

        #region imp
        public void ShowBannerDetail(NotificationMessage info)
        {

        }
        #endregion
        /// <summary>
        /// Takes no arguments, so it can be bound as a view action. It raises a notification only
        /// when type filtering was off.
        /// </summary>
        public void FiltType()
        {
            this.IsFilterType = true;
        }

        public void UnFiltType()
        {
            this.IsFilterType = false;
        }
        public void CloseNotification(NotificationMessage info)
        {
        }
        /// <summary>
        /// This setter and the ones below store the value without raising a change notification, so
        /// a bound view sees a new value only when it reads the property again.
        /// </summary>
        public bool IsFilterStatus
        {
            get { return _isFilterStatus; }
            set { _isFilterStatus = value; }
        }
        public bool IsfilterIp
        {
            get { return _isfilterIp; }
            set { _isfilterIp = value; }
        }
        public bool IsHoney
        {
            get { return _isHoney; }
            set { _isHoney = value; }
        }
        public bool IsOnline
        {
            get { return _isOnline; }
            set { _isOnline = value; }
        }
        public bool IsLogin
        {
            get { return _isLogin; }
            set { _isLogin = value; }
        }
        public string StrIpStart
        {
            get { return _strIpStart; }
            set { _strIpStart = value; }
        }
        public string StrIpEnd
        {
            get { return _strIpEnd; }
            set { _strIpEnd = value; }
        }
    }
}
