/*
 * Sets up the main application shell and routes navigation events to its active item. Activation
 * adds a caption button, configures the navigation menu, maximizes the window and publishes a
 * dashboard navigation event for menu id "0001". Loading the view reads the collapsible state from
 * the IoC menu service and creates the user-log screen. A CustomEvent later clears the menu
 * selection and shows that screen, so it relies on the view having loaded first.
 */
using System;
using System.Linq;
using System.Windows;
using Caliburn.Micro;
using Honeywell.Application.Events;
using Honeywell.Application.Interfaces;
using Honeywell.Application.UiModels;
using Honeywell.Application.ViewModels;
using Honeywell.Style.UiModel;
using UnifyTool.Module.BasicSetting.Data;

namespace UnifyTool.Module.BasicSetting.ViewModels
{
    public class ShellViewModel : ApplicationShellViewModel
    {
        private bool _showMenuIcon;

        /// <summary>
        /// Created once in InitParam and reused each time a CustomEvent activates the log screen.
        /// </summary>
        UserLogViewModel uLogView;

        #region binding 属性
        public bool ShowMenuIcon
        {
            get { return _showMenuIcon; }
            set
            {
                // Returning early on an unchanged value avoids a redundant property-change
                // notification.
                if (value == _showMenuIcon) return;
                _showMenuIcon = value;
                NotifyOfPropertyChange(() => ShowMenuIcon);
            }
        }
        #endregion

        private void InitParam()
        {
            uLogView = new UserLogViewModel();
        }

        protected override void OnActivate()
        {
            base.OnActivate();
            CaptionButton item1 = new CaptionButton();
            GetCaptionViewModel().AddCaptionButton(item1);
            // 280 is the menu width, and the menu is allowed to collapse.
            NavigationMenu.DesiredWidth = 280;
            NavigationMenu.IsMenuCollapsible = true;
            Maximize();

            // Publishing this event on activation opens the menu entry with id "0001" as the
            // initial screen.
            DashboardNavigationEvent e = new DashboardNavigationEvent();
            e.MenuId = "0001";
            e.Publish();
            

        }

        #region 未处理的异常
        /// <summary>
        /// 方法命名是约定成俗的
        /// UnhandleException 名称与onX对X的操作
        /// </summary>
        /// <param name="o"></param>
        /// <param name="e"></param>
        /// <returns></returns>
        private bool HandleNullReferenceException(object o, Exception e)
        {
            // The exception's message is shown as a banner, and returning true reports the
            // exception as handled.
            var message = new ShowBannerEvent<BannerMessage>(e.Message);
            message.Publish();
            return true;
        }
        #endregion

        public override void Handle(NavigateMenuEvent message)
        {
            // With a null message, ActivateItem receives null rather than the call throwing.
            ActivateItem(message?.Screen);
            new DebugLog(GetType()).Info("Items.Count = {0}", Items.Count);
        }

        public override void Handle(ShowBannerEvent message)
        {
            base.Handle(message);
        }

        public override void Handle(ShowNotificationEvent message)
        {
            base.Handle(message);
        }

        public override void Handle(CustomEvent message)
        {
            NavigationMenu.DeselectAllMenuItems();
            // uLogView is null until OnViewLoaded has run InitParam.
            ActivateItem(uLogView);
        }


        protected override void OnViewLoaded(object view)
        {
            base.OnViewLoaded(view);
            var menuService = IoC.Get<IMenuService>();
            ShowMenuIcon = menuService.IsCollapsible();
            // InitParam runs after the base view loading and the menu-service lookup.
            InitParam();
            
        }

    }
}
