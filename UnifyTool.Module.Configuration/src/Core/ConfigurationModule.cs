/*
 * On activation, adds the configuration screen to the navigation menu. Its title comes from an
 * application resource, with a fixed title kept when the lookup throws.
 */
using Honeywell.Application.Interfaces;
using Honeywell.Application.Modules;
using System.Windows;
using UnifyTool.Module.Configuration.ViewModels;

namespace UnifyTool.Module.Configuration.Core
{
    public class ConfigurationModule : ApplicationModule
    {
        IMenuService _menuService;
        public ConfigurationModule(IMenuService menuservice)
        {
            _menuService = menuservice;
        }

        public override void Activate()
        {
            string menuTitle = "Configuration";
            // FindResource throws when the key is missing. The exception is swallowed, so the
            // default title stays.
            try
            {
                menuTitle = Application.Current.FindResource("CfgTitleRes").ToString();
            }
            catch
            {

            }
            // The label and tooltip callbacks both return the title fixed at activation.
            var item = _menuService.RegisterMenuItem<ConfigurationViewModel>(
                () => { return menuTitle; },
                new Honeywell.Style.UiModel.ToolTipInfo(() => { return menuTitle; }),
                new Honeywell.Style.UiModel.ResourceIcon("VideoIcon"),
                "0003");
            item.Index = 103;
        }
    }
}
