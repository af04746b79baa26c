/*
 * Shell view model that hosts the navigation menu and switches the active screen on menu events.
 * On activation it sets up the caption, the menu and the exception banner, then opens menu item
 * 0001. When its view loads, it reads the app settings and loads the chosen language dictionary.
 * It then either shows the startup splash under a dimmed overlay or relabels the menu at once.
 * Custom events route to the manual, the user log screen, the about and preference dialogs, menu
 * collapse and network adapter choice. Menu labels come from application resources, so
 * ChangeLanguage has to run after LoadLanguageFile has replaced the language dictionary.
 */
using Caliburn.Micro;
using Honeywell.Application;
using Honeywell.Application.Events;
using Honeywell.Application.Interfaces;
using Honeywell.Application.UiModels;
using Honeywell.Application.ViewModels;
using UnifyTool.Module.BasicSetting.Log;
using Honeywell.Style.UiModel;
using IDialogManager = Honeywell.Application.Interfaces.IDialogManager;
using UnifyTool.Views;
using System;
using System.Collections.Specialized;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Resources;
using UnifiedTool.ViewModels;
using UnifiedTool.Views;
using UnifyTool.Module.BasicSetting;
using UnifyTool.Module.BasicSetting.ViewModels;

namespace UnifyTool.ViewModels
{
    public class ShellViewModel : ApplicationShellViewModel
    {
        /// <summary>
        /// These constants are key names looked up in ConfigurationManager.AppSettings.
        /// </summary>
        public const string SHOW_SPLASH_FLAG = "StartShowSplash";
        public const string SHOW_HELP_FILE = "HelpFile";
        public const string SHOW_LANGUAGES = "Languages";
        public const string SHOW_LANGUAGE_INDEX = "LanguageIndex";
        private bool _showMenuIcon;
        private string _strHelpFileName;
        /// <summary>
        /// Decides in OnViewLoaded whether the splash dialog is shown; InitParam sets it from the
        /// StartShowSplash setting.
        /// </summary>
        private bool _bShowSplash;
        /// <summary>
        /// User log screen for the showtask and taskdetail events; it stays null until InitParam
        /// runs during OnViewLoaded.
        /// </summary>
        private UserLogViewModel uLogView;
        public bool ShowMenuIcon
        {
            get { return _showMenuIcon; }
            // Notification is raised only when the value changes, so repeated assignments of the
            // same value do not refresh bindings.
            set
            {
                if (value == _showMenuIcon) return;
                _showMenuIcon = value;
                NotifyOfPropertyChange(() => ShowMenuIcon);
            }
        }

        /// <summary>
        /// Reads the splash flag and the help file name from the app settings and creates the user
        /// log screen. bool.TryParse ignores letter case, so "True" and "false" are both read
        /// correctly.
        /// </summary>
        private void InitParam()
        {
            NameValueCollection appSettings = ConfigurationManager.AppSettings;
            string strShowMessageFlag = Convert.ToString(appSettings[SHOW_SPLASH_FLAG]);
            string strIndex = Convert.ToString(appSettings[SHOW_LANGUAGE_INDEX]);
            _bShowSplash = true;
            bool.TryParse(strShowMessageFlag, out _bShowSplash);
            _strHelpFileName = Convert.ToString(appSettings[SHOW_HELP_FILE]);
            uLogView = new UserLogViewModel();
        }

        /// <summary>
        /// Adds the caption button and routes NullReferenceExceptions to a banner. It gives the
        /// menu a 280-wide expanded width that can collapse, maximizes the window, and publishes
        /// navigation to menu item 0001 so a screen is open at startup.
        /// </summary>
        protected override void OnActivate()
        {
            base.OnActivate();
            GetCaptionViewModel().AddCaptionButton(new CaptionButton());
            IoC.Get<IExceptionHandler>().RegisterHandler<NullReferenceException>(HandleNullReferenceException);
            NavigationMenu.DesiredWidth = 280;
            NavigationMenu.IsMenuCollapsible = true;
            Maximize();
            new DashboardNavigationEvent
            {
                MenuId = "0001"
            }.Publish();
        }

        /// <summary>
        /// Shows the exception message as a banner and returns true to the registered exception
        /// handler.
        /// </summary>
        private bool HandleNullReferenceException(object o, Exception e)
        {
            new ShowBannerEvent<BannerMessage>(e.Message).Publish();
            return true;
        }
        /// <summary>
        /// Looks for the file named by the HelpFile setting in the current working directory. When
        /// it exists, it is started as a process with that directory as working directory, and a
        /// start failure is only written to the console. When it is missing, a warning notification
        /// is shown instead.
        /// </summary>
        private void OpenManual()
        {
            string strCurrPath = Environment.CurrentDirectory;
            if (new System.IO.FileInfo(strCurrPath + "\\" + _strHelpFileName).Exists == true)
            {
                System.Diagnostics.Process proc
                          = new System.Diagnostics.Process();
                try
                {
                    proc.StartInfo.WorkingDirectory = strCurrPath;
                    proc.StartInfo.FileName = _strHelpFileName;
                    proc.StartInfo.Arguments = "";
                    proc.Start();
                }
                catch (Exception e)
                {
                    Console.WriteLine(e.Message);
                }
            }
            else
            {
                // Built-in text, used when the lookup of the localized NotifyNoManualRes text
                // throws.
                string strNotifyNoManualRes = @"Warning message, can't find the manual.";
                try
                {
                    strNotifyNoManualRes = LogInterface.GetDynamicResByKey("NotifyNoManualRes");
                }
                catch
                {

                }
                new ShowNotificationEvent<WarningNotification>(strNotifyNoManualRes).Publish();
            }

        }

        public override void Handle(NavigateMenuEvent message)
        {
            // The null-conditional passes null to ActivateItem when the event itself is null; the
            // item count is logged afterwards for debugging.
            ActivateItem(message?.Screen);
            new DebugLog(GetType()).Info(string.Format("Items.Count = {0}", Items.Count));
        }

        public override void Handle(ShowBannerEvent message)
        {
            base.Handle(message);
        }

        public override void Handle(ShowNotificationEvent message)
        {
            base.Handle(message);
        }

        /// <summary>
        /// Dispatches caption and menu commands by their CustId string; an id not listed here does
        /// nothing. showtask and taskdetail act the same way: they clear the menu selection and
        /// show the user log screen.
        /// </summary>
        public override void Handle(CustomEvent message)
        {
            if (message.CustId == "helpbtn")
            {
                OpenManual();
            }
            else if (message.CustId == "showtask")
            {
                NavigationMenu.DeselectAllMenuItems();
                ActivateItem(uLogView);
            }
            else if (message.CustId == "splashbtn")
            {
                ShowAboutWin();
            }
            else if (message.CustId == "perferences")
            {
                var dialogManager = IoC.Get<IDialogManager>();
                dialogManager.ShowCustomDialog<PreferenceViewModel>(LogInterface.GetDynamicResByKey("PreferencesRes"));
            }
            else if (message.CustId == "informcollect")
            {
                // SetValue 1 expands the menu to 280, the same as the desired width set in
                // OnActivate; any other value collapses it to 80.
                if (message.SetValue == 1)
                {
                    IsCollapsed = false;
                    this.NavigationMenu.Width = 280;
                }
                else
                {
                    IsCollapsed = true;
                    this.NavigationMenu.Width = 80;
                }
            }
            else if (message.CustId == "taskdetail")
            {
                NavigationMenu.DeselectAllMenuItems();
                ActivateItem(uLogView);
            }
            else if (message.CustId == "selNIC")
            {
                var tmpTypes = message.ValueStr.Split(' ');
                Discover.GetInstance().CurrIP = tmpTypes[tmpTypes.Length - 1];
            }
            
        }

        /// <summary>
        /// Startup sequence once the view exists. Menu icon visibility follows whether the menu
        /// service allows collapsing. The settings are then read and the language file is applied.
        /// Menu labels are localized either after the splash closes or right away.
        /// </summary>
        protected override void OnViewLoaded(object view)
        {
            base.OnViewLoaded(view);

            ShowMenuIcon = IoC.Get<IMenuService>().IsCollapsible();
            // Reset here before InitParam replaces it with the configured splash flag.
            _bShowSplash = false;

            InitParam();
            // The configured language is loaded first; with the splash, the menu captions follow it
            // after the splash dialog closes, in ShowSplashWin.
            string strIndex = Convert.ToString(ConfigurationManager.AppSettings[SHOW_LANGUAGE_INDEX]);
            LoadLanguageFile(strIndex);
            // The overlay dims the shell and disables the caption while the modal splash is open;
            // ShowDialog blocks, so the overlay is hidden only after the splash closes.
            if (_bShowSplash)
            {
                new ShowOverlayEvent
                {
                    Dimmed = true, 
                    DisableCaption = true,
                }.Publish();
                ShowSplashWin();
                new ShowOverlayEvent { Hide = true }.Publish();
            }
            else
            {
                ChangeLanguage();

            }
            GetCaptionViewModel().ToggleMenuAction();
        }

        /// <summary>
        /// Maps the LanguageIndex setting to a file name: "0" gives EN, "1" gives TC, "2" gives ZH.
        /// Any other value leaves strLang empty, giving the path Resource/Language/.xaml.
        /// </summary>
        public void LoadLanguageFile(string languagefileName)
        {
            string strLang = "";
            if (languagefileName == "0")
            {
                strLang = "EN";
            }
            else if (languagefileName == "1")
            {
                strLang = "TC";
            }
            else if (languagefileName == "2")
            {
                strLang = "ZH";
            }
            var resource = new ResourceDictionary();
            try
            {
                // Setting Source loads the dictionary immediately, so a missing or invalid file
                // throws here, where it is caught.
                resource.Source = new Uri($"Resource/Language/{strLang}.xaml", UriKind.Relative);
            }
            catch
            {
                resource = null;
            }
            // Replaces the fourth merged dictionary, so application resources must list at least
            // four dictionaries and keep the language slot at index 3. If the language file failed
            // to load, resource is null and the current language slot is kept.
            if (resource != null) Application.Current.Resources.MergedDictionaries[3] = resource;
        }

        /// <summary>
        /// Shows the splash modally in the centre of the screen. The menu is relabeled only after
        /// it closes, using the language dictionary that OnViewLoaded has already loaded.
        /// </summary>
        private void ShowSplashWin()
        {
            SplashView aboutwin = new SplashView();
            aboutwin.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            aboutwin.ShowDialog();
            ChangeLanguage();
        }


        /// <summary>
        /// Shows the about window modally; unlike the splash, closing it does not relabel the menu.
        /// </summary>
        private void ShowAboutWin()
        {
            AboutView aboutwin = new AboutView();
            aboutwin.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            aboutwin.ShowDialog();
        }

        /// <summary>
        /// Looks up one resource key for each known menu id, from CameraManagerRes for 0001 to
        /// SecurityRes for 0006, and sets that item's DisplayName. FindResource throws when a key
        /// is missing, and the empty catch blocks stop one failed lookup from halting the others.
        /// An empty result leaves the caption unchanged.
        /// </summary>
        internal void ChangeLanguage()
        {
            String tmpStr = "";
            var tmpTypes = NavigationMenu.MenuItems;
            foreach (var navigationMenuItem in NavigationMenu.MenuItems)
            {
                if (navigationMenuItem.Id == "0001")
                {
                    try
                    {
                        tmpStr = Application.Current.FindResource("CameraManagerRes").ToString();
                    }
                    catch
                    {

                    }
                    if (!string.IsNullOrEmpty(tmpStr))
                        navigationMenuItem.DisplayName = tmpStr;
                }
                else if (navigationMenuItem.Id == "0002")
                {
                    try
                    {
                        tmpStr = Application.Current.FindResource("BaseSetRes").ToString();
                    }
                    catch
                    {

                    }
                    if (!string.IsNullOrEmpty(tmpStr))
                        navigationMenuItem.DisplayName = tmpStr;
                }
                else if (navigationMenuItem.Id == "0003")
                {
                    try
                    {
                        tmpStr = Application.Current.FindResource("CfgTitleRes").ToString();
                    }
                    catch
                    {

                    }
                    if (!string.IsNullOrEmpty(tmpStr))
                        navigationMenuItem.DisplayName = tmpStr;
                }
                else if (navigationMenuItem.Id == "0004")
                {
                    try
                    {
                        tmpStr = Application.Current.FindResource("MaintTitleRes").ToString();
                    }
                    catch
                    {

                    }
                    if (!string.IsNullOrEmpty(tmpStr))
                        navigationMenuItem.DisplayName = tmpStr;
                }
                else if (navigationMenuItem.Id == "0005")
                {
                    try
                    {
                        tmpStr = Application.Current.FindResource("ReportRes").ToString();
                    }
                    catch
                    {

                    }
                    if (!string.IsNullOrEmpty(tmpStr))
                        navigationMenuItem.DisplayName = tmpStr;
                }
                else if (navigationMenuItem.Id == "0006")
                {
                    try
                    {
                        tmpStr = Application.Current.FindResource("SecurityRes").ToString();
                    }
                    catch
                    {

                    }
                    if (!string.IsNullOrEmpty(tmpStr))
                        navigationMenuItem.DisplayName = tmpStr;
                }
            }

            // The task screen title is set once, after every menu item has been handled.
            try
            {
                tmpStr = Application.Current.FindResource("TaskTitleRes").ToString();
            }
            catch
            {

            }
            if (!string.IsNullOrEmpty(tmpStr))
                DisplayInfName = tmpStr;
        }
    }
}
