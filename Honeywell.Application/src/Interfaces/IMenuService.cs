using System;
using Caliburn.Micro;
using Honeywell.Style.UiModel;

namespace Honeywell.Application.Interfaces
{
    /// <summary>
    /// Navigation menu as the modules and the program see it.
    /// </summary>
    public interface IMenuService
    {
        NavigationMenuItem RegisterMenuItem<T>(Func<string> caption, ToolTipInfo toolTip, MenuIcon menuIcon = null, String menuId = null, NavigationMenuItem parentMenuItem = null) where T : Screen;

        void RefreshMenuItems();

        bool IsCollapsible();
    }
}
