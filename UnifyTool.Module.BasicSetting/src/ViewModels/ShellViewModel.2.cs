/*
 * Hosts the application shell: on activation it adds a caption button, sets up a collapsible
 * 280-wide navigation menu, maximizes and publishes a dashboard navigation event for menu "0001".
 * Menu navigation events activate the screen they carry. When the view loads, it reads the menu
 * service's collapsible state into ShowMenuIcon and creates the user log screen, which a
 * CustomEvent later activates after clearing the menu selection.
 */
using Caliburn.Micro;
using Honeywell.Application.Events;
using Honeywell.Application.Interfaces;
using Honeywell.Application.UiModels;
using Honeywell.Application.ViewModels;
using Honeywell.Style.UiModel;
using System;

namespace UnifyTool.Module.BasicSetting.ViewModels
{
    public class ShellViewModel : ApplicationShellViewModel
    {
        #region 變數宣告

        private bool _showMenuIcon;
        private UserLogViewModel uLogView;

        #endregion
        #region properties

        public bool ShowMenuIcon
        {
            get => _showMenuIcon;
            set
            {
                // Setting the current value again returns early, so bound views get no change
                // notification.
                if (value == _showMenuIcon)
                {
                    return;
                }

                _showMenuIcon = value;
                NotifyOfPropertyChange(() => ShowMenuIcon);
            }
        }

        #endregion

        #region init

        private void InitParam()
        {
            uLogView = new UserLogViewModel(); 
        } 

        #endregion

        protected override void OnActivate()
        {
            base.OnActivate();
            GetCaptionViewModel().AddCaptionButton(new CaptionButton());

            NavigationMenu.DesiredWidth = 280;
            NavigationMenu.IsMenuCollapsible = true;
            Maximize();

            new DashboardNavigationEvent { MenuId = "0001" }.Publish();
        }

        private bool HandleNullReferenceException(object o, Exception e)
        {
            new ShowBannerEvent<BannerMessage>(e.Message).Publish();
            return true;
        }

        public override void Handle(NavigateMenuEvent message)
        {
            // A null message passes a null screen to ActivateItem.
            ActivateItem(message?.Screen);
            new DebugLog(GetType()).Info($"Items.Count = {Items.Count}");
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
            // uLogView is only assigned in OnViewLoaded through InitParam, so this activation
            // depends on the view having loaded first.
            ActivateItem(uLogView);
        }

        protected override void OnViewLoaded(object view)
        {
            base.OnViewLoaded(view);

            // The menu service is resolved from the IoC container each time the view loads.
            ShowMenuIcon = IoC.Get<IMenuService>().IsCollapsible();

            InitParam();
        }
    }
}
