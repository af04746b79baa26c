using System;
using System.Collections.Generic;
using System.IO;
using Caliburn.Micro;
using Honeywell.Application.Interfaces;
using Honeywell.Style.UiModel;
using UnifyTool.Module.BasicSetting;
using Xunit;

namespace UnifyTool.Tests
{
    /// <summary>
    /// Simulated cameras for a test: a cameras file of the given lines in a temp folder, named by
    /// UNIFYTOOL_CAMERAS until disposed.
    /// </summary>
    public sealed class SimulatedCameras : IDisposable
    {
        public string Folder { get; } = Path.Combine(Path.GetTempPath(), "cameras-" + Guid.NewGuid().ToString("N"));

        public SimulatedCameras(params string[] lines)
        {
            Directory.CreateDirectory(Folder);
            File.WriteAllLines(Path.Combine(Folder, "cameras.txt"), lines);
            Environment.SetEnvironmentVariable("UNIFYTOOL_CAMERAS", Path.Combine(Folder, "cameras.txt"));
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("UNIFYTOOL_CAMERAS", null);
            Directory.Delete(Folder, true);
        }

        /// <summary>
        /// A camera as the program holds it after logging in as admin/Secret12 (password encrypted in LoginPSWD).
        /// </summary>
        public static Device LoggedIn(string mac, string ip, bool refresh = true)
        {
            var dev = new Device { MacAddr = mac, IpAddr = ip, LoginName = "admin" };
            dev.LoginPSWD = Device.Encrypt("Secret12", dev.MacAddrUpper, dev.IpAddr);
            Assert.Equal(0, dev.Login("admin", "Secret12", refresh));
            return dev;
        }
    }

    /// <summary>
    /// A menu service that keeps each registration as a line by format: {0} the screen's type name,
    /// {1} menu id, {2} caption, {3} tooltip, {4} icon resource, {5} the screen's full type name.
    /// </summary>
    public class RecordingMenuService : IMenuService
    {
        private readonly string format;
        public readonly List<string> Items = new List<string>();
        public readonly List<NavigationMenuItem> MenuItems = new List<NavigationMenuItem>();

        public RecordingMenuService(string format = "{0} {1} {2} {3} {4}")
        {
            this.format = format;
        }

        public NavigationMenuItem RegisterMenuItem<T>(Func<string> caption, ToolTipInfo toolTip, MenuIcon menuIcon = null, string menuId = null, NavigationMenuItem parentMenuItem = null) where T : Screen
        {
            Items.Add(string.Format(format, typeof(T).Name, menuId, caption(), toolTip.Tooltip, (menuIcon as ResourceIcon)?.ResourceName, typeof(T).FullName));
            MenuItems.Add(new NavigationMenuItem { Id = menuId });
            return MenuItems[MenuItems.Count - 1];
        }

        public void RefreshMenuItems()
        {
        }

        public bool IsCollapsible()
        {
            return false;
        }
    }
}
