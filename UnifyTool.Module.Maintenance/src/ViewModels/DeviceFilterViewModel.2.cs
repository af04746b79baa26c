/*
 * A Caliburn.Micro screen that holds the settings for a device filter. It keeps flags for
 * filtering by type, by status and by IP, the flags IsHoney, IsOnline and IsLogin, and an IP range
 * as two strings. The view turns type filtering on or off through FiltType and UnFiltType.
 * IsFilterType is the only property that raises a change notification. The two
 * INotificationMessage methods accept a message and take no action.
 */
using System.Linq.Expressions;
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
        private bool _isFilterStatus =true;
        private bool _isHoney = true;
        private bool _isOnline = true;
        private string _strIpStart="";
        private string _strIpEnd="";

        /// <summary>
        /// The constructor sets the same defaults as the field initializers. IsFilterType is
        /// already true, so its setter returns early and no notification is raised during
        /// construction.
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

        public bool IsFilterType
        {
            get { return _isFilterType; }
            set
            {
                // Returning when the value is unchanged keeps bound views from being told about a
                // change that did not happen.
                if (value == _isFilterType)
                {
                    return;
                }
                _isFilterType = value;

                // The lambda form lets Caliburn.Micro take the property name from the expression,
                // so a rename cannot leave a stale name string behind.
                NotifyOfPropertyChange(() => IsFilterType);
            }
        }

        public void ShowBannerDetail(NotificationMessage info)
        {
            
        }

        /// <summary>
        /// This goes through the notifying setter, so bound views update. Calling it when the flag
        /// is already true does nothing.
        /// </summary>
        public void FiltType()
        {
            this.IsFilterType = true;
        }

        public void UnFiltType()
        {
            IsFilterType = false;
        }
       

       

        public void CloseNotification(NotificationMessage info)
        {
        }

        /// <summary>
        /// This setter and each one below it store the value without notifying. A view bound to
        /// them only sees a change made from code when it reads the property again.
        /// </summary>
        public bool IsFilterStatus
        {
            get { return this._isFilterStatus; }
            set
            {
                this._isFilterStatus = value;
              
            }
        }

        public bool IsfilterIp
        {
            get { return this._isfilterIp; }
            set
            {
                this._isfilterIp = value;
            }
        }

        public bool IsHoney{
            get { return this._isHoney; }
            set
            {
                this._isHoney = value;
            }
        }

        public bool IsOnline {
            get { return this._isOnline; }
            set
            {
                this._isOnline = value;
            }
        }
        public bool IsLogin
        {
            get { return this._isLogin; }
            set
            {
                this._isLogin = value;
            }
        }
        /// <summary>
        /// The IP range bounds are kept as raw strings that default to empty. Nothing here parses
        /// them or checks their order.
        /// </summary>
        public string StrIpStart
        {
            get { return this._strIpStart; }
            set
            {
                this._strIpStart = value;
            }
        }
        public string StrIpEnd
        {
            get { return this._strIpEnd; }
            set
            {
                this._strIpEnd = value;
            }
        }
     }
}
