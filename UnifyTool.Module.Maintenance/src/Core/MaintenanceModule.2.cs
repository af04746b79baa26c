/*
 * Registers the maintenance screen as a menu entry when the module is activated. It uses the menu
 * service supplied through the constructor and a resource-based title when one exists.
 */
using Honeywell.Application.Core;
using Honeywell.Application.Interfaces;
using Honeywell.Application.Modules;
using System.Windows;
using UnifyTool.Module.Maintenance.ViewModels;
using UnifyTool.Module.Maintenance.Views;

namespace UnifyTool.Module.Maintenance.Core
{
    public class MaintenanceModule : ApplicationModule
    {
        private IMenuService _menuService;
        public override void Activate()
        {
            string title = "Maintenance";
            // FindResource throws when the key is missing, so the empty catch keeps the default
            // title.
            try
            {
                title = Application.Current.FindResource("MaintTitleRes").ToString();
            }
            catch { }
            // Menu text and tooltip both read the captured title, and Index is set on the returned
            // entry.
            _menuService.RegisterMenuItem<MaintenanceViewModel>(
                () => title,
                new Honeywell.Style.UiModel.ToolTipInfo(() => title, null),
                new Honeywell.Style.UiModel.ResourceIcon("MaintenanceIcon"),
                "0004",
                null
            ).Index = 104;
        }

        public MaintenanceModule(IMenuService menuservice)
        {
            _menuService = menuservice;
        }
    }
}
