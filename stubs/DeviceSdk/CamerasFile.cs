// Stands in for the camera SDK and the cameras: the cameras "on the network" are read from a
// plain text file. Nothing here touches a network.
//
// The file's path comes from the environment variable UNIFYTOOL_CAMERAS, else from the
// appSettings key CamerasFile; a relative path is taken from the program's folder. The file is
// read again whenever that path changes; while it stays the same, the cameras keep in memory the
// state that calls gave them.
//
// One camera a line; blank lines and lines starting with # are skipped. Fields are separated by
// commas:
//
//   IP, MAC, model, firmware, host name, user, password[, ptz[, channels[, brand]]]
//
//   IP        IPv4 address of the camera (subnet mask 255.255.255.0, gateway x.x.x.1)
//   MAC       6 bytes in hex, with or without ':' or '-' separators
//   password  blank = factory default: the camera must be initialized before any login
//   ptz       "ptz" (or yes/true/1) for a PTZ camera; blank or anything else = fixed camera
//   channels  number of sensors, default 1; more than 1 is a multisensor camera
//   brand     default Honeywell; another brand is a third-party ONVIF camera
//
// Example:
//   192.0.2.20, 02:00:00:00:00:20, CAM-100, 1.2.3, lobby, admin, Secret12
//   192.0.2.21, 02-00-00-00-00-21, PTZ-200, 2.0.1, gate, admin, , ptz
//   192.0.2.22, 020000000022, MULTI-400, 1.0.7, yard, admin, 1234, , 4
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;

namespace DeviceCLR
{
    /// <summary>
    /// The simulated cameras of the current cameras file.
    /// </summary>
    internal static class CamerasFile
    {
        private static readonly object lockObj = new object();
        private static string currentPath;
        private static List<SimCamera> cameras = new List<SimCamera>();

        /// <summary>
        /// The cameras of the file the setting names now (empty when there is none).
        /// </summary>
        public static List<SimCamera> Cameras
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("UNIFYTOOL_CAMERAS");
                if (string.IsNullOrEmpty(path))
                {
                    path = ConfigurationManager.AppSettings["CamerasFile"];
                }
                if (!string.IsNullOrEmpty(path) && !Path.IsPathRooted(path))
                {
                    path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, path);
                }
                lock (lockObj)
                {
                    if (path != currentPath)
                    {
                        currentPath = path;
                        cameras = Read(path);
                    }
                    return cameras;
                }
            }
        }

        public static SimCamera FindByMac(string mac)
        {
            string key = SimCamera.NormalizeMac(mac);
            return Cameras.FirstOrDefault(c => c.Mac == key);
        }

        public static SimCamera FindByIp(string ip)
        {
            return Cameras.FirstOrDefault(c => c.Ip == ip);
        }

        private static List<SimCamera> Read(string path)
        {
            var list = new List<SimCamera>();
            if (string.IsNullOrEmpty(path) || !File.Exists(path))
            {
                return list;
            }
            foreach (string raw in File.ReadAllLines(path))
            {
                string line = raw.Trim();
                if (line.Length == 0 || line.StartsWith("#"))
                {
                    continue;
                }
                string[] f = line.Split(',').Select(s => s.Trim()).ToArray();
                if (f.Length < 7)
                {
                    continue;
                }
                string ptz = f.Length > 7 ? f[7].ToLowerInvariant() : "";
                int channels;
                if (f.Length <= 8 || !int.TryParse(f[8], out channels) || channels < 1)
                {
                    channels = 1;
                }
                string brand = f.Length > 9 && f[9].Length > 0 ? f[9] : "Honeywell";
                list.Add(new SimCamera(f[0], f[1], f[2], f[3], f[4], f[5], f[6],
                    ptz == "ptz" || ptz == "yes" || ptz == "true" || ptz == "1", channels, brand));
            }
            return list;
        }
    }
}
