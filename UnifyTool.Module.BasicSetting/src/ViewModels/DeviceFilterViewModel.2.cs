/*
 * Holds the on/off switches and IP range text for a device list filter as a Caliburn.Micro screen
 * that a view binds to. The constructor sets every flag and string to its default, and
 * IsFilterType can be toggled through two parameterless methods. Only IsFilterType raises a change
 * notification; the other properties are plain stored values.
 */
using Honeywell.Style.UiModel;
using Honeywell.Style.Interfaces;
using Caliburn.Micro;
using Honeywell.Application.Core;
using Honeywell.Style.UiControl;

namespace UnifyTool.Module.BasicSetting.ViewModels
{
    [ViewModel]
    public class DeviceFilterViewModel : Screen, INotificationMessage
    {
        private bool _isFilterType = true;
        private bool _isFilterStatus = true;
        private bool _isHoney = true;
        private bool _isOnline = true;
        private bool _isLogin;
        private string _strIpStart = "";
        private string _strIpEnd = "";
        private bool _isfilterIp;

        public void ShowBannerDetail(NotificationMessage info)
        {
        }

        public DeviceFilterViewModel()
        {
            // These values match the field initializers, so each assignment leaves state
            // unchanged; for IsFilterType the setter's equality check returns early, and no
            // notification is raised here.
            IsFilterType = true;
            IsFilterStatus = true;
            IsfilterIp = false;
            IsHoney = true;
            IsOnline = true;
            IsLogin = false;
            StrIpStart = "";
            StrIpEnd = "";
        }

        /// <summary>
        /// 是否开启Type 过滤
        /// </summary>
        public bool IsFilterType
        {
            get { return _isFilterType; }
            set
            {
                // Skipping equal values means repeated FiltType or UnFiltType calls raise no
                // redundant notification.
                if (value == _isFilterType)
                {
                    return;
                }
                _isFilterType = value;
                NotifyOfPropertyChange(() => IsFilterType);
            }
        }

        /// <summary>
        /// Goes through the setter rather than the field so that bound views are told of the
        /// change.
        /// </summary>
        public void FiltType()
        {
            IsFilterType = true;
        }

        public void UnFiltType()
        {
            IsFilterType = false;
        }
        public void CloseNotification(NotificationMessage info)
        {
        }

        /// <summary>
        /// 是否开启status 过滤
        /// </summary>
        public bool IsFilterStatus
        {
            get { return _isFilterStatus; }
            // No change notification here, so a value set from code is not pushed to a bound view
            // until the view rereads the property.
            set { _isFilterStatus = value; }
        }

        /// <summary>
        /// 是否开启IP 过滤
        /// </summary>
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
            set { _isOnline = value;}
        }

        public bool IsLogin
        {
            get { return _isLogin; }
            set { _isLogin = value; }
        }

        /// <summary>
        /// IP地址开头
        /// </summary>
        public string StrIpStart
        {
            // Stored as given, with no parsing or range check against StrIpEnd.
            get { return _strIpStart; }
            set { _strIpStart = value; }
        }

        /// <summary>
        /// IP地址结尾
        /// </summary>
        public string StrIpEnd
        {
            get { return _strIpEnd; }
            set { _strIpEnd = value; }
        }
    }
}
