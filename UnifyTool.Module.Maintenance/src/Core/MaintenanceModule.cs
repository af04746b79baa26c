/*
 * Registers the maintenance screen in the application menu when the module is activated, using the
 * menu service passed to the constructor and a localized title when one is available.
 */
using Honeywell.Application.Interfaces;
using Honeywell.Application.Modules;
using System.Windows;
using UnifyTool.Module.Maintenance.ViewModels;

namespace UnifyTool.Module.Maintenance.Core
{
    public class MaintenanceModule : ApplicationModule
    {
        IMenuService _menuService;        
        public MaintenanceModule(IMenuService menuservice)
        {
            _menuService = menuservice;
        }

        public override void Activate()
        {
            string menuTitle = "Maintenance";
            // FindResource throws when the key is absent, so the empty catch keeps the built-in
            // English title.
            try
            {
                menuTitle = Application.Current.FindResource("MaintTitleRes").ToString();
            }
            catch
            {

            }
           var item =  _menuService.RegisterMenuItem<MaintenanceViewModel>(
                () => { return menuTitle; },
                new Honeywell.Style.UiModel.ToolTipInfo(() => { return menuTitle; }),
                new Honeywell.Style.UiModel.ResourceIcon("MaintenanceIcon"),
                "0004");
           item.Index =104;
        }
    }
}
