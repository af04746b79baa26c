/*
 * Registers a "Basic Setup" menu entry for BasicSettingViewModel through the menu service passed
 * to the constructor, once the module is activated.
 */
using Honeywell.Application.Interfaces;
using Honeywell.Application.Modules;
using Honeywell.Style.UiModel;
using UnifyTool.Module.BasicSetting.ViewModels;


namespace UnifyTool.Module.BasicSetting.Core
{
    //模块目录配置
    public class BasicSettingModule : ApplicationModule
    {
        private IMenuService _menuService;


        public BasicSettingModule(IMenuService menuservice)
        {
            this._menuService = menuservice;

        }

        //实现controltab目录
        public override void Activate()
        {
            base.Activate();
            var mainMenuTitle = "Basic Setup";
            // The title is handed over inside lambdas, so the menu and tooltip read it only when
            // they need it.
            var main = this._menuService.RegisterMenuItem<BasicSettingViewModel>(() => mainMenuTitle,
                new ToolTipInfo(() => mainMenuTitle, null), FontIcons.TestIcon.TestUcib, "0002", null);
            main.Index = 102;

        }
    }
}
