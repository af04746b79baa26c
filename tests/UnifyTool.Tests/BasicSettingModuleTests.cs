using System;
using System.Collections.Generic;
using Caliburn.Micro;
using Honeywell.Application.Interfaces;
using Honeywell.Style.UiModel;
using UnifyTool.Module.BasicSetting.Core;
using Xunit;

namespace UnifyTool.Tests
{
    /// <summary>
    /// The Basic Setup page reaches the navigation menu through its module (002 BasicSettingModule).
    /// </summary>
    public class BasicSettingModuleTests
    {
        private class MenuService : IMenuService
        {
            public readonly List<string> Items = new List<string>();
            public readonly List<NavigationMenuItem> MenuItems = new List<NavigationMenuItem>();

            public NavigationMenuItem RegisterMenuItem<T>(Func<string> caption, ToolTipInfo toolTip, MenuIcon menuIcon = null, string menuId = null, NavigationMenuItem parentMenuItem = null) where T : Screen
            {
                Items.Add(typeof(T).Name + " " + menuId + " " + caption() + " " + toolTip.Tooltip + " " + (menuIcon as ResourceIcon)?.ResourceName);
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

        [Fact]
        public void ModuleRegistersTheBasicSetupScreenAsMenu0002()
        {
            var menu = new MenuService();

            new BasicSettingModule(menu).Activate();

            Assert.Equal(new[] { "BasicSettingViewModel 0002 Basic Setup Basic Setup BasicIcon" }, menu.Items);
            Assert.Equal(102, menu.MenuItems[0].Index);
        }
    }
}
