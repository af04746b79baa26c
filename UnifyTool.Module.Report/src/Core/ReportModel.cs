/*
 * When the module activates, it registers a "Report" menu entry bound to ReportViewModel through
 * the menu service given to the constructor, then sets the returned entry's index.
 */
using Caliburn.Micro;
using Honeywell.Application.Interfaces;
using Honeywell.Application.Modules;
using Honeywell.Style.UiModel;
using System;
using UnifyTool.Module.Report.ViewModels;

namespace UnifyTool.Module.Report.Core
{
    public class ReportModel : ApplicationModule
    {
        private IMenuService _menuService;

        public ReportModel(IMenuService menuservice)
        {
            _menuService = menuservice;
        }
        public override void Activate()
        {
            base.Activate();
            // Both the title lambda and the tooltip lambda capture this one local, so the entry
            // and its tooltip show the same text.
            var menuName = "Report";
            var menuItem = _menuService.RegisterMenuItem<ReportViewModel>(
                new Func<string>(() => menuName),  new ToolTipInfo(() => menuName, null)
                , FontIcons.TestIcon.ReportIcon
                , "0005", null);

            menuItem.Index = 105;
        }        
    }
}
