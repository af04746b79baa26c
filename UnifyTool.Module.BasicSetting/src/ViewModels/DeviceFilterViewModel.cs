using Honeywell.Application.Core;
using Caliburn.Micro;
using Honeywell.Style.Interfaces;
using Honeywell.Style.UiModel;

namespace UnifyTool.Module.BasicSetting.ViewModels
{
    /// <summary>
    /// Holds the filter settings for the device list. By default type and status filtering are on
    /// and the IP range filter is off.
    /// </summary>
    [ViewModel]
    public class DeviceFilterViewModel : Screen, INotificationMessage
    {
        /// <summary>
        /// Required by INotificationMessage; it does nothing here.
        /// </summary>
        public void ShowBannerDetail(NotificationMessage info)
        {
        }
        /// <summary>
        /// 类的实现功能描述：设备匹配实现
        /// </summary>
        public DeviceFilterViewModel()
        {
            // These match the field initialisers. Setting IsFilterType to true raises no change
            // notice, because its value is already true.
            IsFilterType = true;
            IsFilterStatus = true;
            IsfilterIp = false;
            IsHoney = true;
            IsOnline = true;
            IsLogin = false;
            // The IP bounds start as empty strings, never null.
            StrIpStart = "";
            StrIpEnd = "";
        }

        /// <summary>
        /// variable: _isFilterType
        /// bool variable
        /// Description:type is filter out or not
        /// </summary>
        private bool _isFilterType = true;

        /// <summary>
        /// Gets or sets the isFilterType.
        /// </summary>
        /// <value>The isFilterType.</value>
        public bool IsFilterType
        {
            get { return _isFilterType; }
            set
            {

                // Skips the notice when the value is unchanged.
                if (value == _isFilterType)
                {
                    return;
                }
                _isFilterType = value;
                // Only IsFilterType raises a change notice. The other properties change silently,
                // so a bound view will not see changes made in code.
                NotifyOfPropertyChange(() => IsFilterType);
            }
        }

        /// <summary>
        /// Action targets for the view. Each raises a notice only if the value actually changes.
        /// </summary>
        public void FiltType()
        {
            IsFilterType = true;

        }

        public void UnFiltType()
        {
            IsFilterType = false;
        }

        /// <summary>
        /// 方法的实现功能描述：关闭notification
        /// </summary>
        /// <param name="info">客户端传递的notification实体</param>
        public void CloseNotification(NotificationMessage info)
        {
        }

        /// <summary>
        /// variable: _isFilterStatus
        /// bool variable
        /// Description:status is filter out or not
        /// </summary>
        private bool _isFilterStatus = true;

        /// <summary>
        /// Gets or sets the isFilterStatus.
        /// </summary>
        /// <value>The isFilterStatus.</value>
        public bool IsFilterStatus
        {
            get { return _isFilterStatus; }
            set { _isFilterStatus = value; }
        }
        /// <summary>
        /// variable: _isfilterIp
        /// bool variable
        /// Description:ip is filter out or not
        /// </summary>
        private bool _isfilterIp = false;

        /// <summary>
        /// Gets or sets the isfilterIp.
        /// </summary>
        /// <value>The isfilterIp.</value>
        public bool IsfilterIp
        {
            get { return _isfilterIp; }
            set { _isfilterIp = value; }
        }
        /// <summary>
        /// variable: _isHoney
        /// bool variable
        /// Description:is Honeywell device or not
        /// </summary>
        private bool _isHoney = true;

        /// <summary>
        /// Gets or sets the isHoney.
        /// </summary>
        /// <value>The isHoney.</value>
        public bool IsHoney
        {
            get { return _isHoney; }
            set { _isHoney = value; }
        }
        /// <summary>
        /// variable: _isOnline
        /// bool variable
        /// Description:is Online device or not
        /// </summary>
        private bool _isOnline = true;

        /// <summary>
        /// Gets or sets the isOnline.
        /// </summary>
        /// <value>The isOnline.</value>
        public bool IsOnline
        {
            get { return _isOnline; }
            set { _isOnline = value; }
        }
        /// <summary>
        /// variable: _isLogin
        /// bool variable
        /// Description:is Login device or not
        /// </summary>
        private bool _isLogin = false;

        /// <summary>
        /// Gets or sets the isLogin.
        /// </summary>
        /// <value>The isLogin.</value>
        public bool IsLogin
        {
            get { return _isLogin; }
            set { _isLogin = value; }
        }
        /// <summary>
        /// variable: _strIpStart
        /// string variable
        /// Description:Ip start
        /// </summary>
        private string _strIpStart = "";

        /// <summary>
        /// Gets or sets the strIpStart.
        /// </summary>
        /// <value>The strIpStart.</value>
        public string StrIpStart
        {
            get { return _strIpStart; }
            set { _strIpStart = value; }
        }
        /// <summary>
        /// variable: _strIpEnd
        /// string variable
        /// Description:Ip end
        /// </summary>
        private string _strIpEnd = "";

        /// <summary>
        /// Gets or sets the strIpEnd.
        /// </summary>
        /// <value>The strIpEnd.</value>
        public string StrIpEnd
        {
            get { return _strIpEnd; }
            set { _strIpEnd = value; }
        }
    }
}
