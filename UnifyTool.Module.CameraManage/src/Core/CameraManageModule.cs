/*
 * Adds a navigation menu entry that opens the camera manager view model when the module is
 * activated, through the menu service passed to the constructor. The constructor therefore has to
 * run before Activate, which calls the base activation first.
 */
using Honeywell.Application.Interfaces;
using Honeywell.Application.Modules;
using Honeywell.Style.UiModel;
using System;
using UnifyTool.Module.CameraManage.ViewModels;

namespace UnifyTool.Module.CameraManage.Core
{
    public class CameraManageModule : ApplicationModule
    {
        private IMenuService _menuService;
        public CameraManageModule(IMenuService menuservice)
        {
            _menuService = menuservice;
        }

        public override void Activate()
        {
            base.Activate();
            string sModuleName = "Camera Manager";
            NavigationMenuItem CameraManagerMenu =
                _menuService.RegisterMenuItem<CameraManageViewModel>(
                    caption: () => sModuleName,
                    toolTip: new ToolTipInfo(toolTip: () => sModuleName),
                    menuIcon: FontIcons.TestIcon.CameraManagerIcon,
                    menuId: "0001");
            // Sets the returned entry's ordering index in the menu.
            CameraManagerMenu.Index = 101;
        }
    }
}
