/*
 * Holds the devices found by a scan and the options that drive a scan, in static fields shared
 * across the whole process. The options cover login and initialization credentials, IP and port
 * ranges, skip flags, a brand filter and an advanced-setting state. Only two members notify
 * listeners: assigning devList raises DataRefresh, and an accepted OpenAdvance value raises
 * OpenAdvanceSetting. Every other property stores what it is given without checks, so readers must
 * expect null and text that has not been parsed.
 */
using DiscoverCLR;
using System.Collections.Generic;

namespace UnifyTool.Module.BasicSetting.Data
{
    /// <summary>
    /// 搜索到的设备列表
    /// </summary>
    public static class DeviceList
    {
        /// <summary>
        /// Signature for listeners told that devList was assigned; it carries no data, so handlers
        /// read devList themselves.
        /// </summary>
        public delegate void DataRefreshDelegate();

        public static event DataRefreshDelegate DataRefresh;

        /// <summary>
        /// Signature for listeners of OpenAdvance; the newly stored state, 0, 1 or 2, is passed in.
        /// </summary>
        public delegate void OpenAdvanceSettingDelegate(int state);

        public static event OpenAdvanceSettingDelegate OpenAdvanceSetting;

        /// <summary>
        /// These three lists start empty rather than null, so reading them before any scan yields
        /// zero items.
        /// </summary>
        private static List<Device> _devList = new List<Device>();

        private static List<DeviceItem> _deviceItemList = new List<DeviceItem>();

        private static List<MyDevice> _resolvedevList = new List<MyDevice>();

        /// <summary>
        /// Device设备列表
        /// </summary>
        public static List<Device> devList
        {
            get { return _devList; }
            // Only assignment raises DataRefresh; adding to or clearing the current list in place
            // notifies no one, while assigning the same list again still raises it.
            set
            {
                _devList = value;

                // Raised after the field is stored, so handlers reading devList see the new list.
                DataRefresh?.Invoke();
            }
        }

        /// <summary>
        /// DeviceItem设备列表
        /// </summary>
        public static List<DeviceItem> deviceItemList
        {
            get { return _deviceItemList; }
            // Unlike devList, assigning this list raises no event; ResolvedevList below behaves
            // the same way.
            set
            {
                _deviceItemList = value;
            }
        }

        /// <summary>
        /// MyDevice设备列表
        /// </summary>
        public static List<MyDevice> ResolvedevList
        {
            get { return _resolvedevList; }
            set
            {
                _resolvedevList = value;
            }
        }

        private static int _openAdvance = 0;

        /// <summary>
        /// Advanced-setting state, which the setter keeps within 0 to 2.
        /// </summary>
        public static int OpenAdvance
        {
            get { return _openAdvance; }
            set {

                // Values outside 0..2 are dropped without error and raise nothing; for example,
                // setting 3 keeps the previous state. A valid value is stored before
                // OpenAdvanceSetting is called, so handlers that read OpenAdvance see it.
                if (value > -1 && value <= 2)
                {
                    _openAdvance = value;
                    OpenAdvanceSetting(value);
                }
            }
        }

        private static int _scanType = 0;

        /// <summary>
        /// No range check; any int is stored as given.
        /// </summary>
        public static int ScanType
        {
            get { return _scanType; }
            set { _scanType = value; }
        }

        /// <summary>
        /// 登录用户名
        /// </summary>
        private static string _loginUserName;
        
        public static string LoginUserName
        {
            get { return DeviceList._loginUserName; }
            set { DeviceList._loginUserName = value; }
        }

        /// <summary>
        /// 登录密码
        /// </summary>
        private static string _loginPassword;

        public static string LoginPassword
        {
            get { return DeviceList._loginPassword; }
            set { DeviceList._loginPassword = value; }
        }

        /// <summary>
        /// 初始化用户
        /// </summary>
        private static string _initializeUser;

        public static string InitializeUser
        {
            get { return DeviceList._initializeUser; }
            set { DeviceList._initializeUser = value; }
        }

        /// <summary>
        /// 初始化密码
        /// </summary>
        private static string _initializePassWord;

        public static string InitializePassWord
        {
            get { return DeviceList._initializePassWord; }
            set { DeviceList._initializePassWord = value; }
        }


        /// <summary>
        /// HTTPSOnly选项
        /// </summary>
        private static bool _isHTTPSOnly;

        public static bool IsHTTPSOnly
        {
            get { return _isHTTPSOnly; }
            set { _isHTTPSOnly = value; }
        }

        /// <summary>
        /// 开始IP地址
        /// </summary>
        private static string _startIP;

        public static string StartIP
        {
            get { return _startIP; }
            set { _startIP = value; }
        }

        /// <summary>
        /// 结束IP地址
        /// </summary>
        private static string _endIP;

        public static string EndIP
        {
            get { return _endIP; }
            set { _endIP = value; }
        }

        /// <summary>
        /// 开始端口地址
        /// </summary>
        private static string _startPort;

        /// <summary>
        /// Ports are kept as text; nothing here parses them or checks that the start is not above
        /// the end.
        /// </summary>
        public static string StartPort
        {
            get { return _startPort; }
            set { _startPort = value; }
        }

        /// <summary>
        /// 结束端口地址
        /// </summary>
        private static string _endPort;

        public static string EndPort
        {
            get { return _endPort; }
            set { _endPort = value; }
        }

        /// <summary>
        /// 跳过登录选项
        /// </summary>
        private static bool _skipLogin = true;

        /// <summary>
        /// Defaults to true, so login is skipped until a caller sets it to false; SkipInitialize
        /// below starts the same way.
        /// </summary>
        public static bool SkipLogin
        {
            get { return _skipLogin; }
            set { _skipLogin = value; }
        }

        /// <summary>
        /// 跳过初始化选项
        /// </summary>
        private static bool _skipInitialize = true;

        public static bool SkipInitialize
        {
            get { return _skipInitialize; }
            set { _skipInitialize = value; }
        }

        /// <summary>
        /// IP地址不连续选项
        /// </summary>
        private static bool _chkIP = false;

        /// <summary>
        /// Starts false; ChkPort below also starts false.
        /// </summary>
        public static bool ChkIP
        {
            get { return _chkIP; }
            set { _chkIP = value; }
        }

        /// <summary>
        /// 端口号不连续选项
        /// </summary>
        private static bool _chkPort = false;

        public static bool ChkPort
        {
            get { return _chkPort; }
            set { _chkPort = value; }
        }

        /// <summary>
        /// 过滤厂商品牌
        /// </summary>
        private static string _filterBrand;

        public static string FilterBrand
        {
            get { return _filterBrand; }
            set { _filterBrand = value; }
        }
    }
}
