/*
 * Main window view model for a Caliburn.Micro shell. It builds and activates the navigation menu,
 * caption, help and status child models, then the modules from the module manager, and swaps
 * content screens in response to events published on the event aggregator. Screens arrive through
 * ActivateScreenItemEvent, NavigateMenuEvent and DashboardNavigationEvent. Overlay, busy, banner,
 * notification and background events set bindable properties the view reads, and overlay events
 * also open and close the overlay screen. Banners and notifications live in list objects refreshed
 * by a 50 ms timer started when the view loads. Closing needs the module manager's consent, after
 * which the timers are destroyed.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using Caliburn.Micro;
using Honeywell.Application.Interfaces;
using Honeywell.Application.Modules;
using Honeywell.Application.Events;
using Honeywell.Application.Views;
using Honeywell.Style.Interfaces;
using Honeywell.Style.UiModel;
using Microsoft.Win32;
using IoC = Caliburn.Micro.IoC;
using Honeywell.Application.Helper;
using System.Windows.Media;
using Environment = System.Environment;

namespace Honeywell.Application.ViewModels
{
    /// <summary>
    /// Conducts a collection of content screens with one active; ActivateItem below can instead
    /// replace the current screen, depending on the navigation menu's ConductorModel.
    /// </summary>
    public class ApplicationShellViewModel : Conductor<Screen>.Collection.OneActive, IApplication, IApplicationWindow,IHandle<ActivateScreenItemEvent>, 
        IHandle<NavigateMenuEvent>, IHandle<ShowBannerEvent>, IBannerMessage, IHandle<ShowNotificationEvent>, INotificationMessage, IHandle<ShowOverlayEvent>, IHandle<SetBackgroundImageEvent>, IHandle<DashboardNavigationEvent>, IHandle<ShowBusyScreenEvent>, IHandle<CustomEvent>
    {


        private ApplicationNavigationMenuViewModel _navigationMenu;
        private ApplicationCaptionViewModel _applicationCaption;
        private ApplicationHelpViewModel _applicationHelp;
        private ApplicationStatusViewModel _applicationStatus;
        private Screen _overlayViewModel;
        private bool _showOverlay;
        private bool _showDimOverlay;
        private bool _showCaptionOverlay;
        private BitmapImage _backgroundImage;
        private VerticalAlignment _backgroundVerticalAlignment;
        private HorizontalAlignment _backgroundHorizontalAlignment;
        private Stretch _backgroundStretch;

        /// <summary>
        /// Banner and notification state lives in these list objects; BannerMessages and
        /// NotificationMessages expose their collections for binding, and TriggerUiUpdate refreshes
        /// both on each timer tick.
        /// </summary>
        private readonly BannerList _banners = new BannerList();
        private readonly NotificationList _notifications = new NotificationList();

        /// <summary>
        /// Starts true, so IsSelected reads as selected before anything sets it.
        /// </summary>
        private bool bTaskIsSelect = true;
        public bool IsSelected
        {
            get
            {
                return bTaskIsSelect;
            }
            set
            {
                // Like the other properties here, the setter returns early on an equal value, so
                // bindings hear only of real changes.
                if (Equals(value, bTaskIsSelect)) { return; }
                bTaskIsSelect = value;
                NotifyOfPropertyChange(() => IsSelected);
            }
        }
        /// <summary>
        /// Set to true by the "showtask" custom event, which ShowTaskInfo publishes.
        /// </summary>
        private bool bSelectedInf;
        public bool IsSelectedInf
        {
            get
            {
                return bSelectedInf;
            }
            set
            {
                if (Equals(value, bSelectedInf)) { return; }
                bSelectedInf = value;
                NotifyOfPropertyChange(() => IsSelectedInf);
            }
        }

        /// <summary>
        /// Given its text in OnActivate.
        /// </summary>
        private string sDisplayInfName;
        public string DisplayInfName
        {
            get 
            { 
                return sDisplayInfName; 
            }
            set 
            {
                if (sDisplayInfName == value)
                    return;
                sDisplayInfName = value; 
                NotifyOfPropertyChange(() => DisplayInfName);
            }
        }

        private bool _isExpanded;
        public bool IsExpanded
        {
            get
            {
                return _isExpanded;
            }
            set
            {
                if (value == _isExpanded)
                    return;
                _isExpanded = value;
                NotifyOfPropertyChange(() => IsExpanded);
            }
        }

        /// <summary>
        /// Changes together with the navigation menu width in the "informcollect" branch of
        /// Handle(CustomEvent).
        /// </summary>
        private bool _isCollapsed;
        public bool IsCollapsed
        {
            get
            {
                return _isCollapsed;
            }
            set
            {
                if (value == _isCollapsed)
                    return;
                _isCollapsed = value;
                NotifyOfPropertyChange(() => IsCollapsed);
            }
        }

        public ILog Logger { get; } = LogManager.GetLog(typeof(ApplicationShellViewModel));

        /// <summary>
        /// Holds the last answer CanClose got from the module manager.
        /// </summary>
        protected bool CanCloseApplication { get; private set; }
        /// <summary>
        /// Resolved in the constructor and may be null; each use guards it with ?., and a null
        /// manager makes CanClose refuse.
        /// </summary>
        protected IModuleManager ModuleManager { get; private set; }

        /// <summary>
        /// Screen stored by an ActivateScreenItemEvent with StorePrevious, restored by a later one
        /// with ReloadScreen.
        /// </summary>
        public Caliburn.Micro.Screen PreviousScreen { get; set; }

        public ApplicationNavigationMenuViewModel NavigationMenu
        {
            get { return _navigationMenu; }
            set
            {
                if (Equals(value, _navigationMenu)) { return; }
                _navigationMenu = value;
                NotifyOfPropertyChange(() => NavigationMenu);
            }
        }

        public ApplicationCaptionViewModel ApplicationCaption
        {
            get { return _applicationCaption; }
            set
            {
                if (Equals(value, _applicationCaption)) { return; }
                _applicationCaption = value;
                NotifyOfPropertyChange(() => ApplicationCaption);
            }
        }

        public ApplicationStatusViewModel ApplicationStatus
        {
            get { return _applicationStatus; }
            set
            {
                if (Equals(value, _applicationStatus)) { return; }
                _applicationStatus = value;
                NotifyOfPropertyChange(() => ApplicationStatus);
            }
        }

        /// <summary>
        /// Screen shown above the content while ShowOverlay is true; replaced and closed by
        /// Handle(ShowOverlayEvent).
        /// </summary>
        public Screen Overlay
        {
            get { return _overlayViewModel; }
            set
            {
                if (Equals(value, _overlayViewModel)) { return; }
                _overlayViewModel = value;
                NotifyOfPropertyChange(() => Overlay);
            }
        }

        public ApplicationHelpViewModel ApplicationHelp
        {
            get { return _applicationHelp; }
            set
            {
                if (Equals(value, _applicationHelp)) { return; }
                _applicationHelp = value;
                NotifyOfPropertyChange(() => ApplicationHelp);
            }
        }

        public ObservableCollection<BannerMessage> BannerMessages
        {
            get
            {
                return _banners.BannerMessages;
            }
        }

        public ObservableCollection<NotificationMessage> NotificationMessages
        {
            get
            {
                return _notifications.NotificationMessages;
            }

        }

        /// <summary>
        /// The three overlay flags are set both by overlay events and by busy-screen events.
        /// </summary>
        public bool ShowOverlay
        {
            get
            {
                return _showOverlay;
            }
            set
            {
                if (value == _showOverlay)
                    return;
                _showOverlay = value;
                NotifyOfPropertyChange(() => ShowOverlay);
            }
        }

        public bool ShowDimOverlay
        {
            get { return _showDimOverlay; }
            set
            {
                if (value == _showDimOverlay)
                    return;
                _showDimOverlay = value;
                NotifyOfPropertyChange(() => ShowDimOverlay);
            }
        }
        public bool ShowCaptionOverlay
        {
            get { return _showCaptionOverlay; }
            set
            {
                if (value == _showCaptionOverlay)
                    return;
                _showCaptionOverlay = value;
                NotifyOfPropertyChange(() => ShowCaptionOverlay);
            }
        }

        /// <summary>
        /// Image and its alignment and stretch are set as a group from SetBackgroundImageEvent.
        /// </summary>
        public BitmapImage BackgroundImage
        {
            get { return _backgroundImage; }
            set
            {
                if (Equals(value, _backgroundImage)) { return; }
                _backgroundImage = value;
                NotifyOfPropertyChange(() => BackgroundImage);
            }
        }

        public VerticalAlignment BackgroundVerticalAlignment
        {
            get { return _backgroundVerticalAlignment; }
            set
            {
                if (value == _backgroundVerticalAlignment)
                    return;
                _backgroundVerticalAlignment = value;
                NotifyOfPropertyChange(() => BackgroundVerticalAlignment);
            }
        }
        public HorizontalAlignment BackgroundHorizontalAlignment
        {
            get { return _backgroundHorizontalAlignment; }
            set
            {
                if (value == _backgroundHorizontalAlignment)
                    return;
                _backgroundHorizontalAlignment = value;
                NotifyOfPropertyChange(() => BackgroundHorizontalAlignment);
            }
        }
        public Stretch BackgroundStretch
        {
            get { return _backgroundStretch; }
            set
            {
                if (value == _backgroundStretch)
                    return;
                _backgroundStretch = value;
                NotifyOfPropertyChange(() => BackgroundStretch);
            }
        }

        /// <summary>
        /// Set from the loaded view in OnViewLoaded.
        /// </summary>
        public Honeywell.Application.Views.ApplicationShellView shellView;

        /// <summary>
        /// Starts at 1; OnViewLoaded and ShowTaskInfo set it to 0, while a notification or
        /// ImageDown sets it back to 1.
        /// </summary>
        private int _informationLevel = 1;
        public int InfLevel
        {
            get { return _informationLevel; }
            set
            {
                if (value == _informationLevel)
                    return;
                _informationLevel = value;
                NotifyOfPropertyChange(() => InfLevel);
            }
        }

        /// <summary>
        /// Subscribing here lets the shell receive events as soon as it is built; registering
        /// itself as IApplication and IApplicationWindow is skipped when no SimpleContainer is
        /// returned.
        /// </summary>
        public ApplicationShellViewModel()
        {
            Caliburn.Micro.IoC.Get<Caliburn.Micro.IEventAggregator>().Subscribe(this);
            ModuleManager = Caliburn.Micro.IoC.Get<IModuleManager>();
            var container = Caliburn.Micro.IoC.Get<SimpleContainer>();
            container?.RegisterInstance(typeof(IApplication), "IApplication", this);
            container?.RegisterInstance(typeof(IApplicationWindow), "IApplicationWindow", this);
        }

        /// <summary>
        /// NavigationMenu must already exist, because its ConductorModel picks the mode; OnActivate
        /// creates it.
        /// </summary>
        public override void ActivateItem(Screen item)
        {
            // ChangeActiveItem closes the previous screen and it is then removed from Items, so
            // switching from A to B leaves B in A's place instead of beside it.
            if (NavigationMenu.ConductorModel == ConductorModel.OneActive)
            {
                var oldItem = ActiveItem;
                this.ChangeActiveItem(item, true);
                Items.Remove(oldItem);
            }
            else
            {
                // The collection conductor keeps earlier screens in Items and only deactivates
                // them.
                base.ActivateItem(item);
            }
        }

        /// <summary>
        /// Child models are created and activated before the modules; the MaxShowForm line casts
        /// the view to ApplicationShellView, so the view must be attached by then.
        /// </summary>
        protected override void OnActivate()
        {
            Logger.Info("Create all models");
            // Built in Collection mode, so ActivateItem keeps earlier screens unless the menu's
            // ConductorModel is switched to OneActive.
            NavigationMenu = GetNavigationMenuViewModel(ConductorModel.Collection);
            // On a later activation GetCaptionViewModel returns the existing caption instead of
            // building a new one.
            ApplicationCaption = GetCaptionViewModel();
            ApplicationHelp = GetHelpViewModel();
            ApplicationStatus = GetStatusViewModel();
            NavigationMenu.Activate();
            ApplicationCaption.Activate();
            ApplicationHelp.Activate();
            ApplicationStatus.Activate();

            ModuleManager?.ActivateModules();
            DisplayInfName = "Tasks Information";
            // Tells the caption whether the window starts maximized; Maximize refreshes the same
            // flag.
            ApplicationCaption.MaxShowForm = ((this.GetView() as ApplicationShellView).WindowState == WindowState.Maximized) ? true : false;

            base.OnActivate();
        }

        /// <summary>
        /// Shuts down in the same order as OnActivate: child models first, then modules.
        /// </summary>
        protected override void OnDeactivate(bool close)
        {
            NavigationMenu.Deactivate(close);
            ApplicationCaption.Deactivate(close);
            ApplicationHelp.Deactivate(close);
            ApplicationStatus.Deactivate(close);

            ModuleManager?.DeactivateModules();

            base.OnDeactivate(close);
        }

        /// <summary>
        /// Binds the loaded view to this model and resets InfLevel to 0 before wiring the timer,
        /// the title and the resize handler.
        /// </summary>
        protected override void OnViewLoaded(object view)
        {
            base.OnViewLoaded(view);
            shellView = view as ApplicationShellView;
            shellView.DataContext = this;
            InfLevel = 0;

            var timerService = IoC.Get<ITimerService>();
            // The callback refreshes banners and notifications about twenty times a second.
            timerService.CreateTimer(TimeSpan.FromMilliseconds(50), TriggerUiUpdate);

            ((Window)view).Title = new AssemblyInfo(GetType()).Product;

            ((Window)view).SizeChanged += OnViewWindowSizeUpdated;
            // Lets other code resolve the main window under the key "View".
            var container = IoC.Get<SimpleContainer>();
            container.RegisterInstance(typeof(Window), "View", view);
        }

        /// <summary>
        /// Without a module manager the answer is false and the window stays open; the callback
        /// gets the answer first, and timers are destroyed only when closing is allowed.
        /// </summary>
        public override void CanClose(Action<bool> callback)
        {
            CanCloseApplication = ModuleManager?.CanCloseModules() ?? false;
            callback(CanCloseApplication);

            if (CanCloseApplication)
            {
                IoC.Get<ITimerServiceManager>().Destroy();
            }
        }

        /// <summary>
        /// Unhooks the SizeChanged handler attached in OnViewLoaded before closing.
        /// </summary>
        public override void TryClose(bool? dialogResult = default(bool?))
        {
            var view = (Window)GetView();
            view.SizeChanged -= OnViewWindowSizeUpdated;

            base.TryClose(dialogResult);
        }

        /// <summary>
        /// These Get methods are virtual so a derived shell can supply its own child models; the
        /// menu gets a back reference to this shell.
        /// </summary>
        protected virtual ApplicationNavigationMenuViewModel GetNavigationMenuViewModel(ConductorModel model = ConductorModel.Collection)
        {
            return new ApplicationNavigationMenuViewModel { ShellViewModel = this, ConductorModel = model };
        }

        /// <summary>
        /// Hands out the caption bar that is shown once it exists, so buttons added through it
        /// reach the screen.
        /// </summary>
        protected virtual ApplicationCaptionViewModel GetCaptionViewModel()
        {
            // On first activation ApplicationCaption is null, so a new caption is named after the
            // assembly's product, the same text used for the window title.
            var captionViewModel = ApplicationCaption ?? new ApplicationCaptionViewModel
            {
                DisplayName = new AssemblyInfo(GetType()).Product,
            };
            return captionViewModel;
        }

        protected virtual ApplicationHelpViewModel GetHelpViewModel()
        {
            return new ApplicationHelpViewModel();
        }

        protected virtual ApplicationStatusViewModel GetStatusViewModel()
        {
            return new ApplicationStatusViewModel();
        }

        /// <summary>
        /// Empty hook called on each window size change; a derived shell can override it to react
        /// to resizing.
        /// </summary>
        protected virtual void OnViewWindowSizeUpdated(object o, SizeChangedEventArgs e)
        {
        }

        /// <summary>
        /// Goes through TryClose, which also unhooks the resize handler.
        /// </summary>
        public virtual void CloseApplication()
        {
            TryClose();
        }

        /// <summary>
        /// Delegates to the view when it implements IApplicationWindow, then updates MaxShowForm
        /// from the resulting window state.
        /// </summary>
        public virtual void Maximize()
        {
            (GetView() as IApplicationWindow)?.Maximize();
            ApplicationCaption.MaxShowForm = ((this.GetView() as ApplicationShellView).WindowState == WindowState.Maximized) ? true : false;
        }

        public virtual void Minimize()
        {
            (GetView() as IApplicationWindow)?.Minimize();
        }

        /// <summary>
        /// Falls back to (0, 0) when the view does not implement IApplicationWindow.
        /// </summary>
        public virtual Point StartDragMove()
        {
            return (GetView() as IApplicationWindow)?.StartDragMove() ?? new Point(0, 0);
        }

        public virtual void SetIcon(ImageSource icon)
        {
            (GetView() as IApplicationWindow)?.SetIcon(icon);
        }

        /// <summary>
        /// Removes a banner from the list behind BannerMessages.
        /// </summary>
        public virtual void CloseBanner(BannerMessage info)
        {
            _banners.Remove(info);
        }

        public virtual void CloseNotification(NotificationMessage info)
        {
            _notifications.Remove(info);
        }

        /// <summary>
        /// Ignores info and publishes a "taskdetail" CustomEvent; this class's own CustomEvent
        /// handler has no case for that id, so any reaction comes from other subscribers.
        /// </summary>
        public virtual void ShowBannerDetail(NotificationMessage info)
        {
            new CustomEvent() { CustId = "taskdetail", Screen = this}.Publish();
        }

        /// <summary>
        /// Opens a multi-select CSV file picker that starts in the user's Personal folder.
        /// </summary>
        public void ShowDailog(object sender, MouseButtonEventArgs e)
        {
            var openFileDialog = new OpenFileDialog
            {
                Multiselect = true,
                Filter = "CSV File (*.csv)|*.csv",
                InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal)
            };
            var result = openFileDialog.ShowDialog();
        }

        #region IEvents

        /// <summary>
        /// Example: with A active, an event for B with StorePrevious stores A and shows B; a later
        /// event with ReloadScreen shows A again and clears PreviousScreen. ReloadScreen with
        /// nothing stored falls through to activating message.Screen.
        /// </summary>
        public virtual void Handle(ActivateScreenItemEvent message)
        {
            if (message.ReloadScreen && PreviousScreen != null)
            {
                ActivateItem(PreviousScreen);
                PreviousScreen = null;
            }
            else
            {
                if (message.StorePrevious)
                {
                    PreviousScreen = ActiveItem;
                }
                ActivateItem(message.Screen);
            }
            new DebugLog(GetType()).Info($"Items.Count = {Items.Count}");
        }

        /// <summary>
        /// A null message passes a null screen to ActivateItem.
        /// </summary>
        public virtual void Handle(NavigateMenuEvent message)
        {
            ActivateItem(message?.Screen);

            new DebugLog(GetType()).Info($"Items.Count = {Items.Count}");
        }

        public virtual void Handle(ShowBannerEvent message)
        {
            _banners.Add(message.Banner);
        }

        /// <summary>
        /// Each notification sets InfLevel back to 1 before it is queued.
        /// </summary>
        public virtual void Handle(ShowNotificationEvent message)
        {
            InfLevel = 1;         
            _notifications.Add(message.Notification);
        }

        /// <summary>
        /// An existing overlay can veto the change; canClose is read right after CanClose returns,
        /// so only an answer given during that call counts, and on a veto no flag or overlay
        /// changes.
        /// </summary>
        public virtual void Handle(ShowOverlayEvent message)
        {
            if(Overlay != null)
            {
                bool canClose = true;
                Overlay.CanClose(b =>
                {
                    canClose = b;
                });

                if (!canClose)
                {
                    return;
                }
            }

            // Dimming needs a visible overlay, so Dimmed together with Hide gives false; the
            // caption flag follows DisableCaption even when hiding.
            ShowDimOverlay = message.Dimmed && !message.Hide;
            ShowOverlay = !message.Hide;
            ShowCaptionOverlay = message.DisableCaption;

            // The old overlay is closed before the new screen, or null when hiding, takes its
            // place and is activated.
            Overlay?.TryClose();

            Overlay = (ShowOverlay) ? message.Screen : null;
            Overlay?.Activate();
        }

        /// <summary>
        /// Timer callback registered in OnViewLoaded.
        /// </summary>
        private void TriggerUiUpdate()
        {
            _banners.UpdateList();
            _notifications.UpdateList();
        }

        /// <summary>
        /// EnsureItem adds the screen to Items without activating it, so a later activation finds
        /// it already conducted.
        /// </summary>
        public void PreLoadScreen(Screen screen)
        {
            EnsureItem(screen);
        }

        public virtual void Handle(SetBackgroundImageEvent message)
        {
            BackgroundImage = message.Image;
            BackgroundVerticalAlignment = message.VerticalAlignment;
            BackgroundHorizontalAlignment = message.HorizontalAlignment;
            BackgroundStretch = message.Stretch;
        }

        /// <summary>
        /// A given Screen wins; otherwise MenuId selects the first matching menu item, doing
        /// nothing when none matches, and an empty or blank MenuId clears the menu selection.
        /// </summary>
        public void Handle(DashboardNavigationEvent message)
        {
            if (message.Screen != null)
            {
                ActivateItem(message.Screen);
                return;
            }

            if (!string.IsNullOrWhiteSpace(message.MenuId))
            {
                var menu = NavigationMenu.GetMenuItems(m => m.Id == message.MenuId)
                    .FirstOrDefault();
                menu?.SelectMenuItem();
            }
            else
            {
                NavigationMenu.DeselectAllMenuItems();
            }
        }

        /// <summary>
        /// Only the window named as owner reacts; it sets all three overlay flags together and
        /// leaves the Overlay screen unchanged.
        /// </summary>
        public void Handle(ShowBusyScreenEvent message)
        {
            if (BusyScreenIndicator.IsCurrentWindow(message.Owner, this))
            {
                ShowCaptionOverlay = ShowOverlay = ShowDimOverlay = !message.Hide;
            }
        }

        /// <summary>
        /// Ids with no case, including "taskdetail", pass through the switch without effect;
        /// "helpbtn" is matched but does nothing.
        /// </summary>
        public virtual void Handle(CustomEvent message)
        {
            new DebugLog(GetType()).Info($"Items.Count = {Items.Count}");
            switch (message.CustId)
            {
                case "helpbtn":
                    break; 
                case "showtask":
                    IsSelectedInf = true;
                    break;
                // SetValue 0 collapses the menu to width 80; any other value expands it to 280.
                case "informcollect":
                    if (message.SetValue == 0)
                    {
                        IsCollapsed = true;
                        NavigationMenu.Width = 80;
                    }
                    else
                    {
                        IsCollapsed = false;
                        NavigationMenu.Width = 280;
                    }
                    break;
            }
        }

        #endregion

        /// <summary>
        /// Publishes "showtask", which this shell also receives and handles by setting
        /// IsSelectedInf.
        /// </summary>
        public void ShowTaskInfo()
        {
            new CustomEvent() { CustId = "showtask", Screen = this}.Publish();
            InfLevel = 0;
        }

        /// <summary>
        /// Sets InfLevel back to 1.
        /// </summary>
        private void ImageDown(object sender, SelectionChangedEventArgs e)
        {
            InfLevel = 1;
        }
    }
}
