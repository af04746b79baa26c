/*
 * Bindable settings model for a general setup page: video format, time zone, daylight saving,
 * current and manual date and time, NTP and NFR server fields, a group of apply flags, and
 * visibility and border colour values for tips. Two pieces of shared state tie members together.
 * IsNTSC and IsPal read and write one field with opposite meaning, and ManuNtp is recomputed from
 * AutoSync and SetSysTime whenever either is assigned. Most setters skip the event when the value
 * is unchanged. AutoSync, the Set* flags, KeepCurrent, ComputerTime, ManualTime, the Visibility
 * and colour values, CurrentDateS and ManualDateS raise it on every assignment.
 */
using System;
using System.ComponentModel;
using System.Windows;

namespace UnifyTool.Module.BasicSetting.Data
{
    public class GeneralSetupData : INotifyPropertyChanged
    {
        /// <summary>
        /// Single backing field for both IsNTSC and IsPal. False means PAL, which is the value the
        /// constructor sets.
        /// </summary>
        private bool _isNTSC;
        private string _timeZone;
        private bool _daylightsave;
        private DateTime _currentDate;
        private DateTime _currentTime;

        private bool _autosync;
        private string _ntfserver;
        private bool _isenable;
        private string _nfrserver;
        private int _nfrdetection;
        private DateTime _manualDate;
        private DateTime _manualTime;

        private bool _bmanuNtp;

        private bool _SetSysTime;
        private bool _SetNFR;
        private bool _SetVideoFormat;

        /// <summary>
        /// These Visibility fields are not set in the constructor, so they start at the enum
        /// default, Visible, until assigned. The colour strings below start null.
        /// </summary>
        private Visibility visibilityComputer;       //电脑时间
        private Visibility visibilityManual;         //手动设置
        private Visibility visibilityNTP;            //NTP设置
        private Visibility visibilityNTPTips;
        private Visibility visibilityIpTips;
        private Visibility visibilityPortTips;
        private string borderColorNTP;
        private string borderColorIp;
        private string borderColorPort;

        private bool _KeepCurrent;
        private bool _ComputerTime;
        private bool _ManualTime;

        /// <summary>
        /// Writes fields directly, so no PropertyChanged is raised during construction.
        /// _currentDate, _manualDate and _manualTime keep default(DateTime), which equals
        /// DateTime.MinValue. _nfrserver stays null while _ntfserver is empty.
        /// </summary>
        public GeneralSetupData()
        {
            _isNTSC = false;
            _timeZone = "";
            _daylightsave = false;
            _currentTime = DateTime.MinValue;

            _autosync = false;
            // ManuNtp starts true here (!false) even though _SetSysTime is false. It follows
            // !AutoSync && SetSysTime only after one of those two setters runs.
            _bmanuNtp = !_autosync;
            _isenable = true;
            _ntfserver = "";
            _nfrdetection = 0;
        }

        public event PropertyChangedEventHandler PropertyChanged;
        private void NotifyPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// 当前是否为NTSC制式
        /// </summary>
        public bool IsNTSC
        {
            get { return _isNTSC; }
            set
            {
                if (_isNTSC == value) return;
                _isNTSC = value;
                NotifyPropertyChanged("IsNTSC");
            }
        }

        /// <summary>
        /// 当前是否为PAL制式
        /// </summary>
        public bool IsPal
        {
            get { return !_isNTSC; }
            // Inverts the shared field: setting IsPal true stores _isNTSC false, so IsNTSC then
            // reads false. The guard returns when _isNTSC already equals !value, for example value
            // true with _isNTSC false. Only "IsPal" is raised here, and the IsNTSC setter raises
            // only "IsNTSC".
            set
            {
                if (_isNTSC == (!value)) return;
                _isNTSC = !value;
                NotifyPropertyChanged("IsPal");
            }
        }

        /// <summary>
        /// 时区
        /// </summary>
        public string TimeZone
        {
            get { return _timeZone; }
            set
            {
                if (_timeZone == value) return;
                _timeZone = value;
                NotifyPropertyChanged("TimeZone");
            }
        }

        /// <summary>
        /// 当前设备是否开启夏令时
        /// </summary>
        public bool Daylightsave
        {
            get { return _daylightsave; }
            set
            {
                if (_daylightsave == value) return;
                _daylightsave = value;
                NotifyPropertyChanged("Daylightsave");
            }
        }

        public DateTime CurrentDateS
        {
            get { return _currentDate; }
            // Unlike CurrentTimeS, this setter has no equality check and raises "CurrentDateS" on
            // every assignment.
            set
            {
                _currentDate = value;
                NotifyPropertyChanged("CurrentDateS");
            }
        }
        /// <summary>
        /// 当前时间
        /// </summary>
        public DateTime CurrentTimeS
        {
            get { return _currentTime; }
            set
            {
                if (_currentTime == value) return;
                _currentTime = value;
                NotifyPropertyChanged("CurrentTimeS");
            }
        }

        /// <summary>
        /// 时间服务器地址
        /// </summary>
        public string NtfServer
        {
            get { return _ntfserver; }
            set
            {
                if (_ntfserver == value) return;
                _ntfserver = value;
                NotifyPropertyChanged("NtfServer");
            }
        }

        public string NfrServer
        {
            get { return _nfrserver; }
            // Starts null because the constructor leaves _nfrserver unset. The equality guard
            // compares the strings by value.
            set
            {
                if (_nfrserver == value) return;
                _nfrserver = value;
                NotifyPropertyChanged("NfrServer");
            }
        }

        public int NfrDetection
        {
            get { return _nfrdetection; }
            // Starts at 0 from the constructor. Any int is accepted with no range check.
            set
            {
                if (_nfrdetection == value) return;
                _nfrdetection = value;
                NotifyPropertyChanged("NfrDetection");
            }
        }

        /// <summary>
        /// 是否开启自动同步
        /// </summary>
        public bool AutoSync
        {
            get { return _autosync; }
            // No equality guard: each assignment recomputes ManuNtp and then raises "AutoSync".
            // Example: with SetSysTime true, setting AutoSync false gives ManuNtp true, and
            // setting it true gives false. Because of ManuNtp's own guard, "ManuNtp" is raised
            // only when the derived value changes, and before "AutoSync".
            set
            {
                _autosync = value;
                ManuNtp = !_autosync && _SetSysTime;
                NotifyPropertyChanged("AutoSync");
            }
        }

        /// <summary>
        /// true 未开启自动同步且需设置系统时间
        /// </summary>
        public bool ManuNtp
        {
            get { return _bmanuNtp; }
            // Can also be assigned directly. Such a value holds only until the next AutoSync or
            // SetSysTime assignment replaces it with !AutoSync && SetSysTime.
            set
            {
                if (_bmanuNtp == value) return;
                _bmanuNtp = value;
                NotifyPropertyChanged("ManuNtp");
            }
        }
        /// <summary>
        /// 是否开启以上功能
        /// </summary>
        public bool IsEnable
        {
            get { return _isenable; }
            // Starts true from the constructor. Nothing in this class reads it to gate the other
            // properties.
            set
            {
                if (_isenable == value) return;
                _isenable = value;
                NotifyPropertyChanged("IsEnable");
            }
        }
        public bool SetSysTime
        {
            get { return _SetSysTime; }
            // Same recomputation as AutoSync. Example: with AutoSync false, setting SetSysTime
            // true makes ManuNtp true, and setting it false makes ManuNtp false.
            set
            {
                _SetSysTime = value;
                ManuNtp = !_autosync && _SetSysTime;
                NotifyPropertyChanged("SetSysTime");
            }
        }
        public bool SetNFR
        {
            get { return _SetNFR; }
            set
            {
                _SetNFR = value;
                NotifyPropertyChanged("SetNFR");
            }
        }
        public bool SetVideoFormat
        {
            get { return _SetVideoFormat; }
            set
            {
                _SetVideoFormat = value;
                NotifyPropertyChanged("SetVideoFormat");
            }
        }

        /// <summary>
        /// 电脑时间
        /// </summary>
        public Visibility VisibilityComputer
        {
            get { return visibilityComputer; }
            // The Visibility and border colour setters store the value and notify unconditionally.
            // Nothing in this class derives them from KeepCurrent, ComputerTime or ManualTime.
            set { visibilityComputer = value; NotifyPropertyChanged("VisibilityComputer"); }
        }

        /// <summary>
        /// 手动设置
        /// </summary>
        public Visibility VisibilityManual
        {
            get { return visibilityManual; }
            set { visibilityManual = value; NotifyPropertyChanged("VisibilityManual"); }
        }

        /// <summary>
        /// ntp设置
        /// </summary>
        public Visibility VisibilityNTP
        {
            get { return visibilityNTP; }
            set { visibilityNTP = value; NotifyPropertyChanged("VisibilityNTP"); }
        }

        public Visibility VisibilityNTPTips
        {
            get { return visibilityNTPTips; }
            set { visibilityNTPTips = value; NotifyPropertyChanged("VisibilityNTPTips"); }
        }

        public Visibility VisibilityIpTips
        {
            get { return visibilityIpTips; }
            set { visibilityIpTips = value; NotifyPropertyChanged("VisibilityIpTips"); }
        }

        public Visibility VisibilityPortTips
        {
            get { return visibilityPortTips; }
            set { visibilityPortTips = value; NotifyPropertyChanged("VisibilityPortTips"); }
        }

        public string BorderColorNTP
        {
            get { return borderColorNTP; }
            set { borderColorNTP = value; NotifyPropertyChanged("BorderColorNTP"); }
        }

        public string BorderColorIp
        {
            get { return borderColorIp; }
            set { borderColorIp = value; NotifyPropertyChanged("BorderColorIp"); }
        }

        public string BorderColorPort
        {
            get { return borderColorPort; }
            set { borderColorPort = value; NotifyPropertyChanged("BorderColorPort"); }
        }

        public bool KeepCurrent
        {
            get { return _KeepCurrent; }
            // KeepCurrent, ComputerTime and ManualTime are independent flags here. No setter
            // clears the others, so keeping only one of them true is left to the caller.
            set { _KeepCurrent = value; NotifyPropertyChanged("KeepCurrent"); }
        }

        public bool ComputerTime
        {
            get { return _ComputerTime; }
            set { _ComputerTime = value; NotifyPropertyChanged("ComputerTime"); }
        }

        public bool ManualTime
        {
            get { return _ManualTime; }
            set { _ManualTime = value; NotifyPropertyChanged("ManualTime"); }
        }

        public DateTime ManualDateS
        {
            get { return _manualDate; }
            // ManualDateS notifies on every assignment, while ManualTimeS below skips equal
            // values. Both start at DateTime.MinValue.
            set
            {
                _manualDate = value;
                NotifyPropertyChanged("ManualDateS");
            }
        }
        /// <summary>
        /// 手动设置允许修改的时间
        /// </summary>
        public DateTime ManualTimeS
        {
            get { return _manualTime; }
            set
            {
                if (_manualTime == value) return;
                _manualTime = value;
                NotifyPropertyChanged("ManualTimeS");
            }
        }
    }
}
