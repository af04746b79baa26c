// Stands in for the camera SDK's device interface (DeviceCLR.ONVIFDevice) and for the cameras it
// talks to: every call goes to a simulated camera of the cameras file (found by MAC, else by IP),
// in process. Protected calls carry the user and password, which the camera checks each time.
// Return codes: 0 success, -1 refused or failed, -2 wrong user or password, -3 not initialized,
// -4 address already in use, -5 camera not answering, -6 camera certificate not trusted.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using StreamCLR;

namespace DeviceCLR
{
    /// <summary>
    /// A connection to one camera.
    /// </summary>
    public class ONVIFDevice
    {
        public const int NotInitialized = -3;
        public const int NotAnswering = -5;
        public const int NotTrusted = -6;

        private static bool verifyHttps;
        private static readonly List<string> trustedCAs = new List<string>();

        private readonly string mac;
        private readonly string ip;
        private readonly Dictionary<int, LiveStream> streams = new Dictionary<int, LiveStream>();

        /// <summary>
        /// A connection to the camera with this MAC (or, with no MAC, this IP), calling as user.
        /// </summary>
        public ONVIFDevice(string mac, string ip, string user, string password)
        {
            this.mac = mac;
            this.ip = ip;
            UserName = user;
            Password = password;
        }

        public string UserName { get; set; }

        public string Password { get; set; }

        private SimCamera Camera
        {
            get { return string.IsNullOrEmpty(mac) ? CamerasFile.FindByIp(ip) : CamerasFile.FindByMac(mac); }
        }

        #region certificates

        /// <summary>
        /// Makes a new CA (RSA key and self-signed certificate) and returns it as PKCS#12 bytes
        /// protected by the password.
        /// </summary>
        public static byte[] GeneratePKCS(string password)
        {
            byte[] pkcs = Certificates.GenerateCA(password);
            Trust(Certificates.Open(pkcs, password));
            return pkcs;
        }

        /// <summary>
        /// True when the PKCS#12 bytes open with the password and hold a key; the CA is then
        /// trusted.
        /// </summary>
        public static bool ImportPKCS(byte[] pkcs, string password)
        {
            X509Certificate2 ca = Certificates.Open(pkcs, password);
            Trust(ca);
            return ca != null;
        }

        /// <summary>
        /// With verification on, a camera that serves HTTPS only answers only when its
        /// certificate comes from a trusted CA.
        /// </summary>
        public static void SetHTTPSVerification(bool verify)
        {
            verifyHttps = verify;
        }

        private static void Trust(X509Certificate2 ca)
        {
            lock (trustedCAs)
            {
                if (ca != null && !trustedCAs.Contains(ca.Subject + "|" + ca.GetPublicKeyString()))
                {
                    trustedCAs.Add(ca.Subject + "|" + ca.GetPublicKeyString());
                }
            }
        }

        private static bool IsTrusted(SimCamera camera)
        {
            lock (camera)
            {
                if (!verifyHttps || camera.Https.mode != 1 || camera.Https.onvifMode != 1)
                {
                    return true;
                }
                if (camera.Certificate == null || camera.Certificate.NotAfter < DateTime.Now)
                {
                    return false;
                }
                lock (trustedCAs)
                {
                    return trustedCAs.Any(t => t.StartsWith(camera.Certificate.Issuer + "|"));
                }
            }
        }

        /// <summary>
        /// Has the CA in the PKCS#12 bytes issue the camera a certificate valid for days.
        /// </summary>
        public int SignCertificate(byte[] pkcs, string password, int days)
        {
            SimCamera camera;
            int result = Check(out camera);
            if (result != 0)
            {
                return result;
            }
            result = camera.IssueCertificate(pkcs, password, days);
            if (result == 0)
            {
                Trust(Certificates.Open(pkcs, password));
            }
            return result;
        }

        /// <summary>
        /// The camera's HTTPS certificate, or null.
        /// </summary>
        public X509Certificate2 GetCertificate()
        {
            SimCamera camera;
            return Check(out camera) == 0 ? camera.Certificate : null;
        }

        #endregion

        #region information

        /// <summary>
        /// The camera as discovery would report it, or null when it does not answer.
        /// </summary>
        public DiscoverCLR.DeviceItem GetDeviceItem(string localIp)
        {
            SimCamera camera = Camera;
            return camera == null ? null : DiscoverCLR.DeviceSearch.Probe(new DiscoverCLR.DeviceItem { _Mac = camera.Mac }, localIp);
        }

        /// <summary>
        /// Model, firmware, host name, PTZ and channel count; false when the camera does not
        /// answer.
        /// </summary>
        public bool GetDeviceInformation(out string model, out string firmware, out string hostName, out bool ptz, out int channels)
        {
            SimCamera camera = Camera;
            model = firmware = hostName = null;
            ptz = false;
            channels = 0;
            if (camera == null)
            {
                return false;
            }
            lock (camera)
            {
                model = camera.Model;
                firmware = camera.Firmware;
                hostName = camera.HostName;
                ptz = camera.Ptz;
                channels = camera.Channels;
            }
            return true;
        }

        #endregion

        #region accounts

        /// <summary>
        /// Checks the user and password with the camera.
        /// </summary>
        public int Login()
        {
            SimCamera camera;
            int result = Check(out camera);
            if (result == 0)
            {
                camera.Log("Login: " + UserName);
            }
            return result;
        }

        /// <summary>
        /// Gives a factory-default camera its first user and password.
        /// </summary>
        public int InitializeDevice(string user, string password)
        {
            SimCamera camera = Camera;
            return camera == null ? NotAnswering : camera.Initialize(user, password);
        }

        public int ModifyPassword(string newPassword)
        {
            SimCamera camera;
            int result = Check(out camera);
            if (result == 0)
            {
                result = camera.ChangePassword(newPassword);
                if (result == 0)
                {
                    Password = newPassword;
                }
            }
            return result;
        }

        /// <summary>
        /// The camera (when it answers and takes the user and password) and the check's code.
        /// </summary>
        private int Check(out SimCamera camera)
        {
            camera = Camera;
            if (camera == null)
            {
                return NotAnswering;
            }
            if (!IsTrusted(camera))
            {
                return NotTrusted;
            }
            return camera.Authenticate(UserName, Password);
        }

        #endregion

        #region network

        public NetWorkCfg GetNetworkConfig()
        {
            SimCamera camera;
            if (Check(out camera) != 0)
            {
                return null;
            }
            lock (camera)
            {
                return new NetWorkCfg { _dhcp = camera.Dhcp, _ip = camera.Ip, _subnetMask = camera.Mask, _defaultGateWay = camera.Gateway };
            }
        }

        public int SetNetworkConfig(NetWorkCfg cfg)
        {
            SimCamera camera;
            int result = Check(out camera);
            return result != 0 ? result : cfg == null ? SimCamera.Fail : camera.SetNetwork(cfg._dhcp, cfg._ip, cfg._subnetMask, cfg._defaultGateWay);
        }

        /// <summary>
        /// Sets the address of a camera on another subnet: the request goes by multicast to the
        /// camera's MAC from the computer at localIp/localMac, with the camera's password.
        /// </summary>
        public int SetDiffSubnetCfg(string localIp, string localMac, bool dhcp, string newIp, string mask, string gateway, string password)
        {
            SimCamera camera = Camera;
            if (camera == null)
            {
                return NotAnswering;
            }
            int result = camera.Authenticate(UserName, password);
            return result != 0 ? result : camera.SetNetwork(dhcp, newIp, mask, gateway);
        }

        public DNSCfg GetDNS()
        {
            SimCamera camera;
            if (Check(out camera) != 0)
            {
                return null;
            }
            lock (camera)
            {
                return new DNSCfg { _dhcp = camera.Dns._dhcp, _primaryDNS = camera.Dns._primaryDNS, _secondaryDNS = camera.Dns._secondaryDNS };
            }
        }

        public int SetDNS(DNSCfg cfg)
        {
            SimCamera camera;
            int result = Check(out camera);
            return result != 0 ? result : camera.SetDns(cfg);
        }

        public int SetHostName(string name)
        {
            SimCamera camera;
            int result = Check(out camera);
            return result != 0 ? result : camera.SetHostName(name);
        }

        #endregion

        #region time and general settings

        public SYS_TIME GetSysTime()
        {
            SimCamera camera;
            return Check(out camera) != 0 ? null : camera.GetTime();
        }

        public int SetSysTime(SYS_TIME time, bool manual)
        {
            SimCamera camera;
            int result = Check(out camera);
            return result != 0 ? result : camera.SetTime(time, manual);
        }

        public NTPCfg GetNTP()
        {
            SimCamera camera;
            if (Check(out camera) != 0)
            {
                return null;
            }
            lock (camera)
            {
                return new NTPCfg { _dhcp = camera.Ntp._dhcp, _ntpServer = camera.Ntp._ntpServer };
            }
        }

        public int SetNTP(NTPCfg ntp)
        {
            SimCamera camera;
            int result = Check(out camera);
            return result != 0 ? result : camera.SetNtp(ntp);
        }

        public NetworkFailure GetNetworkFailure()
        {
            SimCamera camera;
            if (Check(out camera) != 0)
            {
                return null;
            }
            lock (camera)
            {
                return new NetworkFailure { bEnable = camera.NetFailure.bEnable, interval = camera.NetFailure.interval, strHostIP = camera.NetFailure.strHostIP };
            }
        }

        public int SetNetworkFailure(NetworkFailure value)
        {
            SimCamera camera;
            int result = Check(out camera);
            return result != 0 ? result : camera.SetNetworkFailure(value);
        }

        /// <summary>
        /// The video standard: pal is true for PAL, false for NTSC.
        /// </summary>
        public int GetVideoFormat(out bool pal)
        {
            SimCamera camera;
            int result = Check(out camera);
            pal = result == 0 && camera.Pal;
            return result;
        }

        public int SetVideoFormat(bool pal)
        {
            SimCamera camera;
            int result = Check(out camera);
            if (result == 0)
            {
                lock (camera)
                {
                    camera.Pal = pal;
                }
                camera.Log("Video format " + (pal ? "PAL" : "NTSC"));
            }
            return result;
        }

        public HttpsMode GetHttpsSettings()
        {
            SimCamera camera;
            if (Check(out camera) != 0)
            {
                return null;
            }
            lock (camera)
            {
                return new HttpsMode { port = camera.Https.port, mode = camera.Https.mode, onvifMode = camera.Https.onvifMode, streamMode = camera.Https.streamMode };
            }
        }

        public int SetHttpsSettings(HttpsMode mode)
        {
            SimCamera camera;
            int result = Check(out camera);
            return result != 0 ? result : camera.SetHttps(mode);
        }

        #endregion

        #region streams

        public VideoProfile[] GetProfiles()
        {
            SimCamera camera;
            if (Check(out camera) != 0)
            {
                return null;
            }
            lock (camera)
            {
                return camera.Profiles.Select(p => new VideoProfile { VideoProfileName = p.Name, VideoProfileToken = p.Token }).ToArray();
            }
        }

        /// <summary>
        /// The encodings the stream can use.
        /// </summary>
        public string[] GetEncodingOptions(string token)
        {
            SimCamera camera;
            return Check(out camera) != 0 || camera.FindProfile(token) == null ? null : camera.GetEncodings();
        }

        public EncodingOptions GetEncodingConfigurationOptions(string token, string encoding)
        {
            SimCamera camera;
            return Check(out camera) != 0 || camera.FindProfile(token) == null ? null : camera.GetOptions(encoding);
        }

        public EncodingConfiguration GetVideoEncodingConfiguration(string token)
        {
            SimCamera camera;
            if (Check(out camera) != 0)
            {
                return null;
            }
            lock (camera)
            {
                SimProfile p = camera.FindProfile(token);
                return p == null ? null : new EncodingConfiguration { EncodingType = p.Encoding, width = p.Width, heigh = p.Height, FrameRate = p.FrameRate, Bitrate = p.Bitrate };
            }
        }

        public int SetVideoEncodingConfiguration(string token, EncodingConfiguration config)
        {
            SimCamera camera;
            int result = Check(out camera);
            return result != 0 ? result : camera.SetEncoding(token, config);
        }

        /// <summary>
        /// 1 when smart codec is on, 0 when off, negative when the stream has none or on error.
        /// </summary>
        public int GetSmartCodecConfig(string token)
        {
            SimCamera camera;
            int result = Check(out camera);
            return result != 0 ? result : camera.GetSmartCodec(token);
        }

        public int SetSmartCodecConfig(string token, bool on)
        {
            SimCamera camera;
            int result = Check(out camera);
            return result != 0 ? result : camera.SetSmartCodec(token, on);
        }

        /// <summary>
        /// Starts the live stream of profile index into a Windows Forms control's window.
        /// </summary>
        public int StartPlayLiveVW(int index, IntPtr window)
        {
            return Start(index, null, window);
        }

        /// <summary>
        /// Starts the live stream of profile index, handing each frame to the callback.
        /// </summary>
        public int StartPlayLiveVW(int index, OnRGBDataReady callback)
        {
            return callback == null ? SimCamera.Fail : Start(index, callback, IntPtr.Zero);
        }

        public int StopPlayLiveVm(int index)
        {
            lock (streams)
            {
                LiveStream stream;
                if (!streams.TryGetValue(index, out stream))
                {
                    return SimCamera.Fail;
                }
                stream.Dispose();
                streams.Remove(index);
                return 0;
            }
        }

        private int Start(int index, OnRGBDataReady callback, IntPtr window)
        {
            SimCamera camera;
            int result = Check(out camera);
            if (result != 0)
            {
                return result;
            }
            SimProfile profile;
            lock (camera)
            {
                profile = index >= 0 && index < camera.Profiles.Count ? camera.Profiles[index] : null;
            }
            if (profile == null)
            {
                return SimCamera.Fail;
            }
            lock (streams)
            {
                StopPlayLiveVm(index);
                streams[index] = new LiveStream(camera, profile, callback, window);
            }
            return 0;
        }

        #endregion

        #region maintenance

        public int UpgradeFirmware(string file)
        {
            SimCamera camera;
            int result = Check(out camera);
            return result != 0 ? result : camera.UpgradeFirmware(file);
        }

        /// <summary>
        /// Saves the camera's log to the file path (a tar archive).
        /// </summary>
        public int DownloadLogs(string path)
        {
            SimCamera camera;
            int result = Check(out camera);
            return result != 0 ? result : camera.WriteLogs(path);
        }

        public int RestoreBackupConfiguration(string file, string password)
        {
            SimCamera camera;
            int result = Check(out camera);
            return result != 0 ? result : camera.RestoreConfiguration(file, password);
        }

        public int Reboot()
        {
            SimCamera camera;
            int result = Check(out camera);
            return result != 0 ? result : camera.Reboot();
        }

        public int Reset()
        {
            SimCamera camera;
            int result = Check(out camera);
            return result != 0 ? result : camera.Reset();
        }

        public int FactoryDefault()
        {
            SimCamera camera;
            int result = Check(out camera);
            return result != 0 ? result : camera.FactoryDefault();
        }

        #endregion

        #region analytics

        public int UploadVAPackage(string file)
        {
            SimCamera camera;
            int result = Check(out camera);
            return result != 0 ? result : camera.UploadPackage(file);
        }

        public int RemoveVAPackage(string guid)
        {
            SimCamera camera;
            int result = Check(out camera);
            return result != 0 ? result : camera.RemovePackage(guid);
        }

        public int ActiveVAPackage(string guid, string license)
        {
            SimCamera camera;
            int result = Check(out camera);
            return result != 0 ? result : camera.ActivateLicense(guid, license);
        }

        /// <summary>
        /// The camera's analytics packages and their licence status; null when it does not
        /// answer. The camera gives these without a login.
        /// </summary>
        public VAPackage[] GetLicenseStatus()
        {
            SimCamera camera = Camera;
            return camera == null ? null : camera.GetPackages();
        }

        public string[] GetMotionToken()
        {
            SimCamera camera;
            return Check(out camera) != 0 ? null : camera.MotionTokens;
        }

        /// <summary>
        /// The rule slots of a video source: six names, null for a free slot.
        /// </summary>
        public string[] GetMotionRuleName(string token)
        {
            SimCamera camera;
            if (Check(out camera) != 0)
            {
                return null;
            }
            lock (camera)
            {
                List<MotionRegion> rules;
                return Slots(camera.MotionRules.TryGetValue(token ?? "", out rules) ? rules.Select(r => r._RuleName) : Enumerable.Empty<string>());
            }
        }

        public string[] GetCellMotionRuleName()
        {
            SimCamera camera;
            if (Check(out camera) != 0)
            {
                return null;
            }
            lock (camera)
            {
                return Slots(camera.CellRules.Select(r => r._RuleName));
            }
        }

        public MotionRegion GetMotionRuleByName(string token, string name)
        {
            SimCamera camera;
            if (Check(out camera) != 0)
            {
                return null;
            }
            lock (camera)
            {
                List<MotionRegion> rules;
                return camera.MotionRules.TryGetValue(token ?? "", out rules) ? Copy(rules.FirstOrDefault(r => r._RuleName == name)) : null;
            }
        }

        public MotionRegion GetCellMotionRuleByName(string name)
        {
            SimCamera camera;
            if (Check(out camera) != 0)
            {
                return null;
            }
            lock (camera)
            {
                return Copy(camera.CellRules.FirstOrDefault(r => r._RuleName == name));
            }
        }

        /// <summary>
        /// Adds a rule to a video source; refused when the name is taken or the six slots are
        /// full.
        /// </summary>
        public int CreateMotionRule(string token, MotionRegion region)
        {
            SimCamera camera;
            int result = Check(out camera);
            if (result != 0)
            {
                return result;
            }
            lock (camera)
            {
                List<MotionRegion> rules;
                if (region == null || !camera.MotionRules.TryGetValue(token ?? "", out rules) || !SimCamera.IsValidRegion(region._RuleName, region._Polygon)
                    || rules.Count >= 6 || rules.Any(r => r._RuleName == region._RuleName))
                {
                    return SimCamera.Fail;
                }
                rules.Add(Copy(region));
            }
            camera.Log("Motion rule " + region._RuleName + " created");
            return 0;
        }

        /// <summary>
        /// Replaces the rule of that name (a slot that holds no rule of that name takes it).
        /// </summary>
        public int ModifyMotionRule(string token, MotionRegion region)
        {
            SimCamera camera;
            int result = Check(out camera);
            if (result != 0)
            {
                return result;
            }
            lock (camera)
            {
                List<MotionRegion> rules;
                if (region == null || !camera.MotionRules.TryGetValue(token ?? "", out rules))
                {
                    return SimCamera.Fail;
                }
                result = Replace(rules, region);
            }
            if (result == 0)
            {
                camera.Log("Motion rule " + region._RuleName + " modified");
            }
            return result;
        }

        public int ModifyCellMotionRule(MotionRegion region)
        {
            SimCamera camera;
            int result = Check(out camera);
            if (result != 0)
            {
                return result;
            }
            lock (camera)
            {
                result = region == null ? SimCamera.Fail : Replace(camera.CellRules, region);
            }
            return result;
        }

        public InhouseSMMotionRegion GetSMMotionRuleByName(string name)
        {
            SimCamera camera;
            if (Check(out camera) != 0)
            {
                return null;
            }
            lock (camera)
            {
                InhouseSMMotionRegion r = camera.SmRules.FirstOrDefault(s => s._RuleName == name);
                return r == null ? null : new InhouseSMMotionRegion { _RuleName = r._RuleName, _Armed = r._Armed, _Polygon = CopyPoints(r._Polygon), _ClassFilter = (string[])r._ClassFilter?.Clone() };
            }
        }

        public InhouseSMCommonSetting GetSMCommonSetting()
        {
            SimCamera camera;
            if (Check(out camera) != 0)
            {
                return null;
            }
            lock (camera)
            {
                InhouseSMCommonSetting s = camera.SmCommon;
                return new InhouseSMCommonSetting { _View = s._View, _Sensitivity = s._Sensitivity, _Min_width = s._Min_width, _Min_height = s._Min_height, _Max_width = s._Max_width, _Max_height = s._Max_height };
            }
        }

        /// <summary>
        /// Adds or replaces a smart motion rule; create refuses a name that exists.
        /// </summary>
        public int SetInhouseSMMotionRule(string token, InhouseSMMotionRegion region, bool create)
        {
            SimCamera camera;
            int result = Check(out camera);
            if (result != 0)
            {
                return result;
            }
            lock (camera)
            {
                if (region == null || !camera.MotionTokens.Contains(token) || !SimCamera.IsValidRegion(region._RuleName, region._Polygon))
                {
                    return SimCamera.Fail;
                }
                int index = camera.SmRules.FindIndex(s => s._RuleName == region._RuleName);
                if (create && (index >= 0 || camera.SmRules.Count >= 6))
                {
                    return SimCamera.Fail;
                }
                var copy = new InhouseSMMotionRegion { _RuleName = region._RuleName, _Armed = region._Armed, _Polygon = CopyPoints(region._Polygon), _ClassFilter = (string[])region._ClassFilter?.Clone() };
                if (index >= 0)
                {
                    camera.SmRules[index] = copy;
                }
                else
                {
                    camera.SmRules.Add(copy);
                }
            }
            return 0;
        }

        public int ModifyInhouseSMCommonSettings(string token, InhouseSMCommonSetting setting)
        {
            SimCamera camera;
            int result = Check(out camera);
            if (result != 0)
            {
                return result;
            }
            lock (camera)
            {
                if (setting == null || !camera.MotionTokens.Contains(token) || setting._Sensitivity < 0 || setting._Sensitivity > 100
                    || setting._Min_width > setting._Max_width || setting._Min_height > setting._Max_height)
                {
                    return SimCamera.Fail;
                }
                camera.SmCommon = new InhouseSMCommonSetting { _View = setting._View, _Sensitivity = setting._Sensitivity, _Min_width = setting._Min_width, _Min_height = setting._Min_height, _Max_width = setting._Max_width, _Max_height = setting._Max_height };
            }
            return 0;
        }

        private static string[] Slots(IEnumerable<string> names)
        {
            string[] slots = new string[6];
            names.Take(6).ToArray().CopyTo(slots, 0);
            return slots;
        }

        private static int Replace(List<MotionRegion> rules, MotionRegion region)
        {
            if (!SimCamera.IsValidRegion(region._RuleName, region._Polygon))
            {
                return SimCamera.Fail;
            }
            int index = rules.FindIndex(r => r._RuleName == region._RuleName);
            if (index >= 0)
            {
                rules[index] = Copy(region);
            }
            else if (rules.Count < 6)
            {
                rules.Add(Copy(region));
            }
            else
            {
                return SimCamera.Fail;
            }
            return 0;
        }

        private static MotionRegion Copy(MotionRegion r)
        {
            return r == null ? null : new MotionRegion { _RuleName = r._RuleName, _Armed = r._Armed, _ItemSize = r._ItemSize, _Sensitivity = r._Sensitivity, _Interval_msec = r._Interval_msec, _Polygon = CopyPoints(r._Polygon) };
        }

        private static Point[] CopyPoints(Point[] points)
        {
            return points == null ? null : points.Select(p => new Point { _x = p._x, _y = p._y }).ToArray();
        }

        #endregion

        #region PTZ

        public int PTZMove(EPTZMoveMode mode, int speed)
        {
            SimCamera camera;
            int result = Check(out camera);
            return result != 0 ? result : camera.Move(mode, speed);
        }

        public int PTZStop()
        {
            SimCamera camera;
            int result = Check(out camera);
            return result != 0 ? result : camera.Stop();
        }

        public int PTZGotoPreset(string name, PtzSpeed speed)
        {
            SimCamera camera;
            int result = Check(out camera);
            return result != 0 ? result : camera.GotoPreset(name);
        }

        public int PTZGotoHome(PtzSpeed speed)
        {
            return PTZGotoPreset("Home", speed);
        }

        public int PTZGotoPatrol(string name)
        {
            SimCamera camera;
            int result = Check(out camera);
            return result != 0 ? result : camera.GotoPatrol(name);
        }

        public string[] PTZGetPresets()
        {
            SimCamera camera;
            return Check(out camera) != 0 || !camera.Ptz ? null : (string[])camera.Presets.Clone();
        }

        public string[] PTZGetPatrols()
        {
            SimCamera camera;
            return Check(out camera) != 0 || !camera.Ptz ? null : (string[])camera.Patrols.Clone();
        }

        /// <summary>
        /// Zoom position 0 to 100, negative on error.
        /// </summary>
        public int PTZGetZoom()
        {
            SimCamera camera;
            int result = Check(out camera);
            if (result != 0 || !camera.Ptz)
            {
                return result != 0 ? result : SimCamera.Fail;
            }
            double pan, tilt, zoom, focus;
            camera.GetPosition(out pan, out tilt, out zoom, out focus);
            return (int)zoom;
        }

        /// <summary>
        /// Focus position 0 (near) to 100 (far), negative on error.
        /// </summary>
        public int PTZGetFocusPosition()
        {
            SimCamera camera;
            int result = Check(out camera);
            if (result != 0 || !camera.Ptz)
            {
                return result != 0 ? result : SimCamera.Fail;
            }
            double pan, tilt, zoom, focus;
            camera.GetPosition(out pan, out tilt, out zoom, out focus);
            return (int)focus;
        }

        public int PTZSetFocus(EFocusMoveMode mode, int speed, int position)
        {
            SimCamera camera;
            int result = Check(out camera);
            return result != 0 ? result : camera.Focus(speed, position);
        }

        public int PTZStopFocus()
        {
            SimCamera camera;
            int result = Check(out camera);
            return result != 0 ? result : camera.StopFocus();
        }

        public int PTZAutoFocus()
        {
            SimCamera camera;
            int result = Check(out camera);
            return result != 0 ? result : camera.AutoFocus();
        }

        public ExposureInfo GetExposureSettings()
        {
            SimCamera camera;
            return Check(out camera) != 0 ? null : camera.GetExposure();
        }

        public int SetExposureSettings(float iris)
        {
            SimCamera camera;
            int result = Check(out camera);
            return result != 0 ? result : camera.SetIris(iris);
        }

        #endregion
    }
}
