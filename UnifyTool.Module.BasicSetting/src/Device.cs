using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using DeviceCLR;
using DiscoverCLR;
using StreamCLR;

namespace UnifyTool.Module.BasicSetting
{
    /// <summary>
    /// The names of the operations a device records in LastOperate.
    /// </summary>
    public enum DeviceEventName
    {
        BtnRefresh,
        BtnInitialize,
        BtnAuth,
        BtnChangePSWD,
        IPAssignment,
        GeneralSet,
        LiveViewSet,
        HTTPset,
        BtnSubCertificate,
        BtnUploadVAPackage,
        BtnRestore,
        BtnFirmwareUpgrade,
        BtnDownloadLogs
    }

    /// <summary>
    /// A camera as the program sees it: what discovery and the camera report, the program's
    /// bookkeeping for its grids, and the camera actions, which go to the camera through the
    /// camera SDK. A Device made with new and filled by copying another one reaches the same
    /// camera (by MAC) with the copied LoginName and LoginPSWD.
    /// </summary>
    public class Device : INotifyPropertyChanged
    {
        #region Static

        public delegate void ProgressStatusChangedHandler(object sender, string progress);

        /// <summary>
        /// The LastOperate of the device whose status a view is showing.
        /// </summary>
        public static string EventName { get; set; }

        /// <summary>
        /// The number of devices selected in the page that set it last.
        /// </summary>
        public static int DeviceCount { get; set; }

        /// <summary>
        /// Set by the IP assignment view while a device is to be left out.
        /// </summary>
        public static bool SkipDevice { get; set; }

        /// <summary>
        /// The licence rows imported from licence files.
        /// </summary>
        public static List<CSVDataCollection> CSVDataList { get; set; }

        /// <summary>
        /// Encrypts a password for LoginPSWD with AES (ECB, PKCS7). The key is the MAC repeated to
        /// 32 characters, or the IP when there is no MAC. The result is Base64.
        /// </summary>
        public static string Encrypt(string encryptStr, string key, string ip)
        {
            using (RijndaelManaged rm = CreateCipher(key, ip))
            {
                byte[] clearBytes = Encoding.UTF8.GetBytes(encryptStr);
                byte[] resultBytes = rm.CreateEncryptor().TransformFinalBlock(clearBytes, 0, clearBytes.Length);
                return Convert.ToBase64String(resultBytes, 0, resultBytes.Length);
            }
        }

        /// <summary>
        /// Reverses Encrypt; null when the text does not decrypt with that key.
        /// </summary>
        private static string Decrypt(string decryptStr, string key, string ip)
        {
            if (string.IsNullOrEmpty(decryptStr) || (string.IsNullOrEmpty(key) && string.IsNullOrEmpty(ip)))
            {
                return null;
            }
            try
            {
                using (RijndaelManaged rm = CreateCipher(key, ip))
                {
                    byte[] cipherBytes = Convert.FromBase64String(decryptStr);
                    return Encoding.UTF8.GetString(rm.CreateDecryptor().TransformFinalBlock(cipherBytes, 0, cipherBytes.Length));
                }
            }
            catch (FormatException)
            {
                return null;
            }
            catch (CryptographicException)
            {
                return null;
            }
        }

        private static RijndaelManaged CreateCipher(string key, string ip)
        {
            if (string.IsNullOrEmpty(key)) key = ip;
            StringBuilder s1 = new StringBuilder();
            for (int i = 0; i < 32 / key.Length + 1; i++)
            {
                s1.Append(key);
            }
            return new RijndaelManaged
            {
                Key = Encoding.UTF8.GetBytes(s1.ToString().Substring(0, 32)),
                Mode = CipherMode.ECB,
                Padding = PaddingMode.PKCS7
            };
        }

        #endregion

        #region Fields

        private string _guid = System.Guid.NewGuid().ToString();
        private int? _id;
        private string _ipAddr = "";
        private string _macAddr = "";
        private string _macAddrUpper = "";
        private string _model = "";
        private string _hostName = "";
        private string _firmwareVersion = "";
        private string _version = "";
        private string _xAddr = "";
        private bool _isDhcp;
        private bool _isSameSubnet;
        private bool _ipConflict;
        private NetWorkCfg _netWorkCFG;
        private DNSCfg _dNSCFG;
        private bool _isPTZ;
        private bool _isHoneywell;
        private bool? _isOnVifMode;
        private bool _publicDevice;
        private string _protocol = "";
        private bool _status;
        private string _loginName = "";
        private string _loginPSWD = "";
        private bool _logined;
        private bool _isFactoryDefault;
        private bool _isFactoryDefaultPassword;
        private bool _isSelected;
        private bool _isMotionSelected;
        private string _lastOperate = "";
        private string _currOperate = "";
        private string _progressStatus = "";
        private DateTime _progressStart = DateTime.Now;
        private int _progressValue;
        private string _progressFrom = "";
        private int _progressResult;
        private bool _isInitializeSuccess;
        private bool _isAuthenticateSuccess;
        private bool _isChangePwdSuccess;
        private bool _isIPAssignmentSuccess;
        private bool _isGeneralSettingSuceess;
        private bool _isVideoStreamSuceess;
        private bool _isHttpsSuceess;
        private bool _isIssueCertificateFinished;
        private bool _iSUploadVAPackage;
        private bool _isRemoveVaFinished;
        private bool _isDownloadLogs;
        private string _downloadLogsFileName = "";
        private bool _isFirmwareUpgrade;
        private bool _isUpgradeFinished;
        private bool? _isLicenseFullyActivated;
        private SYS_TIME _sysTime = new SYS_TIME();
        private string _timeZone = "";
        private bool _daylightSaving;
        private NTPCfg _nTPCnfg = new NTPCfg { _ntpServer = "" };
        private NetworkFailure _netwrkFailure;
        private VideoProfile[] _videoProfileCurr;
        private VAPackage[] _vAPackage;
        private string _certificateState = "";
        private string _certificateValidityPeriod = "";

        /// <summary>
        /// The connection to the camera; made again when the MAC changes.
        /// </summary>
        private ONVIFDevice _session;
        private string _sessionMac;
        /// <summary>
        /// The user and password of the last successful Login. Until there is one, LoginName and
        /// the decrypted LoginPSWD are used.
        /// </summary>
        private string _user;
        private string _password;

        #endregion

        #region Constructors

        public Device()
        {
        }

        /// <summary>
        /// A device as discovery found it.
        /// </summary>
        internal Device(DeviceItem item)
        {
            Update(item);
            IsHoneywell = item._IsHoneywell;
            PublicDevice = !item._IsHoneywell;
            ReadInformation();
        }

        #endregion

        #region INotifyPropertyChanged

        public event PropertyChangedEventHandler PropertyChanged;

        public event ProgressStatusChangedHandler ProgressStatusChanged;

        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = this.PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion

        #region Identity and network

        /// <summary>
        /// Identifies the device in the program's lists; a new Device gets a new one.
        /// </summary>
        public string Guid
        {
            get { return _guid; }
            set { _guid = value; OnPropertyChanged("Guid"); }
        }

        /// <summary>
        /// Position in the discovery list, from 1; null for a device not made by discovery.
        /// </summary>
        public int? ID
        {
            get { return _id; }
            set { _id = value; OnPropertyChanged("ID"); }
        }

        public string IpAddr
        {
            get { return _ipAddr; }
            set { _ipAddr = value; OnPropertyChanged("IpAddr"); }
        }

        /// <summary>
        /// Twelve hex digits without separators. Setting it sets MacAddrUpper too.
        /// </summary>
        public string MacAddr
        {
            get { return _macAddr; }
            set
            {
                _macAddr = value;
                _macAddrUpper = value == null ? null : value.ToUpper();
                OnPropertyChanged("MacAddr");
                OnPropertyChanged("MacAddrUpper");
            }
        }

        public string MacAddrUpper
        {
            get { return _macAddrUpper; }
            set { _macAddrUpper = value; OnPropertyChanged("MacAddrUpper"); }
        }

        public string Model
        {
            get { return _model; }
            set { _model = value; OnPropertyChanged("Model"); }
        }

        public string HostName
        {
            get { return _hostName; }
            set { _hostName = value; OnPropertyChanged("HostName"); }
        }

        public string FirmwareVersion
        {
            get { return _firmwareVersion; }
            set { _firmwareVersion = value; OnPropertyChanged("FirmwareVersion"); }
        }

        /// <summary>
        /// The version the camera reports with its identity (its firmware version).
        /// </summary>
        public string Version
        {
            get { return _version; }
            set { _version = value; OnPropertyChanged("Version"); }
        }

        /// <summary>
        /// The camera's ONVIF device service address.
        /// </summary>
        public string XAddr
        {
            get { return _xAddr; }
            set { _xAddr = value; OnPropertyChanged("XAddr"); }
        }

        public bool IsDhcp
        {
            get { return _isDhcp; }
            set { _isDhcp = value; OnPropertyChanged("IsDhcp"); }
        }

        /// <summary>
        /// True when the camera is on the subnet of the computer's address in use (CurrIP).
        /// </summary>
        public bool IsSameSubnet
        {
            get { return _isSameSubnet; }
            set { _isSameSubnet = value; OnPropertyChanged("IsSameSubnet"); }
        }

        /// <summary>
        /// Set by the IP assignment when the address proposed for this device is in use.
        /// </summary>
        public bool IpConflict
        {
            get { return _ipConflict; }
            set { _ipConflict = value; OnPropertyChanged("IpConflict"); }
        }

        /// <summary>
        /// The camera's address settings as last read (null until read), or the ones the IP
        /// assignment proposes.
        /// </summary>
        public NetWorkCfg NetWorkCFG
        {
            get { return _netWorkCFG; }
            set { _netWorkCFG = value; OnPropertyChanged("NetWorkCFG"); }
        }

        /// <summary>
        /// The camera's DNS settings as last read; null until read.
        /// </summary>
        public DNSCfg DNSCFG
        {
            get { return _dNSCFG; }
            set { _dNSCFG = value; OnPropertyChanged("DNSCFG"); }
        }

        public bool IsPTZ
        {
            get { return _isPTZ; }
            set { _isPTZ = value; OnPropertyChanged("IsPTZ"); }
        }

        /// <summary>
        /// True for the maker's own cameras: IsCydalia and IsHoneywill are other names of
        /// IsHoneywell, so the pages may set and test whichever one they name.
        /// </summary>
        public bool IsCydalia
        {
            get { return IsHoneywell; }
            set { IsHoneywell = value; OnPropertyChanged("IsCydalia"); }
        }

        public bool IsHoneywell
        {
            get { return _isHoneywell; }
            set { _isHoneywell = value; OnPropertyChanged("IsHoneywell"); }
        }

        public bool IsHoneywill
        {
            get { return IsHoneywell; }
            set { IsHoneywell = value; OnPropertyChanged("IsHoneywill"); }
        }

        /// <summary>
        /// True for a camera of another brand, reached as a plain ONVIF device.
        /// </summary>
        public bool PublicDevice
        {
            get { return _publicDevice; }
            set { _publicDevice = value; OnPropertyChanged("PublicDevice"); }
        }

        /// <summary>
        /// True when the camera serves ONVIF over HTTPS only, false for HTTP and HTTPS, null
        /// until read from a logged-in camera.
        /// </summary>
        public bool? IsOnVifMode
        {
            get { return _isOnVifMode; }
            set { _isOnVifMode = value; OnPropertyChanged("IsOnVifMode"); }
        }

        /// <summary>
        /// The protocol text a page shows for IsOnVifMode.
        /// </summary>
        public string Protocol
        {
            get { return _protocol; }
            set { _protocol = value; OnPropertyChanged("Protocol"); }
        }

        /// <summary>
        /// True while the camera answers (online).
        /// </summary>
        public bool Status
        {
            get { return _status; }
            set { _status = value; OnPropertyChanged("Status"); }
        }

        #endregion

        #region Credentials

        public string LoginName
        {
            get { return _loginName; }
            set { _loginName = value; OnPropertyChanged("LoginName"); }
        }

        /// <summary>
        /// The password, encrypted with Encrypt(password, MacAddrUpper, IpAddr).
        /// </summary>
        public string LoginPSWD
        {
            get { return _loginPSWD; }
            set { _loginPSWD = value; OnPropertyChanged("LoginPSWD"); }
        }

        public bool Logined
        {
            get { return _logined; }
            set { _logined = value; OnPropertyChanged("Logined"); }
        }

        /// <summary>
        /// True while the camera is at factory default: it must be initialized before a login.
        /// </summary>
        public bool IsFactoryDefault
        {
            get { return _isFactoryDefault; }
            set { _isFactoryDefault = value; OnPropertyChanged("IsFactoryDefault"); }
        }

        /// <summary>
        /// True while the camera still has the default password.
        /// </summary>
        public bool IsFactoryDefaultPassword
        {
            get { return _isFactoryDefaultPassword; }
            set { _isFactoryDefaultPassword = value; OnPropertyChanged("IsFactoryDefaultPassword"); }
        }

        #endregion

        #region Page bookkeeping

        public bool IsSelected
        {
            get { return _isSelected; }
            set { _isSelected = value; OnPropertyChanged("IsSelected"); }
        }

        /// <summary>
        /// The selection of the Configuration page.
        /// </summary>
        public bool IsMotionSelected
        {
            get { return _isMotionSelected; }
            set { _isMotionSelected = value; OnPropertyChanged("IsMotionSelected"); }
        }

        /// <summary>
        /// The last operation run on the device (a DeviceEventName).
        /// </summary>
        public string LastOperate
        {
            get { return _lastOperate; }
            set { _lastOperate = value; OnPropertyChanged("LastOperate"); }
        }

        public string currOperate
        {
            get { return _currOperate; }
            set { _currOperate = value; OnPropertyChanged("currOperate"); }
        }

        /// <summary>
        /// "", "Running", "Success" or "Failed". ProgressStatusChanged is raised on every set, so
        /// the pages copy the device again after each result, the same as the last one or not.
        /// </summary>
        public string ProgressStatus
        {
            get { return _progressStatus; }
            set
            {
                _progressStatus = value;
                OnPropertyChanged("ProgressStatus");
                ProgressStatusChangedHandler handler = this.ProgressStatusChanged;
                if (handler != null)
                {
                    handler(this, value);
                }
            }
        }

        /// <summary>
        /// When the running operation started.
        /// </summary>
        public DateTime ProgressStart
        {
            get { return _progressStart; }
            set { _progressStart = value; OnPropertyChanged("ProgressStart"); }
        }

        /// <summary>
        /// Percent done of the running operation.
        /// </summary>
        public int ProgressValue
        {
            get { return _progressValue; }
            set { _progressValue = value; OnPropertyChanged("ProgressValue"); }
        }

        /// <summary>
        /// The page operation the progress belongs to, e.g. "UploadVAPackage".
        /// </summary>
        public string ProgressFrom
        {
            get { return _progressFrom; }
            set { _progressFrom = value; OnPropertyChanged("ProgressFrom"); }
        }

        public int ProgressResult
        {
            get { return _progressResult; }
            set { _progressResult = value; OnPropertyChanged("ProgressResult"); }
        }

        public bool IsInitializeSuccess
        {
            get { return _isInitializeSuccess; }
            set { _isInitializeSuccess = value; OnPropertyChanged("IsInitializeSuccess"); }
        }

        public bool IsAuthenticateSuccess
        {
            get { return _isAuthenticateSuccess; }
            set { _isAuthenticateSuccess = value; OnPropertyChanged("IsAuthenticateSuccess"); }
        }

        public bool IsChangePwdSuccess
        {
            get { return _isChangePwdSuccess; }
            set { _isChangePwdSuccess = value; OnPropertyChanged("IsChangePwdSuccess"); }
        }

        public bool IsIPAssignmentSuccess
        {
            get { return _isIPAssignmentSuccess; }
            set { _isIPAssignmentSuccess = value; OnPropertyChanged("IsIPAssignmentSuccess"); }
        }

        public bool IsGeneralSettingSuceess
        {
            get { return _isGeneralSettingSuceess; }
            set { _isGeneralSettingSuceess = value; OnPropertyChanged("IsGeneralSettingSuceess"); }
        }

        public bool IsVideoStreamSuceess
        {
            get { return _isVideoStreamSuceess; }
            set { _isVideoStreamSuceess = value; OnPropertyChanged("IsVideoStreamSuceess"); }
        }

        public bool IsHttpsSuceess
        {
            get { return _isHttpsSuceess; }
            set { _isHttpsSuceess = value; OnPropertyChanged("IsHttpsSuceess"); }
        }

        public bool IsIssueCertificateFinished
        {
            get { return _isIssueCertificateFinished; }
            set { _isIssueCertificateFinished = value; OnPropertyChanged("IsIssueCertificateFinished"); }
        }

        public bool ISUploadVAPackage
        {
            get { return _iSUploadVAPackage; }
            set { _iSUploadVAPackage = value; OnPropertyChanged("ISUploadVAPackage"); }
        }

        public bool IsRemoveVaFinished
        {
            get { return _isRemoveVaFinished; }
            set { _isRemoveVaFinished = value; OnPropertyChanged("IsRemoveVaFinished"); }
        }

        public bool IsDownloadLogs
        {
            get { return _isDownloadLogs; }
            set { _isDownloadLogs = value; OnPropertyChanged("IsDownloadLogs"); }
        }

        /// <summary>
        /// The folder the logs were last downloaded to.
        /// </summary>
        public string DownloadLogsFileName
        {
            get { return _downloadLogsFileName; }
            set { _downloadLogsFileName = value; OnPropertyChanged("DownloadLogsFileName"); }
        }

        public bool IsFirmwareUpgrade
        {
            get { return _isFirmwareUpgrade; }
            set { _isFirmwareUpgrade = value; OnPropertyChanged("IsFirmwareUpgrade"); }
        }

        public bool IsUpgradeFinished
        {
            get { return _isUpgradeFinished; }
            set { _isUpgradeFinished = value; OnPropertyChanged("IsUpgradeFinished"); }
        }

        /// <summary>
        /// True when every analytics package is licensed, null when unknown.
        /// </summary>
        public bool? IsLicenseFullyActivated
        {
            get { return _isLicenseFullyActivated; }
            set { _isLicenseFullyActivated = value; OnPropertyChanged("IsLicenseFullyActivated"); }
        }

        #endregion

        #region Time, general settings, streams, analytics, certificate

        /// <summary>
        /// The camera's clock as GetSysTime last read it.
        /// </summary>
        public SYS_TIME sysTime
        {
            get { return _sysTime; }
            set { _sysTime = value; OnPropertyChanged("sysTime"); }
        }

        /// <summary>
        /// The camera's time zone (the zone's description text), read by GetSysTime.
        /// </summary>
        public string TimeZone
        {
            get { return _timeZone; }
            set { _timeZone = value; OnPropertyChanged("TimeZone"); }
        }

        public bool DaylightSaving
        {
            get { return _daylightSaving; }
            set { _daylightSaving = value; OnPropertyChanged("DaylightSaving"); }
        }

        /// <summary>
        /// The camera's time server as GetNTP last read it.
        /// </summary>
        public NTPCfg NTPCnfg
        {
            get { return _nTPCnfg; }
            set { _nTPCnfg = value; OnPropertyChanged("NTPCnfg"); }
        }

        public NetworkFailure NetwrkFailure
        {
            get { return _netwrkFailure; }
            set { _netwrkFailure = value; OnPropertyChanged("NetwrkFailure"); }
        }

        /// <summary>
        /// The camera's streams as GetProfile last read them; null before.
        /// </summary>
        public VideoProfile[] VideoProfileCurr
        {
            get { return _videoProfileCurr; }
            set { _videoProfileCurr = value; OnPropertyChanged("VideoProfileCurr"); }
        }

        /// <summary>
        /// The camera's analytics packages as last read.
        /// </summary>
        public VAPackage[] VAPackage
        {
            get { return _vAPackage; }
            set { _vAPackage = value; OnPropertyChanged("VAPackage"); }
        }

        /// <summary>
        /// "1" valid, "0" expiring within 30 days, "-1" expired, "" no certificate.
        /// </summary>
        public string CertificateState
        {
            get { return _certificateState; }
            set { _certificateState = value; OnPropertyChanged("CertificateState"); }
        }

        /// <summary>
        /// The certificate's validity as "from - to" dates; "" without one.
        /// </summary>
        public string CertificateValidityPeriod
        {
            get { return _certificateValidityPeriod; }
            set { _certificateValidityPeriod = value; OnPropertyChanged("CertificateValidityPeriod"); }
        }

        /// <summary>
        /// Null for a blank version, false for the maker's own firmware (starting "HW"), true for
        /// any other.
        /// </summary>
        public bool? IsVVTKFirmware(string firmwareVersion)
        {
            bool? result = null;
            if (firmwareVersion != null)
            {
                var prefix = firmwareVersion.Trim().Length > 0 ? firmwareVersion.Trim().Substring(0, Math.Min(2, firmwareVersion.Trim().Length)) : null;
                if (prefix != null && prefix.Equals("HW"))
                {
                    result = false;
                }
                else if (!string.IsNullOrWhiteSpace(prefix))
                {
                    result = true;
                }
            }
            return result;
        }

        #endregion

        #region Camera connection

        /// <summary>
        /// The connection to the camera, with the user and password to call as.
        /// </summary>
        private ONVIFDevice Session
        {
            get
            {
                if (_session == null || _sessionMac != MacAddr)
                {
                    _session = new ONVIFDevice(MacAddr, IpAddr, null, null);
                    _sessionMac = MacAddr;
                }
                _session.UserName = _user ?? LoginName;
                _session.Password = _password ?? Decrypt(LoginPSWD, MacAddrUpper, IpAddr);
                return _session;
            }
        }

        /// <summary>
        /// Takes what discovery reports: address, MAC, model, DHCP, subnet and factory default.
        /// </summary>
        internal void Update(DeviceItem item)
        {
            if (MacAddr != item._Mac)
            {
                MacAddr = item._Mac;
            }
            IpAddr = item._IP;
            Model = item._model;
            XAddr = item._xAddr;
            IsDhcp = item._IsDhcp;
            IsSameSubnet = item._IsSameSubnet;
            IsFactoryDefault = item._IsFactoryDefault;
            Status = true;
        }

        /// <summary>
        /// Reads model, firmware, host name and PTZ from the camera.
        /// </summary>
        private void ReadInformation()
        {
            string model, firmware, hostName;
            bool ptz;
            if (Session.GetDeviceInformation(out model, out firmware, out hostName, out ptz))
            {
                Model = model;
                FirmwareVersion = firmware;
                Version = firmware;
                HostName = hostName;
                IsPTZ = ptz;
            }
        }

        /// <summary>
        /// Runs a long camera operation with the progress shown: Running, then Success or
        /// Failed. On success readBack reads the camera again before the result is told.
        /// </summary>
        private int RunWithProgress(Func<int> operation, Action readBack = null)
        {
            ProgressStart = DateTime.Now;
            ProgressValue = 0;
            ProgressStatus = "Running";
            int result = operation();
            if (result == 0 && readBack != null)
            {
                readBack();
            }
            ProgressValue = 100;
            ProgressStatus = result == 0 ? "Success" : "Failed";
            return result;
        }

        #endregion

        #region Session

        /// <summary>
        /// Logs in with the user and password; 0 when the camera takes them. With bRefresh set,
        /// the device's details are read again after the login.
        /// </summary>
        public int Login(string user, string pwd, bool bRefresh = false)
        {
            ONVIFDevice session = Session;
            session.UserName = user;
            session.Password = pwd;
            int result = session.Login();
            if (result == 0)
            {
                _user = user;
                _password = pwd;
                Logined = true;
                IsFactoryDefault = false;
                Status = true;
                if (bRefresh)
                {
                    RefreshDevice();
                }
            }
            else
            {
                Logined = false;
                if (result == ONVIFDevice.NotInitialized)
                {
                    IsFactoryDefault = true;
                }
            }
            return result;
        }

        /// <summary>
        /// Logs in again as LoginName, with pwd, or with the stored LoginPSWD when pwd is empty.
        /// </summary>
        public int ReLogin(string pwd = "")
        {
            return Login(LoginName, string.IsNullOrEmpty(pwd) ? Decrypt(LoginPSWD, MacAddrUpper, IpAddr) : pwd);
        }

        /// <summary>
        /// Checks that the camera still takes the device's user and password, and sets Logined.
        /// </summary>
        public int CheckLogin()
        {
            int result = Session.Login();
            Logined = result == 0;
            return result;
        }

        /// <summary>
        /// Gives a factory-default camera its first user and password; 0 on success.
        /// </summary>
        public int InitializeDevice(string user, string pwd)
        {
            int result = Session.InitializeDevice(user, pwd);
            if (result == 0)
            {
                IsFactoryDefault = false;
            }
            return result;
        }

        /// <summary>
        /// Changes the camera's password for the user of the last Login.
        /// </summary>
        public int ModifyPassword(string newPwd)
        {
            int result = Session.ModifyPassword(newPwd);
            if (result == 0)
            {
                _password = newPwd;
                IsFactoryDefaultPassword = false;
            }
            return result;
        }

        /// <summary>
        /// Asks the camera for its state: 0 when it answers on the computer's subnet. Status,
        /// address and factory default are updated from the answer.
        /// </summary>
        public int GetStateDevice()
        {
            DeviceItem item = Session.GetDeviceItem(Discover.GetInstance().LocalIP);
            if (item == null)
            {
                Status = false;
                return ONVIFDevice.NotAnswering;
            }
            Update(item);
            return item._IsSameSubnet ? 0 : ONVIFDevice.NotAnswering;
        }

        /// <summary>
        /// Reads the device's details from the camera again: identity, address, analytics
        /// packages, and, when the camera takes the device's login, network, DNS, HTTPS mode and
        /// certificate. The pages are told through ProgressStatusChanged.
        /// </summary>
        public void RefreshDevice()
        {
            ReadDevice();
            ProgressStatus = ProgressStatus;
        }

        private void ReadDevice()
        {
            ONVIFDevice session = Session;
            DeviceItem item = session.GetDeviceItem(Discover.GetInstance().LocalIP);
            if (item == null)
            {
                Status = false;
                return;
            }
            Update(item);
            ReadInformation();
            VAPackage = session.GetLicenseStatus();
            NetWorkCfg network = session.GetNetworkConfig();
            if (network == null)
            {
                return;
            }
            NetWorkCFG = network;
            DNSCFG = session.GetDNS();
            HttpsMode https = session.GetHttpsSettings();
            if (https != null)
            {
                IsOnVifMode = https.mode == 1 && https.onvifMode == 1;
            }
            X509Certificate2 certificate = session.GetCertificate();
            if (certificate == null)
            {
                CertificateState = "";
                CertificateValidityPeriod = "";
            }
            else
            {
                CertificateState = certificate.NotAfter < DateTime.Now ? "-1" : certificate.NotAfter < DateTime.Now.AddDays(30) ? "0" : "1";
                CertificateValidityPeriod = certificate.NotBefore.ToString("yyyy-MM-dd") + " - " + certificate.NotAfter.ToString("yyyy-MM-dd");
            }
        }

        #endregion

        #region Network and general settings

        /// <summary>
        /// Sets the camera's address (DHCP or static); 0 on success. A malformed address is
        /// refused and an address in use is a conflict.
        /// </summary>
        public int SetNetworkConfig(NetWorkCfg cfg)
        {
            int result = Session.SetNetworkConfig(cfg);
            if (result == 0)
            {
                NetWorkCFG = cfg;
                IsDhcp = cfg._dhcp;
                if (!cfg._dhcp)
                {
                    IpAddr = cfg._ip;
                }
            }
            return result;
        }

        /// <summary>
        /// Sets the address of a camera on another subnet, by multicast from the computer at
        /// localIp (localMac), as LoginName with the camera's password pwd; 0 on success, and the
        /// later calls go as that user.
        /// </summary>
        public int SetDiffSubnetCfg(string localIp, string localMac, bool dhcp, string ip, string subnetMask, string gateway, string pwd)
        {
            ONVIFDevice session = Session;
            session.UserName = LoginName;
            int result = session.SetDiffSubnetCfg(dhcp, ip, subnetMask, gateway, pwd);
            if (result == 0)
            {
                _user = LoginName;
                _password = pwd;
                IsDhcp = dhcp;
                if (!dhcp)
                {
                    IpAddr = ip;
                }
            }
            return result;
        }

        public int SetDNS(DNSCfg cfg)
        {
            int result = Session.SetDNS(cfg);
            if (result == 0)
            {
                DNSCFG = cfg;
            }
            return result;
        }

        public int SetHostName(string name)
        {
            int result = Session.SetHostName(name);
            if (result == 0)
            {
                HostName = name;
            }
            return result;
        }

        /// <summary>
        /// Reads the camera's clock into sysTime, TimeZone and DaylightSaving.
        /// </summary>
        public int GetSysTime()
        {
            SYS_TIME time = Session.GetSysTime();
            if (time == null)
            {
                return -1;
            }
            sysTime = time;
            TimeZone = time._timeZone;
            DaylightSaving = time._daylightSaving;
            return 0;
        }

        /// <summary>
        /// Sets the camera's time zone and daylight saving, and with bManual its clock to time;
        /// without it the camera takes its time from the time server.
        /// </summary>
        public int SetSysTime(SYS_TIME time, bool bManual)
        {
            return Session.SetSysTime(time, bManual);
        }

        /// <summary>
        /// Reads the camera's time server into NTPCnfg.
        /// </summary>
        public int GetNTP()
        {
            NTPCfg ntp = Session.GetNTP();
            if (ntp == null)
            {
                return -1;
            }
            NTPCnfg = ntp;
            return 0;
        }

        public int SetNTP(NTPCfg ntp)
        {
            int result = Session.SetNTP(ntp);
            if (result == 0)
            {
                NTPCnfg = ntp;
            }
            return result;
        }

        /// <summary>
        /// True for PAL, false for NTSC (and when the camera can't be read).
        /// </summary>
        public bool GetVideoFormate()
        {
            bool pal;
            Session.GetVideoFormat(out pal);
            return pal;
        }

        /// <summary>
        /// Sets PAL (true) or NTSC (false).
        /// </summary>
        public int SetVideoFormate(bool pal)
        {
            return Session.SetVideoFormat(pal);
        }

        /// <summary>
        /// The camera's network failure detection; null when it can't be read.
        /// </summary>
        public NetworkFailure GetNetworkFailure()
        {
            return Session.GetNetworkFailure();
        }

        public int SetNetworkFailure(NetworkFailure value)
        {
            int result = Session.SetNetworkFailure(value);
            if (result == 0)
            {
                NetwrkFailure = value;
            }
            return result;
        }

        /// <summary>
        /// Sets HTTPS on the camera with MAC mac (this device's); 0 on success.
        /// </summary>
        public int SetHttpsSettings(HttpsMode httpsMode, string mac)
        {
            int result = Session.SetHttpsSettings(httpsMode);
            if (result == 0)
            {
                IsOnVifMode = httpsMode.mode == 1 && httpsMode.onvifMode == 1;
            }
            return result;
        }

        #endregion

        #region Streams and live view

        /// <summary>
        /// Reads the camera's streams into VideoProfileCurr (three unread, null streams when they
        /// can't be read) and returns them, or null.
        /// </summary>
        public VideoProfile[] GetProfile()
        {
            VideoProfile[] profiles = Session.GetProfiles();
            VideoProfileCurr = profiles ?? new VideoProfile[3];
            return profiles;
        }

        public EncodingConfiguration GetVideoEncodingConfiguration(string profileName, string profileToken)
        {
            return Session.GetVideoEncodingConfiguration(profileToken);
        }

        public int SetVideoEncodingConfiguration(string profileName, string profileToken, EncodingConfiguration config)
        {
            return Session.SetVideoEncodingConfiguration(profileToken, config);
        }

        /// <summary>
        /// The encodings the stream can use.
        /// </summary>
        public string[] GetEncodingOptions(string profileToken)
        {
            return Session.GetEncodingOptions(profileToken);
        }

        public EncodingOptions GetEncodingConfigurationOptions(string profileToken, string encoding)
        {
            return Session.GetEncodingConfigurationOptions(profileToken, encoding);
        }

        /// <summary>
        /// 1 when smart codec is on, 0 when off, negative when the stream has none.
        /// </summary>
        public int GetSmartCodecConfig(string profileToken)
        {
            return Session.GetSmartCodecConfig(profileToken);
        }

        public int SetSmartCodecConfig(string profileToken, bool smartCodec)
        {
            return Session.SetSmartCodecConfig(profileToken, smartCodec);
        }

        /// <summary>
        /// Plays stream index (of VideoProfileCurr) into the window of a Windows Forms control.
        /// </summary>
        public int StartPlayLiveVW(int index, IntPtr hwnd)
        {
            return Session.StartPlayLiveVW(index, hwnd);
        }

        /// <summary>
        /// Plays stream index, handing each frame to rgbDataReady.
        /// </summary>
        public int StartPlayLiveVW(int index, OnRGBDataReady rgbDataReady)
        {
            return Session.StartPlayLiveVW(index, rgbDataReady);
        }

        public int StopPlayLiveVm(int index)
        {
            return Session.StopPlayLiveVm(index);
        }

        public int StopPlayLiveVm(int index, IntPtr hwnd)
        {
            return Session.StopPlayLiveVm(index);
        }

        #endregion

        #region PTZ

        public int PTZMove(EPTZMoveMode mode, int speed)
        {
            return Session.PTZMove(mode, speed);
        }

        public int PTZStop()
        {
            return Session.PTZStop();
        }

        public int PTZGotoHome(PtzSpeed speed)
        {
            return Session.PTZGotoHome();
        }

        public int PTZGotoPreset(string preset, PtzSpeed speed)
        {
            return Session.PTZGotoPreset(preset);
        }

        public int PTZGotoPatrol(string patrol)
        {
            return Session.PTZGotoPatrol(patrol);
        }

        public string[] PTZGetPresets()
        {
            return Session.PTZGetPresets();
        }

        public string[] PTZGetPatrols()
        {
            return Session.PTZGetPatrols();
        }

        public int PTZGetZoom()
        {
            return Session.PTZGetZoom();
        }

        public int PTZGetFocusPosition()
        {
            return Session.PTZGetFocusPosition();
        }

        /// <summary>
        /// Moves the focus towards position (0 near, 100 far) until PTZStopFocus.
        /// </summary>
        public int PTZSetFocus(EFocusMoveMode mode, int speed, int position)
        {
            return Session.PTZSetFocus(speed, position);
        }

        public int PTZStopFocus()
        {
            return Session.PTZStopFocus();
        }

        public int PTZAutoFocus()
        {
            return Session.PTZAutoFocus();
        }

        /// <summary>
        /// The camera's exposure; null when it can't be read.
        /// </summary>
        public ExposureInfo GetExposureSettings()
        {
            return Session.GetExposureSettings();
        }

        /// <summary>
        /// Sets the iris (IRIS exposure mode).
        /// </summary>
        public int SetExposureSettings(float iris)
        {
            return Session.SetExposureSettings(iris);
        }

        #endregion

        #region Maintenance

        /// <summary>
        /// Has the CA in the PKCS#12 bytes (opened with pwd) issue the camera an HTTPS
        /// certificate valid for days; 0 on success.
        /// </summary>
        public int SignCertificate(byte[] bytePKCS, string pwd, int days)
        {
            return RunWithProgress(() => Session.SignCertificate(bytePKCS, pwd, days), ReadDevice);
        }

        /// <summary>
        /// Upgrades the camera with a firmware file; a file for another model is refused.
        /// </summary>
        public int UpgradeFirmware(string fileName)
        {
            return RunWithProgress(() => Session.UpgradeFirmware(fileName), ReadInformation);
        }

        /// <summary>
        /// Saves the camera's log to the file fileName (a tar archive).
        /// </summary>
        public int DownloadLogs(string fileName)
        {
            return RunWithProgress(() => Session.DownloadLogs(fileName));
        }

        /// <summary>
        /// Imports a configuration backup made with password pwd; a wrong password fails.
        /// </summary>
        public int ResotreBackupConfiguration(string fileName, string pwd)
        {
            return RunWithProgress(() => Session.RestoreBackupConfiguration(fileName, pwd), ReadInformation);
        }

        public int Reboot()
        {
            return Session.Reboot();
        }

        /// <summary>
        /// Restores the camera's settings; its password goes back to the default.
        /// </summary>
        public int Reset()
        {
            int result = Session.Reset();
            if (result == 0)
            {
                _password = null;
                IsFactoryDefaultPassword = true;
            }
            return result;
        }

        /// <summary>
        /// Restores the camera to factory default; it must then be initialized again.
        /// </summary>
        public int FactoryDefault()
        {
            int result = Session.FactoryDefault();
            if (result == 0)
            {
                _user = null;
                _password = null;
                Logined = false;
                IsFactoryDefault = true;
            }
            return result;
        }

        #endregion

        #region Analytics

        /// <summary>
        /// Installs an analytics package file on the camera.
        /// </summary>
        public int UploadVAPackage(string fileName)
        {
            return RunWithProgress(() => Session.UploadVAPackage(fileName), () => VAPackage = Session.GetLicenseStatus());
        }

        public int RemoveVAPackage(string vaGuid)
        {
            return RunWithProgress(() => Session.RemoveVAPackage(vaGuid), () => VAPackage = Session.GetLicenseStatus());
        }

        /// <summary>
        /// Activates a package's licence; 0 on success.
        /// </summary>
        public int ActiveVAPackage(string packageGuid, string license)
        {
            return Session.ActiveVAPackage(packageGuid);
        }

        /// <summary>
        /// The analytics packages and licence status of the camera with MAC mac; null when it
        /// does not answer.
        /// </summary>
        public VAPackage[] GetLicenseStatus(string mac)
        {
            VAPackage[] packages = new ONVIFDevice(mac, "", "", "").GetLicenseStatus();
            if (mac != null && mac.ToUpper() == MacAddrUpper)
            {
                VAPackage = packages;
            }
            return packages;
        }

        /// <summary>
        /// The camera's video sources that take motion rules.
        /// </summary>
        public string[] GetMotionToken()
        {
            return Session.GetMotionToken();
        }

        /// <summary>
        /// The motion rule slots of a video source: six names, null for a free slot.
        /// </summary>
        public string[] GetMotionRuleName(string token)
        {
            return Session.GetMotionRuleName(token);
        }

        public string[] GetCellMotionRuleName()
        {
            return Session.GetCellMotionRuleName();
        }

        public MotionRegion GetMotionRuleByName(string token, string ruleName)
        {
            return Session.GetMotionRuleByName(token, ruleName);
        }

        public MotionRegion GetCellMotionRuleByName(string ruleName)
        {
            return Session.GetCellMotionRuleByName(ruleName);
        }

        public void CreateMotionRule(string token, MotionRegion region, out int result)
        {
            result = Session.CreateMotionRule(token, region);
        }

        public void ModifyMotionRule(string token, MotionRegion region, out int result)
        {
            result = Session.ModifyMotionRule(token, region);
        }

        public void ModifyCellMotionRule(MotionRegion region, ref int result)
        {
            result = Session.ModifyCellMotionRule(region);
        }

        public void ModifyCellMotionRule(string token, MotionRegion region, out int result)
        {
            result = Session.ModifyCellMotionRule(region);
        }

        public InhouseSMMotionRegion GetSMMotionRuleByName(string ruleName)
        {
            return Session.GetSMMotionRuleByName(ruleName);
        }

        public InhouseSMCommonSetting GetSMCommonSetting()
        {
            return Session.GetSMCommonSetting();
        }

        public void CreateInhouseSMMotionRule(string token, InhouseSMMotionRegion region, out int result)
        {
            result = Session.SetInhouseSMMotionRule(token, region, true);
        }

        public void ModifyInhouseSMRegionRule(string token, InhouseSMMotionRegion region, out int result)
        {
            result = Session.SetInhouseSMMotionRule(token, region, false);
        }

        public void ModifyInhouseSMCommonSettings(string token, InhouseSMCommonSetting setting, out int result)
        {
            result = Session.ModifyInhouseSMCommonSettings(token, setting);
        }

        #endregion
    }
}
