/*
 * Holds the settings of the device initialization form: login and initialization accounts and
 * passwords, a confirmation password, a start and end IP and port range, check flags, skip flags,
 * edit-border colours and hint texts. Each property has its own backing field, and each setter
 * stores the value and then raises PropertyChanged with that property's name, so bound controls
 * refresh. No setter compares old and new values or validates input, so the class only carries
 * state and leaves checks to its callers.
 */
using System.ComponentModel;

namespace UnifyTool.Module.BasicSetting.Data
{
    /// <summary>
    /// 保存设备初始化配置参数
    /// </summary>
    public class AdSettingIPDisData : INotifyPropertyChanged
    {
        //登录账号
        private string _loginUserName;
        //账号密码
        private string _loginPassword;
        //初始化账号
        private string _initializeUser;
        //初始化密码
        private string _initializePassWord;
        //起始IP
        private string _startIP;
        //结束IP
        private string _endIP;
        //起始端口
        private string _startPort;
        //结束端口
        private string _endPort;
        //IP状态
        private bool _chkIP;
        //端口状态
        private bool _chkPort;
        //确认密码
        private string _confirmPassWord;

        //是否选中Ip
        private string borderColorIp = "#303030";
        //是否选中结束Ip
        private string borderColorEndIp = "#303030";
        //是否选中端口
        private string borderColorPort = "#303030";
        //是否选中结束端口
        private string borderColorEndPort = "#303030";
        //IP提示信息
        private string _startIPText = "IP address";

        //端口提示信息
        private string _startPortText = "Port";

        //是否忽略登入流程
        private bool _skipLogin = true;

        //是否忽略初始化流程
        private bool _skipInitialize = true;

        /// <summary>
        /// 实现接口INotifyPropertyChanged
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged = null;
        /// <summary>
        /// The null-conditional call does nothing while no handler is subscribed, for example
        /// before a binding attaches; otherwise this object is passed as the sender.
        /// </summary>
        private void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// 登录账号属性
        /// </summary>
        public string LoginUserName
        {
            get { return _loginUserName; }
            set
            {
                // The value is stored before the event is raised, so a handler that reads
                // LoginUserName sees the new value. Assigning the same value again still raises
                // the event.
                _loginUserName = value;
                this.OnPropertyChanged(nameof(LoginUserName));
            }
        }

        /// <summary>
        /// 登录密码属性
        /// </summary>
        public string LoginPassword
        {
            get { return _loginPassword; }
            set
            {
                // Passwords are kept as plain strings and are reported by name like every other
                // property.
                _loginPassword = value;
                this.OnPropertyChanged(nameof(LoginPassword));
            }
        }

        /// <summary>
        /// 初始化账号属性
        /// </summary>
        public string InitializeUser
        {
            get { return _initializeUser; }
            set
            {
                // Held apart from the login account; nothing here links the two, so each must be
                // set on its own.
                _initializeUser = value;
                this.OnPropertyChanged(nameof(InitializeUser));
            }
        }

        /// <summary>
        /// 初始化密码属性
        /// </summary>
        public string InitializePassWord
        {
            get { return _initializePassWord; }
            set
            {
                _initializePassWord = value;
                this.OnPropertyChanged(nameof(InitializePassWord));
            }
        }


        /// <summary>
        /// 起始IP
        /// </summary>
        public string StartIP
        {
            get { return _startIP; }
            set
            {
                _startIP = value;
                this.OnPropertyChanged(nameof(StartIP));
            }
        }

        /// <summary>
        /// 结束IP
        /// </summary>
        public string EndIP
        {
            get { return _endIP; }
            set
            {
                // Stored independently of StartIP; any ordering between the two must be enforced
                // by whoever reads them.
                _endIP = value;
                this.OnPropertyChanged(nameof(EndIP));
            }
        }

        /// <summary>
        /// 起始端口
        /// </summary>
        public string StartPort
        {
            get { return _startPort; }
            set
            {
                // Ports are strings too, so an empty string or a value outside 0–65535 is stored
                // without error; converting it to a number is left to the reader.
                _startPort = value;
                this.OnPropertyChanged(nameof(StartPort));
            }
        }

        /// <summary>
        /// 结束端口
        /// </summary>
        public string EndPort
        {
            get { return _endPort; }
            set
            {
                _endPort = value;
                this.OnPropertyChanged(nameof(EndPort));
            }
        }

        /// <summary>
        /// 用来控制edit控件border边框颜色（ip）
        /// </summary>
        public string BorderColorIp
        {
            get { return this.borderColorIp; }
            set
            {
                // The colour is carried as text and starts at "#303030", so nothing here checks
                // that an assigned string names a valid colour.
                this.borderColorIp = value;
                this.OnPropertyChanged(nameof(BorderColorIp));
            }
        }

        /// <summary>
        /// 用来控制edit控件border边框颜色(结束ip)
        /// </summary>
        public string BorderColorEndIp
        {
            get { return this.borderColorEndIp; }
            set
            {
                this.borderColorEndIp = value;
                this.OnPropertyChanged(nameof(BorderColorEndIp));
            }
        }

        /// <summary>
        /// 用来控制edit控件border边框颜色（port）
        /// </summary>
        public string BorderColorPort
        {
            get { return this.borderColorPort; }
            set
            {
                this.borderColorPort = value;
                this.OnPropertyChanged(nameof(BorderColorPort));
            }
        }

        /// <summary>
        /// 用来控制edit控件border边框颜色(EndPort)
        /// </summary>
        public string BorderColorEndPort
        {
            get { return this.borderColorEndPort; }
            set
            {
                this.borderColorEndPort = value;
                this.OnPropertyChanged(nameof(BorderColorEndPort));
            }
        }

        /// <summary>
        /// IP提示信息
        /// </summary>
        public string StartIPText
        {
            // Starts as "IP address" and can be replaced to change the hint text for the start IP.
            get { return _startIPText; }
            set
            {
                _startIPText = value;
                this.OnPropertyChanged(nameof(StartIPText));
            }
        }

        /// <summary>
        /// 端口提示信息
        /// </summary>
        public string StartPortText
        {
            get { return _startPortText; }
            set
            {
                _startPortText = value;
                this.OnPropertyChanged(nameof(StartPortText));
            }
        }


        /// <summary>
        /// 是否忽略登入流程
        /// </summary>
        public bool SkipLogin
        {
            get { return _skipLogin; }
            set
            {
                // Defaults to true, so a new instance reports the login step as skipped until a
                // caller sets it to false.
                _skipLogin = value;
                this.OnPropertyChanged(nameof(SkipLogin));
            }
        }

        /// <summary>
        /// 是否忽略初始化流程
        /// </summary>
        public bool SkipInitialize
        {
            get { return _skipInitialize; }
            set
            {
                // Also defaults to true, independently of SkipLogin.
                _skipInitialize = value;
                this.OnPropertyChanged(nameof(SkipInitialize));
            }
        }

        /// <summary>
        /// IP状态
        /// </summary>
        public bool ChkIP
        {
            get { return _chkIP; }
            set
            {
                // ChkIP and ChkPort start as false, the default for bool fields, until they are
                // set.
                _chkIP = value;
                this.OnPropertyChanged(nameof(ChkIP));
            }
        }

        /// <summary>
        /// 端口状态
        /// </summary>
        public bool ChkPort
        {
            get { return _chkPort; }
            set
            {
                _chkPort = value;
                this.OnPropertyChanged(nameof(ChkPort));
            }
        }

        /// <summary>
        /// 确认密码框
        /// </summary>
        public string ConfirmPassWord
        {
            get { return _confirmPassWord; }
            set
            {
                // Held as its own string; nothing in this class compares it with
                // InitializePassWord or LoginPassword.
                _confirmPassWord = value;
                this.OnPropertyChanged(nameof(ConfirmPassWord));
            }
        }
    }
}
