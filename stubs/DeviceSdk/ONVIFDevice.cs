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
        private const int NotTrusted = -6;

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
            return Call(camera =>
            {
                int result = camera.IssueCertificate(pkcs, password, days);
                if (result == 0)
                {
                    Trust(Certificates.Open(pkcs, password));
                }
                return result;
            });
        }

        /// <summary>
        /// The camera's HTTPS certificate, or null.
        /// </summary>
        public X509Certificate2 GetCertificate()
        {
            return Read(camera => camera.Certificate);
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
        /// Model, firmware, host name and PTZ; false when the camera does not answer.
        /// </summary>
        public bool GetDeviceInformation(out string model, out string firmware, out string hostName, out bool ptz)
        {
            SimCamera camera = Camera;
            model = firmware = hostName = null;
            ptz = false;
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
            return Call(camera =>
            {
                camera.Log("Login: " + UserName);
                return 0;
            });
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
            return Call(camera =>
            {
                int result = camera.ChangePassword(newPassword);
                if (result == 0)
                {
                    Password = newPassword;
                }
                return result;
            });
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

        /// <summary>
        /// Runs a call on the camera once the check passes; else the check's code.
        /// </summary>
        private int Call(Func<SimCamera, int> call)
        {
            SimCamera camera;
            int result = Check(out camera);
            return result != 0 ? result : call(camera);
        }

        /// <summary>
        /// Reads from the camera, under its lock, once the check passes; else null.
        /// </summary>
        private T Read<T>(Func<SimCamera, T> read) where T : class
        {
            SimCamera camera;
            if (Check(out camera) != 0)
            {
                return null;
            }
            lock (camera)
            {
                return read(camera);
            }
        }

        #endregion

        #region network

        public NetWorkCfg GetNetworkConfig()
        {
            return Read(camera => new NetWorkCfg { _dhcp = camera.Dhcp, _ip = camera.Ip, _subnetMask = camera.Mask, _defaultGateWay = camera.Gateway });
        }

        public int SetNetworkConfig(NetWorkCfg cfg)
        {
            return Call(camera => cfg == null ? SimCamera.Fail : camera.SetNetwork(cfg._dhcp, cfg._ip, cfg._subnetMask, cfg._defaultGateWay));
        }

        /// <summary>
        /// Sets the address of a camera on another subnet: the request goes by multicast to the
        /// camera's MAC, with the camera's password.
        /// </summary>
        public int SetDiffSubnetCfg(bool dhcp, string newIp, string mask, string gateway, string password)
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
            return Read(camera => new DNSCfg { _dhcp = camera.Dns._dhcp, _primaryDNS = camera.Dns._primaryDNS, _secondaryDNS = camera.Dns._secondaryDNS });
        }

        public int SetDNS(DNSCfg cfg)
        {
            return Call(camera => camera.SetDns(cfg));
        }

        public int SetHostName(string name)
        {
            return Call(camera => camera.SetHostName(name));
        }

        #endregion

        #region time and general settings

        public SYS_TIME GetSysTime()
        {
            return Read(camera => camera.GetTime());
        }

        public int SetSysTime(SYS_TIME time, bool manual)
        {
            return Call(camera => camera.SetTime(time, manual));
        }

        public NTPCfg GetNTP()
        {
            return Read(camera => new NTPCfg { _dhcp = camera.Ntp._dhcp, _ntpServer = camera.Ntp._ntpServer });
        }

        public int SetNTP(NTPCfg ntp)
        {
            return Call(camera => camera.SetNtp(ntp));
        }

        public NetworkFailure GetNetworkFailure()
        {
            return Read(camera => new NetworkFailure { bEnable = camera.NetFailure.bEnable, interval = camera.NetFailure.interval, strHostIP = camera.NetFailure.strHostIP });
        }

        public int SetNetworkFailure(NetworkFailure value)
        {
            return Call(camera => camera.SetNetworkFailure(value));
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
            return Call(camera =>
            {
                lock (camera)
                {
                    camera.Pal = pal;
                }
                camera.Log("Video format " + (pal ? "PAL" : "NTSC"));
                return 0;
            });
        }

        public HttpsMode GetHttpsSettings()
        {
            return Read(camera => new HttpsMode { port = camera.Https.port, mode = camera.Https.mode, onvifMode = camera.Https.onvifMode, streamMode = camera.Https.streamMode });
        }

        public int SetHttpsSettings(HttpsMode mode)
        {
            return Call(camera => camera.SetHttps(mode));
        }

        #endregion

        #region streams

        public VideoProfile[] GetProfiles()
        {
            return Read(camera => camera.Profiles.Select(p => new VideoProfile { VideoProfileName = p.Name, VideoProfileToken = p.Token }).ToArray());
        }

        /// <summary>
        /// The encodings the stream can use.
        /// </summary>
        public string[] GetEncodingOptions(string token)
        {
            return Read(camera => camera.FindProfile(token) == null ? null : camera.GetEncodings());
        }

        public EncodingOptions GetEncodingConfigurationOptions(string token, string encoding)
        {
            return Read(camera => camera.FindProfile(token) == null ? null : camera.GetOptions(encoding));
        }

        public EncodingConfiguration GetVideoEncodingConfiguration(string token)
        {
            return Read(camera =>
            {
                SimProfile p = camera.FindProfile(token);
                return p == null ? null : new EncodingConfiguration { EncodingType = p.Encoding, width = p.Width, heigh = p.Height, FrameRate = p.FrameRate, Bitrate = p.Bitrate };
            });
        }

        public int SetVideoEncodingConfiguration(string token, EncodingConfiguration config)
        {
            return Call(camera => camera.SetEncoding(token, config));
        }

        /// <summary>
        /// 1 when smart codec is on, 0 when off, negative when the stream has none or on error.
        /// </summary>
        public int GetSmartCodecConfig(string token)
        {
            return Call(camera => camera.GetSmartCodec(token));
        }

        public int SetSmartCodecConfig(string token, bool on)
        {
            return Call(camera => camera.SetSmartCodec(token, on));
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
            return Call(camera =>
            {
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
            });
        }

        #endregion

        #region maintenance

        public int UpgradeFirmware(string file)
        {
            return Call(camera => camera.UpgradeFirmware(file));
        }

        /// <summary>
        /// Saves the camera's log to the file path (a tar archive).
        /// </summary>
        public int DownloadLogs(string path)
        {
            return Call(camera => camera.WriteLogs(path));
        }

        public int RestoreBackupConfiguration(string file, string password)
        {
            return Call(camera => camera.RestoreConfiguration(file, password));
        }

        public int Reboot()
        {
            return Call(camera => camera.Reboot());
        }

        public int Reset()
        {
            return Call(camera => camera.Reset());
        }

        public int FactoryDefault()
        {
            return Call(camera => camera.FactoryDefault());
        }

        #endregion

        #region analytics

        public int UploadVAPackage(string file)
        {
            return Call(camera => camera.UploadPackage(file));
        }

        public int RemoveVAPackage(string guid)
        {
            return Call(camera => camera.RemovePackage(guid));
        }

        public int ActiveVAPackage(string guid)
        {
            return Call(camera => camera.ActivateLicense(guid));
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
            return Read(camera => camera.MotionTokens);
        }

        /// <summary>
        /// The rule slots of a video source: six names, null for a free slot.
        /// </summary>
        public string[] GetMotionRuleName(string token)
        {
            return Read(camera =>
            {
                List<MotionRegion> rules;
                return Slots(camera.MotionRules.TryGetValue(token ?? "", out rules) ? rules.Select(r => r._RuleName) : Enumerable.Empty<string>());
            });
        }

        public string[] GetCellMotionRuleName()
        {
            return Read(camera => Slots(camera.CellRules.Select(r => r._RuleName)));
        }

        public MotionRegion GetMotionRuleByName(string token, string name)
        {
            return Read(camera =>
            {
                List<MotionRegion> rules;
                return camera.MotionRules.TryGetValue(token ?? "", out rules) ? Copy(rules.FirstOrDefault(r => r._RuleName == name)) : null;
            });
        }

        public MotionRegion GetCellMotionRuleByName(string name)
        {
            return Read(camera => Copy(camera.CellRules.FirstOrDefault(r => r._RuleName == name)));
        }

        /// <summary>
        /// Adds a rule to a video source; refused when the name is taken or the six slots are
        /// full.
        /// </summary>
        public int CreateMotionRule(string token, MotionRegion region)
        {
            return Call(camera =>
            {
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
            });
        }

        /// <summary>
        /// Replaces the rule of that name (a slot that holds no rule of that name takes it).
        /// </summary>
        public int ModifyMotionRule(string token, MotionRegion region)
        {
            return Call(camera =>
            {
                int result;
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
            });
        }

        public int ModifyCellMotionRule(MotionRegion region)
        {
            return Call(camera =>
            {
                lock (camera)
                {
                    return region == null ? SimCamera.Fail : Replace(camera.CellRules, region);
                }
            });
        }

        public InhouseSMMotionRegion GetSMMotionRuleByName(string name)
        {
            return Read(camera =>
            {
                InhouseSMMotionRegion r = camera.SmRules.FirstOrDefault(s => s._RuleName == name);
                return r == null ? null : new InhouseSMMotionRegion { _RuleName = r._RuleName, _Armed = r._Armed, _Polygon = CopyPoints(r._Polygon), _ClassFilter = (string[])r._ClassFilter?.Clone() };
            });
        }

        public InhouseSMCommonSetting GetSMCommonSetting()
        {
            return Read(camera =>
            {
                InhouseSMCommonSetting s = camera.SmCommon;
                return new InhouseSMCommonSetting { _View = s._View, _Sensitivity = s._Sensitivity, _Min_width = s._Min_width, _Min_height = s._Min_height, _Max_width = s._Max_width, _Max_height = s._Max_height };
            });
        }

        /// <summary>
        /// Adds or replaces a smart motion rule; create refuses a name that exists.
        /// </summary>
        public int SetInhouseSMMotionRule(string token, InhouseSMMotionRegion region, bool create)
        {
            return Call(camera =>
            {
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
            });
        }

        public int ModifyInhouseSMCommonSettings(string token, InhouseSMCommonSetting setting)
        {
            return Call(camera =>
            {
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
            });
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
            return Call(camera => camera.Move(mode, speed));
        }

        public int PTZStop()
        {
            return Call(camera => camera.Stop());
        }

        public int PTZGotoPreset(string name)
        {
            return Call(camera => camera.GotoPreset(name));
        }

        public int PTZGotoHome()
        {
            return PTZGotoPreset("Home");
        }

        public int PTZGotoPatrol(string name)
        {
            return Call(camera => camera.GotoPatrol(name));
        }

        public string[] PTZGetPresets()
        {
            return Read(camera => camera.Ptz ? (string[])camera.Presets.Clone() : null);
        }

        public string[] PTZGetPatrols()
        {
            return Read(camera => camera.Ptz ? (string[])camera.Patrols.Clone() : null);
        }

        /// <summary>
        /// Zoom position 0 to 100, negative on error.
        /// </summary>
        public int PTZGetZoom()
        {
            return Call(camera => Position(camera, false));
        }

        /// <summary>
        /// Focus position 0 (near) to 100 (far), negative on error.
        /// </summary>
        public int PTZGetFocusPosition()
        {
            return Call(camera => Position(camera, true));
        }

        /// <summary>
        /// The zoom, or with focus set the focus position, of a PTZ camera; -1 for a fixed one.
        /// </summary>
        private static int Position(SimCamera camera, bool focus)
        {
            if (!camera.Ptz)
            {
                return SimCamera.Fail;
            }
            double pan, tilt, zoom, focusNow;
            camera.GetPosition(out pan, out tilt, out zoom, out focusNow);
            return (int)(focus ? focusNow : zoom);
        }

        public int PTZSetFocus(int speed, int position)
        {
            return Call(camera => camera.Focus(speed, position));
        }

        public int PTZStopFocus()
        {
            return Call(camera => camera.StopFocus());
        }

        public int PTZAutoFocus()
        {
            return Call(camera => camera.AutoFocus());
        }

        public ExposureInfo GetExposureSettings()
        {
            return Read(camera => camera.GetExposure());
        }

        public int SetExposureSettings(float iris)
        {
            return Call(camera => camera.SetIris(iris));
        }

        #endregion
    }
}
