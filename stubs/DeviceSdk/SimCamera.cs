// Stands in for the camera SDK and the cameras: one simulated camera, in memory. It keeps the
// state a camera keeps and checks what it is sent as a camera would. Files it is handed:
//   firmware:        first line "<model>,<version>"; a file for another model is refused
//   analytics (VA):  first line "<package name>,<version>[,free]"; without "free" the package
//                    needs a licence, and a licence activation is always refused
//   configuration:   first line "UNIFYTOOL-CONFIG,<SHA-256 of the password, hex>", then
//                    key=value lines (hostname, videoformat PAL/NTSC, ntpserver, timezone); the
//                    import fails unless the password given matches
// Return codes: 0 success, -1 refused or failed, -2 wrong user or password, -3 not initialized
// (factory default), -4 address already in use.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;

namespace DeviceCLR
{
    /// <summary>
    /// A media stream of the simulated camera.
    /// </summary>
    internal class SimProfile
    {
        public string Name;
        public string Token;
        public string Encoding;
        public int Width;
        public int Height;
        public int FrameRate;
        public int Bitrate;
        public bool SmartCodec;
    }

    /// <summary>
    /// One simulated camera and its state.
    /// </summary>
    internal class SimCamera
    {
        public const int OK = 0;
        public const int Fail = -1;
        public const int Unauthorized = -2;
        public const int NotInitialized = -3;
        public const int Conflict = -4;

        private static readonly string[] Encodings = { "H.264", "H.265", "MJPEG" };
        private static readonly string[] Resolutions = { "1920*1080", "1280*720", "704*576", "640*360" };

        // identity
        public readonly string Mac;
        public readonly string Model;
        public readonly bool Ptz;
        public readonly int Channels;
        public readonly string Brand;
        public string Firmware;
        public string HostName;

        // credentials; a null password means factory default (not initialized)
        public string User;
        public string Password;

        // network
        public string Ip;
        public string Mask = "255.255.255.0";
        public string Gateway;
        public bool Dhcp;
        public DNSCfg Dns = new DNSCfg { _dhcp = false, _primaryDNS = "", _secondaryDNS = "" };

        // time
        private TimeSpan clockOffset = TimeSpan.Zero;
        public string TimeZone = "";
        public bool DaylightSaving;
        public bool FromNtp;
        public NTPCfg Ntp = new NTPCfg { _dhcp = false, _ntpServer = "" };
        public NetworkFailure NetFailure = new NetworkFailure { bEnable = false, interval = 10, strHostIP = "" };
        public bool Pal;

        // streams, HTTPS, certificate
        public List<SimProfile> Profiles = new List<SimProfile>();
        public HttpsMode Https = new HttpsMode { port = 443, mode = 0, onvifMode = 0, streamMode = 0 };
        public X509Certificate2 Certificate;

        // analytics
        public List<VAPackage> Packages = new List<VAPackage>();
        public Dictionary<string, List<MotionRegion>> MotionRules = new Dictionary<string, List<MotionRegion>>();
        public List<MotionRegion> CellRules = new List<MotionRegion>();
        public List<InhouseSMMotionRegion> SmRules = new List<InhouseSMMotionRegion>();
        public InhouseSMCommonSetting SmCommon = new InhouseSMCommonSetting { _View = 0, _Sensitivity = 50, _Min_width = 5, _Min_height = 5, _Max_width = 80, _Max_height = 80 };

        // PTZ: positions in percent, zoom 0 to 100, focus 0 (near) to 100 (far)
        private double pan = 50, tilt = 50, zoom = 0, focus = 50;
        private double panSpeed, tiltSpeed, zoomSpeed, focusSpeed, focusTarget;
        private DateTime moveStart = DateTime.Now;
        public string[] Presets = { "Home", "Preset1", "Preset2", "Preset3" };
        public string[] Patrols = { "Patrol1" };
        public float Iris = 5;

        private readonly List<string> log = new List<string>();

        public SimCamera(string ip, string mac, string model, string firmware, string hostName, string user, string password, bool ptz, int channels, string brand)
        {
            Ip = ip;
            Gateway = ip.Substring(0, ip.LastIndexOf('.') + 1) + "1";
            Mac = NormalizeMac(mac);
            Model = model;
            Firmware = firmware;
            HostName = hostName;
            User = user;
            Password = password.Length == 0 ? null : password;
            Ptz = ptz;
            Channels = channels;
            Brand = brand;
            SetDefaults();
            Log("Power on");
        }

        /// <summary>
        /// MAC as 12 lower-case hex digits without separators.
        /// </summary>
        public static string NormalizeMac(string mac)
        {
            return (mac ?? "").Replace(":", "").Replace("-", "").Trim().ToLowerInvariant();
        }

        public bool IsHoneywell
        {
            get { return Brand.Equals("Honeywell", StringComparison.OrdinalIgnoreCase); }
        }

        public bool IsFactoryDefault
        {
            get { return Password == null; }
        }

        /// <summary>
        /// The motion tokens: one video source per channel.
        /// </summary>
        public string[] MotionTokens
        {
            get { return Enumerable.Range(1, Channels).Select(c => "VideoSource_" + c).ToArray(); }
        }

        private void SetDefaults()
        {
            Profiles.Clear();
            if (Channels == 1)
            {
                Profiles.Add(new SimProfile { Name = "Stream1", Token = "Profile_1", Encoding = "H.264", Width = 1920, Height = 1080, FrameRate = 25, Bitrate = 4096, SmartCodec = true });
                Profiles.Add(new SimProfile { Name = "Stream2", Token = "Profile_2", Encoding = "H.264", Width = 1280, Height = 720, FrameRate = 25, Bitrate = 2048 });
                Profiles.Add(new SimProfile { Name = "Stream3", Token = "Profile_3", Encoding = "MJPEG", Width = 640, Height = 360, FrameRate = 15, Bitrate = 1024 });
            }
            else
            {
                for (int c = 1; c <= Channels; c++)
                {
                    Profiles.Add(new SimProfile { Name = "Channel" + c + "Stream1", Token = "Profile_" + c + "_1", Encoding = "H.264", Width = 1920, Height = 1080, FrameRate = 25, Bitrate = 4096, SmartCodec = true });
                    Profiles.Add(new SimProfile { Name = "Channel" + c + "Stream2", Token = "Profile_" + c + "_2", Encoding = "H.264", Width = 640, Height = 360, FrameRate = 15, Bitrate = 1024 });
                }
            }
            Pal = false;
            TimeZone = "";
            DaylightSaving = false;
            FromNtp = false;
            clockOffset = TimeSpan.Zero;
            Ntp = new NTPCfg { _dhcp = false, _ntpServer = "" };
            NetFailure = new NetworkFailure { bEnable = false, interval = 10, strHostIP = "" };
            Https = new HttpsMode { port = 443, mode = 0, onvifMode = 0, streamMode = 0 };
            // Each video source holds its fixed five motion windows, and the camera five cell
            // windows: the motion editor shows five zones and, on firmware not starting with "HW",
            // modifies these and creates none.
            MotionRules.Clear();
            foreach (string token in MotionTokens)
            {
                MotionRules[token] = Enumerable.Range(1, 5).Select(n => FullFrameRule("MotionRule" + n)).ToList();
            }
            CellRules.Clear();
            CellRules.AddRange(Enumerable.Range(1, 5).Select(n => FullFrameRule("CellMotion" + n)));
            SmRules.Clear();
        }

        private static MotionRegion FullFrameRule(string name)
        {
            return new MotionRegion
            {
                _RuleName = name,
                _Armed = true,
                _ItemSize = 10,
                _Sensitivity = 50,
                _Interval_msec = 1000,
                _Polygon = new[] { new Point { _x = 0, _y = 0 }, new Point { _x = 100, _y = 0 }, new Point { _x = 0, _y = 100 }, new Point { _x = 100, _y = 100 } }
            };
        }

        public void Log(string text)
        {
            lock (log)
            {
                log.Add(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " " + text);
            }
        }

        /// <summary>
        /// Checks a user and password as every protected call does.
        /// </summary>
        public int Authenticate(string user, string password)
        {
            lock (this)
            {
                if (Password == null)
                {
                    return NotInitialized;
                }
                if (user != User || password != Password)
                {
                    Log("Login failed: " + user);
                    return Unauthorized;
                }
                return OK;
            }
        }

        #region accounts

        public int Initialize(string user, string password)
        {
            lock (this)
            {
                if (Password != null || string.IsNullOrEmpty(user) || string.IsNullOrEmpty(password))
                {
                    return Fail;
                }
                User = user;
                Password = password;
                Log("Initialized, user " + user);
                return OK;
            }
        }

        public int ChangePassword(string newPassword)
        {
            lock (this)
            {
                if (string.IsNullOrEmpty(newPassword))
                {
                    return Fail;
                }
                Password = newPassword;
                Log("Password changed");
                return OK;
            }
        }

        #endregion

        #region network

        /// <summary>
        /// True for a dotted IPv4 address of four numbers 0 to 255.
        /// </summary>
        public static bool IsIPv4(string text)
        {
            IPAddress address;
            return text != null && text.Split('.').Length == 4 && IPAddress.TryParse(text, out address)
                && address.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork;
        }

        public int SetNetwork(bool dhcp, string ip, string mask, string gateway)
        {
            lock (this)
            {
                // With DHCP only the flag changes: Ip, Mask and Gateway keep their old values and
                // no lease is requested, whereas a real camera on DHCP takes its address from a
                // DHCP server, and that address may differ from the old one.
                if (dhcp)
                {
                    Dhcp = true;
                    Log("Network: DHCP");
                    return OK;
                }
                if (!IsIPv4(ip) || !IsIPv4(mask) || (!string.IsNullOrEmpty(gateway) && !IsIPv4(gateway)))
                {
                    return Fail;
                }
                if (CamerasFile.Cameras.Any(c => c != this && c.Ip == ip))
                {
                    return Conflict;
                }
                Dhcp = false;
                Ip = ip;
                Mask = mask;
                Gateway = gateway ?? "";
                Log("Network: " + ip + "/" + mask + " gateway " + gateway);
                return OK;
            }
        }

        public int SetDns(DNSCfg dns)
        {
            lock (this)
            {
                if (dns == null || (!dns._dhcp && ((!string.IsNullOrEmpty(dns._primaryDNS) && !IsIPv4(dns._primaryDNS))
                    || (!string.IsNullOrEmpty(dns._secondaryDNS) && !IsIPv4(dns._secondaryDNS)))))
                {
                    return Fail;
                }
                Dns = new DNSCfg { _dhcp = dns._dhcp, _primaryDNS = dns._primaryDNS ?? "", _secondaryDNS = dns._secondaryDNS ?? "" };
                Log("DNS set");
                return OK;
            }
        }

        public int SetHostName(string name)
        {
            lock (this)
            {
                if (string.IsNullOrEmpty(name) || name.Length > 63 || !name.All(ch => char.IsLetterOrDigit(ch) || ch == '-'))
                {
                    return Fail;
                }
                HostName = name;
                Log("Host name: " + name);
                return OK;
            }
        }

        #endregion

        #region time

        public SYS_TIME GetTime()
        {
            lock (this)
            {
                DateTime now = DateTime.Now + clockOffset;
                return new SYS_TIME
                {
                    _year = now.Year, _month = now.Month, _day = now.Day,
                    _hour = now.Hour, _minute = now.Minute, _second = now.Second,
                    _timeZone = TimeZone, _daylightSaving = DaylightSaving, _fromNTP = FromNtp
                };
            }
        }

        /// <summary>
        /// Sets the zone and daylight saving; with manual set the clock is set to the given time,
        /// otherwise the camera takes its time from the time server.
        /// </summary>
        public int SetTime(SYS_TIME time, bool manual)
        {
            lock (this)
            {
                if (time == null)
                {
                    return Fail;
                }
                if (manual)
                {
                    DateTime value;
                    try
                    {
                        value = new DateTime(time._year, time._month, time._day, time._hour, time._minute, time._second);
                    }
                    catch (ArgumentOutOfRangeException)
                    {
                        return Fail;
                    }
                    clockOffset = value - DateTime.Now;
                }
                else
                {
                    // In time-server mode the clock simply follows the host's clock with no
                    // offset, and the server stored in Ntp is never contacted, whereas a real
                    // camera would take its time from that server.
                    clockOffset = TimeSpan.Zero;
                }
                FromNtp = !manual;
                TimeZone = time._timeZone ?? "";
                DaylightSaving = time._daylightSaving;
                Log("Time set");
                return OK;
            }
        }

        public int SetNtp(NTPCfg ntp)
        {
            lock (this)
            {
                if (ntp == null || (!ntp._dhcp && string.IsNullOrWhiteSpace(ntp._ntpServer)))
                {
                    return Fail;
                }
                Ntp = new NTPCfg { _dhcp = ntp._dhcp, _ntpServer = ntp._ntpServer ?? "" };
                Log("NTP server: " + ntp._ntpServer);
                return OK;
            }
        }

        public int SetNetworkFailure(NetworkFailure value)
        {
            lock (this)
            {
                if (value == null || (value.bEnable && (value.interval <= 0 || !IsIPv4(value.strHostIP))))
                {
                    return Fail;
                }
                NetFailure = new NetworkFailure { bEnable = value.bEnable, interval = value.interval, strHostIP = value.strHostIP ?? "" };
                Log("Network failure detection " + (value.bEnable ? "on" : "off"));
                return OK;
            }
        }

        #endregion

        #region streams

        public SimProfile FindProfile(string token)
        {
            return Profiles.FirstOrDefault(p => p.Token == token);
        }

        public EncodingOptions GetOptions(string encoding)
        {
            if (!Encodings.Contains(encoding))
            {
                return null;
            }
            bool jpeg = encoding == "MJPEG";
            return new EncodingOptions
            {
                Resolutions = (string[])Resolutions.Clone(),
                FrameRates = Enumerable.Range(1, jpeg ? 15 : 30).ToArray(),
                BitrateMin = 64,
                BitrateMax = jpeg ? 8192 : 16384
            };
        }

        public string[] GetEncodings()
        {
            return (string[])Encodings.Clone();
        }

        public int SetEncoding(string token, EncodingConfiguration config)
        {
            lock (this)
            {
                SimProfile profile = FindProfile(token);
                EncodingOptions options = config == null ? null : GetOptions(config.EncodingType);
                if (profile == null || options == null || !options.Resolutions.Contains(config.width + "*" + config.heigh)
                    || !options.FrameRates.Contains(config.FrameRate) || config.Bitrate < options.BitrateMin || config.Bitrate > options.BitrateMax)
                {
                    return Fail;
                }
                profile.Encoding = config.EncodingType;
                profile.Width = config.width;
                profile.Height = config.heigh;
                profile.FrameRate = config.FrameRate;
                profile.Bitrate = config.Bitrate;
                if (profile.Encoding == "MJPEG")
                {
                    profile.SmartCodec = false;
                }
                Log("Encoding of " + profile.Name + ": " + config.EncodingType + " " + config.width + "x" + config.heigh);
                return OK;
            }
        }

        /// <summary>
        /// 1 on, 0 off, -1 for a stream that has no smart codec (MJPEG) or does not exist.
        /// </summary>
        public int GetSmartCodec(string token)
        {
            SimProfile profile = FindProfile(token);
            if (profile == null || profile.Encoding == "MJPEG")
            {
                return -1;
            }
            return profile.SmartCodec ? 1 : 0;
        }

        public int SetSmartCodec(string token, bool on)
        {
            lock (this)
            {
                SimProfile profile = FindProfile(token);
                if (profile == null || (on && profile.Encoding == "MJPEG"))
                {
                    return Fail;
                }
                profile.SmartCodec = on;
                return OK;
            }
        }

        #endregion

        #region HTTPS and certificate

        public int SetHttps(HttpsMode mode)
        {
            lock (this)
            {
                if (mode == null || mode.port < 1 || mode.port > 65535 || mode.port == 80)
                {
                    return Fail;
                }
                Https = new HttpsMode { port = mode.port, mode = mode.mode, onvifMode = mode.onvifMode, streamMode = mode.streamMode };
                Log("HTTPS " + (mode.mode == 1 ? "on, port " + mode.port : "off"));
                return OK;
            }
        }

        /// <summary>
        /// Has the CA in the PKCS#12 bytes issue the camera a certificate valid for days.
        /// </summary>
        public int IssueCertificate(byte[] pkcs, string password, int days)
        {
            if (days <= 0)
            {
                return Fail;
            }
            X509Certificate2 cert = Certificates.Issue(pkcs, password, string.IsNullOrEmpty(HostName) ? Ip : HostName, days);
            if (cert == null)
            {
                return Fail;
            }
            lock (this)
            {
                Certificate = cert;
                Log("Certificate issued by " + cert.Issuer + ", valid until " + cert.NotAfter.ToString("yyyy-MM-dd"));
            }
            return OK;
        }

        #endregion

        #region maintenance

        public int UpgradeFirmware(string file)
        {
            string[] head = FirstLine(file);
            lock (this)
            {
                if (head == null || head.Length < 2 || !head[0].Equals(Model, StringComparison.OrdinalIgnoreCase) || head[1].Length == 0)
                {
                    return Fail;
                }
                Firmware = head[1];
                Log("Firmware upgraded to " + head[1]);
                return OK;
            }
        }

        /// <summary>
        /// Writes the camera's log as a tar archive holding one file, system.log.
        /// </summary>
        public int WriteLogs(string path)
        {
            byte[] content;
            lock (log)
            {
                content = Encoding.UTF8.GetBytes(string.Join("\n", log) + "\n");
            }
            try
            {
                using (var stream = File.Create(path))
                {
                    byte[] header = new byte[512];
                    Action<int, string> put = (offset, text) => Encoding.ASCII.GetBytes(text).CopyTo(header, offset);
                    put(0, "system.log");
                    put(100, "0000644");
                    put(108, "0000000");
                    put(116, "0000000");
                    put(124, Convert.ToString(content.Length, 8).PadLeft(11, '0'));
                    put(136, Convert.ToString((long)(DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalSeconds, 8).PadLeft(11, '0'));
                    put(148, "        ");
                    header[156] = (byte)'0';
                    put(257, "ustar");
                    put(263, "00");
                    put(148, Convert.ToString(header.Sum(b => b), 8).PadLeft(6, '0') + "\0 ");
                    stream.Write(header, 0, 512);
                    stream.Write(content, 0, content.Length);
                    stream.Write(new byte[(512 - content.Length % 512) % 512 + 1024], 0, (512 - content.Length % 512) % 512 + 1024);
                }
            }
            catch (IOException)
            {
                return Fail;
            }
            catch (UnauthorizedAccessException)
            {
                return Fail;
            }
            return OK;
        }

        public int RestoreConfiguration(string file, string password)
        {
            string[] lines;
            try
            {
                lines = File.ReadAllLines(file);
            }
            catch (Exception)
            {
                return Fail;
            }
            string hash;
            using (var sha = SHA256.Create())
            {
                hash = string.Concat(sha.ComputeHash(Encoding.UTF8.GetBytes(password ?? "")).Select(b => b.ToString("x2")));
            }
            if (lines.Length == 0 || !lines[0].Trim().Equals("UNIFYTOOL-CONFIG," + hash, StringComparison.OrdinalIgnoreCase))
            {
                return Fail;
            }
            lock (this)
            {
                foreach (string line in lines.Skip(1))
                {
                    int eq = line.IndexOf('=');
                    if (eq < 0)
                    {
                        continue;
                    }
                    string value = line.Substring(eq + 1).Trim();
                    switch (line.Substring(0, eq).Trim().ToLowerInvariant())
                    {
                        case "hostname":
                            HostName = value;
                            break;
                        case "videoformat":
                            Pal = value.Equals("PAL", StringComparison.OrdinalIgnoreCase);
                            break;
                        case "ntpserver":
                            Ntp._ntpServer = value;
                            break;
                        case "timezone":
                            TimeZone = value;
                            break;
                    }
                }
                Log("Configuration restored from backup");
            }
            return OK;
        }

        public int Reboot()
        {
            // Only a log line is written, so every setting, the address and any PTZ move under way
            // carry on unchanged, whereas a real camera restarts and cannot be reached until it is
            // back up.
            Log("Reboot");
            return OK;
        }

        /// <summary>
        /// Restores the settings; network and user stay, the password goes back to 1234.
        /// </summary>
        public int Reset()
        {
            lock (this)
            {
                SetDefaults();
                Password = "1234";
                Log("Settings restored");
                return OK;
            }
        }

        /// <summary>
        /// Restores everything but the address; the camera must then be initialized again.
        /// </summary>
        public int FactoryDefault()
        {
            lock (this)
            {
                SetDefaults();
                Password = null;
                Certificate = null;
                Packages.Clear();
                Log("Factory default");
                return OK;
            }
        }

        #endregion

        #region analytics

        public int UploadPackage(string file)
        {
            string[] head = FirstLine(file);
            if (head == null || head.Length < 2 || head[0].Length == 0)
            {
                return Fail;
            }
            lock (this)
            {
                Packages.RemoveAll(p => p.Name == head[0]);
                Packages.Add(new VAPackage
                {
                    Name = head[0],
                    Version = head[1],
                    GUID = PackageGuid(head[0]),
                    Status = head.Length > 2 && head[2].Equals("free", StringComparison.OrdinalIgnoreCase) ? "Free" : "Eval"
                });
                Log("Analytics package " + head[0] + " " + head[1] + " installed");
                return OK;
            }
        }

        public int RemovePackage(string guid)
        {
            lock (this)
            {
                if (Packages.RemoveAll(p => p.GUID == guid) == 0)
                {
                    return Fail;
                }
                Log("Analytics package " + guid + " removed");
                return OK;
            }
        }

        /// <summary>
        /// Licences are checked by the maker's licence server, which a simulated camera cannot
        /// reach: every activation is refused.
        /// </summary>
        public int ActivateLicense(string guid)
        {
            Log("Licence activation for " + guid + " refused");
            return Fail;
        }

        public VAPackage[] GetPackages()
        {
            lock (this)
            {
                return Packages.Select(p => new VAPackage { Name = p.Name, GUID = p.GUID, Status = p.Status, Version = p.Version }).ToArray();
            }
        }

        private static string PackageGuid(string name)
        {
            using (var md5 = MD5.Create())
            {
                return new Guid(md5.ComputeHash(Encoding.UTF8.GetBytes(name))).ToString();
            }
        }

        /// <summary>
        /// Checks a region: a name and four points inside the picture.
        /// </summary>
        public static bool IsValidRegion(string name, Point[] polygon)
        {
            return !string.IsNullOrEmpty(name) && polygon != null && polygon.Length == 4
                && polygon.All(p => p != null && p._x >= 0 && p._x <= 100 && p._y >= 0 && p._y <= 100);
        }

        #endregion

        #region PTZ

        /// <summary>
        /// Brings the positions up to now from the moves under way.
        /// </summary>
        private void Advance()
        {
            double seconds = (DateTime.Now - moveStart).TotalSeconds;
            moveStart = DateTime.Now;
            pan = (pan + panSpeed * seconds + 100) % 100;
            tilt = Math.Max(0, Math.Min(100, tilt + tiltSpeed * seconds));
            zoom = Math.Max(0, Math.Min(100, zoom + zoomSpeed * seconds));
            if (focusSpeed != 0)
            {
                double step = focusSpeed * seconds;
                focus = Math.Abs(focusTarget - focus) <= step ? focusTarget : focus + Math.Sign(focusTarget - focus) * step;
            }
        }

        public void GetPosition(out double panNow, out double tiltNow, out double zoomNow, out double focusNow)
        {
            lock (this)
            {
                Advance();
                panNow = pan;
                tiltNow = tilt;
                zoomNow = zoom;
                focusNow = focus;
            }
        }

        public int Move(EPTZMoveMode mode, int speed)
        {
            return PtzChange(speed >= 1 && speed <= 8, () =>
            {
                panSpeed = (mode & (EPTZMoveMode.Right | EPTZMoveMode.AutoPan)) != 0 ? speed * 2 : (mode & EPTZMoveMode.Left) != 0 ? -speed * 2 : 0;
                tiltSpeed = (mode & EPTZMoveMode.Down) != 0 ? speed * 2 : (mode & EPTZMoveMode.Up) != 0 ? -speed * 2 : 0;
                zoomSpeed = (mode & EPTZMoveMode.OpticalZoomIncrease) != 0 ? speed * 2 : (mode & EPTZMoveMode.OpticalZoomDecrease) != 0 ? -speed * 2 : 0;
            });
        }

        public int Stop()
        {
            return PtzChange(true, () => panSpeed = tiltSpeed = zoomSpeed = 0);
        }

        /// <summary>
        /// Goes to a preset: Home is the centre, PresetN looks N quarters round.
        /// </summary>
        public int GotoPreset(string name)
        {
            int index = Array.IndexOf(Presets, name);
            return PtzChange(index >= 0, () =>
            {
                panSpeed = tiltSpeed = zoomSpeed = 0;
                pan = (50 + index * 25) % 100;
                tilt = 50;
                zoom = 0;
                Log("Preset " + name);
            });
        }

        /// <summary>
        /// A patrol tours the presets; the simulated camera pans slowly through them.
        /// </summary>
        public int GotoPatrol(string name)
        {
            return PtzChange(Array.IndexOf(Patrols, name) >= 0, () =>
            {
                panSpeed = 5;
                tiltSpeed = zoomSpeed = 0;
                Log("Patrol " + name);
            });
        }

        public int Focus(int speed, int target)
        {
            return PtzChange(target >= 0 && target <= 100, () =>
            {
                focusSpeed = Math.Max(1, speed) * 5;
                focusTarget = target;
            });
        }

        public int StopFocus()
        {
            return PtzChange(true, () => focusSpeed = 0);
        }

        public int AutoFocus()
        {
            return PtzChange(true, () =>
            {
                focusSpeed = 0;
                focus = 50;
            });
        }

        /// <summary>
        /// Changes the PTZ state once the moves under way are brought up to now; refused on a
        /// fixed camera or when valid is false.
        /// </summary>
        private int PtzChange(bool valid, Action change)
        {
            lock (this)
            {
                if (!Ptz || !valid)
                {
                    return Fail;
                }
                Advance();
                change();
                return OK;
            }
        }

        public ExposureInfo GetExposure()
        {
            return Ptz ? new ExposureInfo { mode = ExposureMode.IRIS, iris = Iris, minIris = 1, maxIris = 16 } : new ExposureInfo { mode = ExposureMode.AUTO };
        }

        public int SetIris(float iris)
        {
            lock (this)
            {
                if (!Ptz || iris < 1 || iris > 16)
                {
                    return Fail;
                }
                Iris = iris;
                return OK;
            }
        }

        #endregion

        /// <summary>
        /// The comma-separated fields of a file's first line, or null when it can't be read.
        /// </summary>
        private static string[] FirstLine(string file)
        {
            try
            {
                using (var reader = new StreamReader(file))
                {
                    string line = reader.ReadLine();
                    return line == null ? null : line.Split(',').Select(s => s.Trim()).ToArray();
                }
            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}
