/*
 * Activation runs the base module first, then builds the menu title from a dynamic resource
 * lookup, keeping a fixed title if the lookup throws. It then registers the security view model
 * with that title, a tooltip and an icon.
 */
using Honeywell.Application.Interfaces;
using Honeywell.Application.Modules;
using Honeywell.Style.UiModel;
using UnifyTool.Module.BasicSetting.Log;
using UnifyTool.Module.Security.ViewModels;

namespace UnifyTool.Module.Security.Core
{
    /// <summary>
    /// Module that registers the security screen in the navigation menu when activated.
    /// </summary>
    public class SecurityModule : ApplicationModule
    {
        private IMenuService _menuService;

        public SecurityModule(IMenuService menuservice)
        {
            _menuService = menuservice;
        }

        public override void Activate()
        {
            base.Activate();
            string menuTitle = "Security";
            try
            {
                menuTitle = LogInterface.GetDynamicResByKey("SecurityRes");
            }
            catch
            {

            }
            // Both callbacks return the title read at activation, so the resource is read only
            // once per activation.
            var menuItem = _menuService.RegisterMenuItem<SecurityViewModel>(
                () => { return menuTitle; },
                new ToolTipInfo(() => { return menuTitle; }, null),
                FontIcons.TestIcon.SecurityIcon, "0006", null);
            menuItem.Index = 106;
        }
    }
}
