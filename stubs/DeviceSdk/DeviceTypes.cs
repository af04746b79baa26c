// Stands in for the camera SDK (DeviceCLR) and the cameras: the data types that the SDK hands to
// and takes from the program. Plain in-process classes, no network.
using System;

namespace DeviceCLR
{
    /// <summary>
    /// IPv4 settings of a camera.
    /// </summary>
    public class NetWorkCfg
    {
        public bool _dhcp;
        public string _ip;
        public string _subnetMask;
        public string _defaultGateWay;
    }

    /// <summary>
    /// DNS settings of a camera. With _dhcp set the servers come from DHCP.
    /// </summary>
    public class DNSCfg
    {
        public bool _dhcp;
        public string _primaryDNS;
        public string _secondaryDNS;
    }

    /// <summary>
    /// Date and time of a camera's clock, with its time zone (the zone's description text).
    /// </summary>
    public class SYS_TIME
    {
        public int _year;
        public int _month;
        public int _day;
        public int _hour;
        public int _minute;
        public int _second;
        public string _timeZone;
        public bool _daylightSaving;
        public bool _fromNTP;
    }

    /// <summary>
    /// Time server of a camera. With _dhcp set the server comes from DHCP.
    /// </summary>
    public class NTPCfg
    {
        public bool _dhcp;
        public string _ntpServer;
    }

    /// <summary>
    /// Network failure detection: the camera pings strHostIP every interval seconds.
    /// </summary>
    public class NetworkFailure
    {
        public bool bEnable;
        public int interval;
        public string strHostIP;
    }

    /// <summary>
    /// HTTPS settings: mode 1 turns HTTPS on at port; onvifMode and streamMode 1 make the ONVIF
    /// service and the streams HTTPS only.
    /// </summary>
    public class HttpsMode
    {
        public int port;
        public int mode;
        public int onvifMode;
        public int streamMode;
    }

    /// <summary>
    /// A media profile (one stream of one channel).
    /// </summary>
    public class VideoProfile
    {
        public string VideoProfileName;
        public string VideoProfileToken;
    }

    /// <summary>
    /// Encoder settings of one stream.
    /// </summary>
    public class EncodingConfiguration
    {
        public string EncodingType;
        public int width;
        public int heigh;
        public int FrameRate;
        public int Bitrate;
    }

    /// <summary>
    /// What an encoding allows: resolutions as "width*height", frame rates and the bitrate range.
    /// </summary>
    public class EncodingOptions
    {
        public string[] Resolutions;
        public int[] FrameRates;
        public int BitrateMin;
        public int BitrateMax;
    }

    /// <summary>
    /// PTZ moves; directions combine with |.
    /// </summary>
    [Flags]
    public enum EPTZMoveMode
    {
        Up = 1,
        Down = 2,
        Left = 4,
        Right = 8,
        AutoPan = 16,
        OpticalZoomIncrease = 32,
        OpticalZoomDecrease = 64
    }

    public enum EFocusMoveMode
    {
        Continuous
    }

    /// <summary>
    /// Pan, tilt and zoom speeds, 1 to 8.
    /// </summary>
    public class PtzSpeed
    {
        public int pan;
        public int tilt;
        public int zoom;
    }

    public enum ExposureMode
    {
        AUTO,
        IRIS
    }

    /// <summary>
    /// Exposure of a camera; iris is meaningful in IRIS mode, between minIris and maxIris.
    /// </summary>
    public class ExposureInfo
    {
        public ExposureMode mode;
        public float iris;
        public float minIris;
        public float maxIris;
    }

    /// <summary>
    /// A point of a detection region, in percent of the picture (0 to 100).
    /// </summary>
    public class Point
    {
        public float _x;
        public float _y;
    }

    /// <summary>
    /// A motion detection rule: a four-point region with its settings.
    /// </summary>
    public class MotionRegion
    {
        public string _RuleName;
        public bool _Armed;
        public int _ItemSize;
        public int _Sensitivity;
        public int _Interval_msec;
        public Point[] _Polygon;
    }

    /// <summary>
    /// A smart motion rule of the in-house analytics: a region and the object classes it reports.
    /// </summary>
    public class InhouseSMMotionRegion
    {
        public string _RuleName;
        public bool _Armed;
        public Point[] _Polygon;
        public string[] _ClassFilter;
    }

    /// <summary>
    /// Settings shared by all smart motion rules: mounting view, sensitivity and object size
    /// limits in percent of the picture.
    /// </summary>
    public class InhouseSMCommonSetting
    {
        public int _View;
        public int _Sensitivity;
        public int _Min_width;
        public int _Min_height;
        public int _Max_width;
        public int _Max_height;
    }

    /// <summary>
    /// An analytics package on a camera and its licence status ("valid", "Invalid", "Eval",
    /// "Free", "Expired").
    /// </summary>
    public class VAPackage
    {
        public string Name { get; set; }
        public string GUID { get; set; }
        public string Status { get; set; }
        public string Version { get; set; }
    }
}
