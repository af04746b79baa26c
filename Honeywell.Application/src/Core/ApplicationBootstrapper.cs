/*
 * Boots a Caliburn.Micro WPF application. The constructor calls Initialize, which runs
 * StartRuntime; StartRuntime claims the optional single-instance mutex and then calls Configure.
 * Configure registers core services and window hooks, the localization service, the view-locator
 * wrapper, attributed view models, module singletons and per-assembly configuration, in that
 * order. A later process does not start: it forwards its command-line arguments to the first
 * process over a .NET Remoting IPC channel and shuts down. Every container activation passes
 * through ActivateInstance, so each module receives its own IConfiguration. The generic subclass
 * shows a shell view model as the root window.
 */
using Caliburn.Micro;
using Honeywell.Application.Authorization;
using Honeywell.Application.Events;
using Honeywell.Application.Helper;
using Honeywell.Application.Interfaces;
using Honeywell.Application.Modules;
using Honeywell.Application.Services;
using Honeywell.Style.Interfaces;
using Honeywell.Style.Services;
using Microsoft.Extensions.Configuration;
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;
using System.Reflection;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Ipc;
using System.Security.Principal;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using Honeywell.Application.ViewModels;

namespace Honeywell.Application.Core
{
    public class ApplicationBootstrapper : BootstrapperBase
    {
        /// <summary>
        /// Created in the constructor as a SimpleContainerExtension, so that ActivateInstance sees
        /// every construction. It is also registered in itself, under "SimpleContainer", so module
        /// code can resolve it.
        /// </summary>
        protected SimpleContainer SimpleContainer;
        /// <summary>
        /// Holds the named mutex for the whole life of the process. It is only released in OnExit,
        /// so a new process cannot become first while this one runs.
        /// </summary>
        private Mutex _singleInstance;
        /// <summary>
        /// Set by StartRuntime before Startup fires. OnStartup reads it to decide whether to run
        /// the application or hand off its arguments and shut down.
        /// </summary>
        private bool _firstInstance;
        /// <summary>
        /// The remoting service and server channel exist only in a first instance with IPC enabled,
        /// and OnExit tears both down.
        /// </summary>
        private IpcService _service;
        private IpcServerChannel _channel;
        /// <summary>
        /// Set by EnableSingleInstance, which must be called before StartRuntime runs. The second
        /// process builds its ipc URI from the channel and service names, so both processes must
        /// compute the same values.
        /// </summary>
        private string _applicationId;
        private string _channelName;
        private string _serviceName;
        private bool _ipcEnabled;
        protected bool IsFistInstance => _firstInstance;
        /// <summary>
        /// Any constructor argument whose runtime type implements this interface is swapped in
        /// ActivateInstance for the configuration of the assembly being activated.
        /// </summary>
        protected readonly Type OverrideConfigType = typeof(IConfiguration);
        /// <summary>
        /// Tracks the views made by the view locator that are currently loaded. A language change
        /// walks this list to update each view's language and resources.
        /// </summary>
        private readonly List<FrameworkElement> _views = new List<FrameworkElement>();

        protected readonly ExceptionHandler ExceptionHandler = new ExceptionHandler();
        /// <summary>
        /// Runs for every element before Caliburn's own action binding, but only once
        /// RegisterConventions has wrapped BindActions.
        /// </summary>
        protected readonly List<Action<FrameworkElement, Type>> ActionConventions = new List<Action<FrameworkElement, Type>>();

        /// <summary>
        /// For an element named Save, this looks for a SaveIsVisible property on the view model,
        /// matched case-insensitively. It binds that property through Caliburn's FrameworkElement
        /// convention, which targets Visibility, and leaves any binding already set on the element
        /// in place.
        /// </summary>
        protected readonly Action<FrameworkElement, Type> IsVisibleActionConvention = delegate(FrameworkElement element, Type viewmodelType)
        {
            var propertyName = $"{element.Name}IsVisible";
            var currentPropertyInfo = ConventionManager.GetPropertyCaseInsensitive(viewmodelType, propertyName);
            if (currentPropertyInfo != null)
            {
                var elementConvention = ConventionManager.GetElementConvention(typeof (FrameworkElement));
                ConventionManager.SetBindingWithoutBindingOverwrite(viewmodelType, propertyName, currentPropertyInfo, element,
                    elementConvention, elementConvention.GetBindableProperty(element));
            }
        };

        protected readonly WindowHookManager WindowHookManager = new WindowHookManager();
        protected readonly ModuleManager ModuleManager = new ModuleManager();

        /// <summary>
        /// Passing true lets Caliburn hook the WPF Application's Startup, Exit and dispatcher
        /// exception events. Initialize must come last, because it already reaches Configure
        /// through StartRuntime.
        /// </summary>
        public ApplicationBootstrapper() : base(true)
        {
            SimpleContainer = new SimpleContainerExtension
            {
                Bootstrapper = this
            };
            Initialize();
        }

        /// <summary>
        /// Registration order matters. RegisterViewModels reads AssemblySource, which StartRuntime
        /// has already filled from SelectAssemblies. LoadModules runs last, so module configurators
        /// can resolve or add to the core registrations.
        /// </summary>
        protected override void Configure()
        {
            // Exceptions
            TaskScheduler.UnobservedTaskException += UnObservedTaskExceptionHandler;
            AppDomain.CurrentDomain.UnhandledException += ExceptionHandler.OnUnhandledException;

            // Setup Container extension
            if (SimpleContainer is SimpleContainerExtension ext)
            {
                // Re-links the bootstrapper, since a derived class may have replaced
                // SimpleContainer with another extension instance after construction.
                ext.Bootstrapper = this;
            }

            SimpleContainer.RegisterInstance(typeof(IExceptionHandler), "IExceptionHandler", ExceptionHandler);
            SimpleContainer.RegisterInstance(typeof(IEventAggregator), "IEventAggregator", new EventAggregator());
            SimpleContainer.RegisterInstance(typeof(IWindowManager), "IWindowManager", new WindowManager());
            SimpleContainer.RegisterSingleton(typeof(IWindowsPositionManager), "IWindowsPositionManager",
                typeof(WindowsPositionManager));
            SimpleContainer.RegisterSingleton(typeof(IDialogManager), "IDialogManager", typeof(DialogManager));
            SimpleContainer.RegisterSingleton(typeof(IThemeManager), "IThemeManager", typeof(ThemeManager));
            SimpleContainer.RegisterSingleton(typeof(ITimerService), "ITimerService", typeof(TimerService));
            // ITimerServiceManager resolves to the same TimerService singleton, so both keys hand
            // out one object.
            SimpleContainer.RegisterHandler(typeof(ITimerServiceManager), "ITimerServiceManager",
                s => IoC.Get<ITimerService>());
            SimpleContainer.RegisterSingleton(typeof(IPermissionCacheManager), "IPermissionCacheManager",
                typeof(PermissionCacheManager));
            // In the same way, IPermissionCache hands out the single PermissionCacheManager
            // instance.
            SimpleContainer.RegisterHandler(typeof(IPermissionCache), "IPermissionCache",
                s => IoC.Get<IPermissionCacheManager>());
            SimpleContainer.RegisterInstance(typeof(SimpleContainer), "SimpleContainer", SimpleContainer);

            SimpleContainer.RegisterInstance(typeof(IWindowHookService), "IWindowHookService", WindowHookManager);
            SimpleContainer.RegisterInstance(typeof(IModuleManager), "ModuleManager", ModuleManager);

            // Hooks
            WindowHookManager.RegisterHook(new MaximizeWindowHelper());
            WindowHookManager.RegisterHook(new MinimumSizeHelper());

            // Core
            base.Configure();
            // Added before OnStartup calls RegisterConventions, so the list is non-empty there and
            // BindActions gets wrapped.
            AddActionBindingConvention(IsVisibleActionConvention);
            CreateLocalizationService();
            CreateViewLocator();
            RegisterViewModels();
            LoadModules();
        }

        protected override void OnStartup(object sender, StartupEventArgs e)
        {
            if (_firstInstance)
            {
                base.OnStartup(sender, e);
                // Wraps action binding only after Configure has added every convention, and only
                // in the process that actually runs.
                RegisterConventions();
            }
            else
            {
                if (_ipcEnabled)
                {
                    // The first process receives these arguments in OnInstanceSignaled.
                    SignalFirstInstance(e.Args.ToList());
                }

                Application.Shutdown();
            }
        }

        /// <summary>
        /// An id that is empty or whitespace turns single-instance mode off, so every process
        /// counts as first. Otherwise the mutex's createdNew flag decides, and only the creating
        /// process opens the IPC server.
        /// </summary>
        protected override void StartRuntime()
        {
            if (string.IsNullOrWhiteSpace(_applicationId))
            {
                _firstInstance = true;
            }
            else
            {
                _singleInstance = new Mutex(true, _applicationId, out _firstInstance);
                if (_firstInstance && _ipcEnabled)
                {
                    RegisterIpcService();
                }
            }

            base.StartRuntime();
        }

        /// <summary>
        /// Closing the mutex lets the next launch become first. The channel is unregistered and the
        /// service disconnected, so the pipe name is free again.
        /// </summary>
        protected override void OnExit(object sender, EventArgs e)
        {
            if (_singleInstance != null)
            {
                _singleInstance.Close();
                _singleInstance = null;
            }

            if (_channel != null)
            {
                ChannelServices.UnregisterChannel(_channel);
                _channel = null;
            }

            if (_service != null)
            {
                RemotingServices.Disconnect(_service);
                _service = null;
            }

            base.OnExit(sender, e);
        }

        protected override object GetInstance(Type service, string key)
        {
            return SimpleContainer.GetInstance(service, key);
        }

        protected override IEnumerable<object> GetAllInstances(Type service)
        {
            return SimpleContainer.GetAllInstances(service);
        }

        protected override void BuildUp(object instance)
        {
            SimpleContainer.BuildUp(instance);
        }

        /// <summary>
        /// Adds this library's own assembly and every module assembly to Caliburn's view and
        /// view-model search.
        /// </summary>
        protected override IEnumerable<Assembly> SelectAssemblies()
        {
            var list = base.SelectAssemblies().ToList();
            var ownedAssembly = typeof(ApplicationBootstrapper).Assembly;
            list.Add(ownedAssembly);
            list.AddRange(ModuleManager.SelectAssemblies());
            return list;
        }

        /// <summary>
        /// Hands dispatcher exceptions to ExceptionHandler, then always marks them handled, so they
        /// do not end the application.
        /// </summary>
        protected override void OnUnhandledException(object sender, System.Windows.Threading.DispatcherUnhandledExceptionEventArgs e)
        {
            ExceptionHandler.OnDispatcherUnhandledException(sender, e);

            if (!e.Handled)
            {
                e.Handled = true;
            }

            base.OnUnhandledException(sender, e);
        }

        /// <summary>
        /// Unobserved task exceptions go to the same handler as dispatcher and AppDomain
        /// exceptions.
        /// </summary>
        private void UnObservedTaskExceptionHandler(object sender, UnobservedTaskExceptionEventArgs e)
        {
            this.ExceptionHandler.HandleException(sender, e.Exception);
        }

        /// <summary>
        /// Returning null means no screen is activated after the root view opens.
        /// </summary>
        protected virtual Screen GetStartupScreen()
        {
            return null;
        }
        /// <summary>
        /// Passed as settings for the root window; an empty object applies nothing.
        /// </summary>
        protected virtual dynamic GetWindowSettings()
        {
            return new ExpandoObject();
        }

        /// <summary>
        /// These dictionaries are merged into Application resources before any module configurator
        /// runs.
        /// </summary>
        protected virtual IEnumerable<ResourceDictionary> OnImportResources()
        {
            yield break;
        }

        /// <summary>
        /// Called through remoting, so it runs on the thread remoting dispatches the call on, which
        /// need not be the UI thread.
        /// </summary>
        protected virtual void OnInstanceSignaled(List<string> arguments)
        {
            // Handle the signal from other instance here.
        }

        /// <summary>
        /// The names combine the id with GetAssemblyName of the calling assembly. If that yields
        /// Shell and the id is App1, the channel is "App1-Shell" and the service is
        /// "Shell.SingleInstance.Service".
        /// </summary>
        protected void EnableSingleInstance(string uniqueId, bool enableIPC = false)
        {
            _applicationId = uniqueId;
            _ipcEnabled = enableIPC;
            if (enableIPC)
            {
                _channelName = $"{_applicationId}-{Assembly.GetCallingAssembly().GetAssemblyName()}";
                _serviceName = $"{Assembly.GetCallingAssembly().GetAssemblyName()}.SingleInstance.Service";
            }
        }

        /// <summary>
        /// Each IConfiguration argument is replaced by the "IConfiguration.&lt;assembly&gt;"
        /// instance for the type's assembly, and is kept when none is registered. Returning null
        /// lets the container construct with the rewritten arguments; an override may return a
        /// ready instance instead.
        /// </summary>
        public virtual object ActivateInstance(Type type, ref object[] args)
        {
            for (var i = 0; i < args.Length; i++)
            {
                if (!args[i].GetType().GetInterfaces().Any(t => t == OverrideConfigType)) continue;
                
                var namedInstance = $"IConfiguration.{type.Assembly.GetAssemblyName()}";
                args[i] = IoC.GetInstance(OverrideConfigType, namedInstance) ?? args[i];
            }

            return null;
        }

        #region Share
        /// <summary>
        /// The default language is "en". ChangeLanguage synchronously updates every tracked view on
        /// the UI thread from that thread's culture, then refreshes menu items if an IMenuService
        /// resolves.
        /// </summary>
        private void CreateLocalizationService()
        {
            var localizationService = new LocalizationService("en")
            {
                ChangeLanguage = () =>
                {
                    System.Windows.Application.Current.Dispatcher.Invoke(() =>
                    {
                        foreach (var view in _views)
                        {
                            view.Language =XmlLanguage.GetLanguage(
                                System.Windows.Application.Current.Dispatcher.Thread.CurrentCulture.IetfLanguageTag);

                            ReloadResources(view);
                        }
                    });

                    IoC.Get<IMenuService>()?.RefreshMenuItems();
                }
            };
            SimpleContainer.RegisterInstance(typeof(ILocalizationService), "LocalizationService", localizationService);
        }

        /// <summary>
        /// Only the first merged dictionary whose Source contains "/Resources/" is replaced. If
        /// none exists, or the service returns null, the view is left unchanged. The new dictionary
        /// is appended at the end, which gives it the highest lookup precedence among merged
        /// dictionaries.
        /// </summary>
        private void ReloadResources(FrameworkElement view)
        {
            var dictionary =
                view.Resources.MergedDictionaries.FirstOrDefault(
                    d => d.Source != null && d.Source.ToString().Contains("/Resources/"));
            if (dictionary == null)
            {
                return;
            }
            var resource = IoC.Get<ILocalizationService>().GetResourceDictionary(view);
            if (resource == null)
            {
                return;
            }

            view.Resources.MergedDictionaries.Remove(dictionary);
            view.Resources.MergedDictionaries.Add(resource);
        }

        /// <summary>
        /// Module types are registered as singletons keyed by their type name. The root
        /// configuration layers appsettings.Development.json over appsettings.json only while a
        /// debugger is attached, with later files overriding earlier keys.
        /// </summary>
        private void LoadModules()
        {
            // All of the modules are singleton.
            foreach (var moduleType in ModuleManager.GetApplicationModules())
            {
                SimpleContainer.RegisterSingleton(moduleType, moduleType.Name, moduleType);
            }

            // Setting
            var configurationBuilder = new ConfigurationBuilder();

            configurationBuilder.AddJsonFile("appsettings.json", optional: true, reloadOnChange: true);
            if (System.Diagnostics.Debugger.IsAttached)
            {
                configurationBuilder.AddJsonFile($"appsettings.Development.json", optional: true, reloadOnChange: true);
            }

            var configuration = configurationBuilder.Build();
            SimpleContainer.RegisterInstance(typeof(IConfiguration), "IConfiguration", configuration);

            ImportResources();

            // Each module assembly gets its own root layered under appsettings.<name>.json. It is
            // kept in settings for the configurators and registered under "IConfiguration.<name>"
            // for ActivateInstance. A second assembly with the same name makes Add throw.
            var settings = new Dictionary<string, IConfigurationRoot>();
            // Setup configuration for every modules
            foreach (var assembly in ModuleManager.SelectAssemblies())
            {
                var assemblyName = assembly.GetAssemblyName();
                var builder = new ConfigurationBuilder();
                builder.AddConfiguration(configuration);
                builder.AddJsonFile($"appsettings.{assemblyName}.json", optional: true, reloadOnChange: true);
                if (System.Diagnostics.Debugger.IsAttached)
                {
                    builder.AddJsonFile($"appsettings.{assemblyName}.Development.json", optional: true, reloadOnChange: true);
                }

                var conf = builder.Build();
                settings.Add(assemblyName, conf);
                SimpleContainer.RegisterInstance(typeof(IConfiguration), $"IConfiguration.{assemblyName}", conf);
            }

            // Each configurator is created with its parameterless constructor and receives its own
            // assembly's configuration, when there is one. Any exception is swallowed, so a
            // failing module skips its remaining steps while the other modules still load.
            foreach (var x in ModuleManager.GetModuleConfigurators())
            {
                try
                {
                    if (Activator.CreateInstance(x) is ModuleConfigurator configurator)
                    {
                        var assemblyName = x.Assembly.GetAssemblyName();
                        if (settings.ContainsKey(assemblyName))
                        {
                            configurator.SetConfiguration(settings[assemblyName]);
                        }
                        configurator.Configure(SimpleContainer);

                        // Import resource dictionaries for this assembly.
                        foreach (var dic in configurator.OnImportResource())
                        {
                            try
                            {
                                System.Windows.Application.Current.Resources.MergedDictionaries.Add(dic);
                            }
                            catch (Exception e)
                            {
                                Console.WriteLine(e);
                            }
                        }
                    }
                }
                catch (Exception)
                {
                    // ignored
                }
            }
        }

        /// <summary>
        /// Scans every type of every assembly in AssemblySource for ViewModelAttribute and keys
        /// each match by its short type name. The first attribute found decides the lifetime;
        /// Singleton defaults to false, which gives a new instance per request.
        /// </summary>
        private void RegisterViewModels()
        {
            foreach (var viewModel in from assembly in AssemblySource.Instance from type in assembly.GetTypes() select new
            {
                Assembly = assembly,
                type
            } into b let attribute = b.type.GetCustomAttributes(typeof(ViewModelAttribute)).FirstOrDefault() as ViewModelAttribute let info = attribute where info != null select new
            {
                Type = b.type, 
                Name = b.type.Name, 
                Singleton = info.Singleton
            })
            {
                if (viewModel.Singleton)
                {
                    SimpleContainer.RegisterSingleton(viewModel.Type, viewModel.Name, viewModel.Type);
                }
                else
                {
                    SimpleContainer.RegisterPerRequest(viewModel.Type, viewModel.Name, viewModel.Type);
                }
            }
        }

        /// <summary>
        /// Wraps the existing view factory. Each created view is tracked, removed on Unloaded and
        /// added again on a later Loaded, and given the UI thread's current culture as its
        /// language.
        /// </summary>
        private void CreateViewLocator()
        {
            var locator = ViewLocator.GetOrCreateViewType;

            ViewLocator.GetOrCreateViewType = vt =>
            {
                var view = locator(vt);

                if (view is FrameworkElement element)
                {
                    _views.Add(element);
                    element.Unloaded += (s, ev) => _views.Remove(s as FrameworkElement);
                    element.Loaded += (s, ev) =>
                    {
                        if (s is FrameworkElement loaded && !_views.Contains(loaded))
                        {
                            _views.Add(loaded);
                        }
                    };
                    element.Language = XmlLanguage.GetLanguage(System.Windows.Application.Current.Dispatcher.Thread.CurrentCulture.IetfLanguageTag);
                }

                return view;
            };
        }

        /// <summary>
        /// A dictionary that fails to merge is written to the console and skipped, so the rest
        /// still load.
        /// </summary>
        private void ImportResources()
        {
            foreach (var dic in this.OnImportResources())
            {
                try
                {
                    System.Windows.Application.Current.Resources.MergedDictionaries.Add(dic);
                }
                catch (Exception e)
                {
                    Console.WriteLine(e);
                }
            }
        }
        #endregion

        #region Share
        private void RegisterIpcService()
        {
            var serverProv = new BinaryServerFormatterSinkProvider()
            {
                TypeFilterLevel = System.Runtime.Serialization.Formatters.TypeFilterLevel.Low
            };
            var props = new Dictionary<string, string>
            {
                ["name"] = _channelName,
                ["portName"] = _channelName,
                ["exclusiveAddressUse"] = "false",
                ["authorizedGroup"] = GetCurrentUserName()
            };

            _channel = new IpcServerChannel(props, serverProv);
            ChannelServices.RegisterChannel(_channel, true);

            _service = new IpcService { SignalInstance = OnInstanceSignaled };
            RemotingServices.Marshal(_service, _serviceName);
        }

        /// <summary>
        /// The identity is disposed once its account name has been read.
        /// </summary>
        private static string GetCurrentUserName()
        {
            using (var identity = WindowsIdentity.GetCurrent())
            {
                return identity.Name;
            }
        }

        /// <summary>
        /// The call goes through a transparent proxy and blocks until the first process's handler
        /// returns. A proxy that does not cast to IpcService sends nothing.
        /// </summary>
        private void SignalFirstInstance(List<string> arguments)
        {
            ChannelServices.RegisterChannel(new IpcClientChannel(), true);

            var uri = $"ipc://{_channelName}/{_serviceName}";

            if (!(RemotingServices.Connect(typeof(IpcService), uri) is IpcService service)) return;
            service.InvokeFirstInstance(arguments);
        }

        /// <summary>
        /// Each element runs every convention in ActionConventions, then the previous binder runs.
        /// The list is read on every call, so conventions added later still apply, but only if the
        /// list was non-empty when this ran.
        /// </summary>
        public virtual void RegisterConventions()
        {
            if (ActionConventions.Count > 0)
            {
                var oldActionBinder = ViewModelBinder.BindActions;
                ViewModelBinder.BindActions = (elements, viewModelType) =>
                {
                    foreach (var element in elements)
                    {
                        foreach (var action in ActionConventions)
                        {
                            action(element, viewModelType);
                        }
                    }

                    return oldActionBinder(elements, viewModelType);
                };
            }
        }

        public void AddActionBindingConvention(Action<FrameworkElement, Type> convention)
        {
            ActionConventions.Add(convention);
        }

        public void RemoveActionBindingConvention(Action<FrameworkElement, Type> convention)
        {
            ActionConventions.Remove(convention);
        }
        #endregion

        #region IPC Service
        /// <summary>
        /// Returning null from InitializeLifetimeService gives an unlimited lease, so the published
        /// object is not collected while the first process runs. Arguments are copied into a List
        /// before the handler runs.
        /// </summary>
        private class IpcService : MarshalByRefObject
        {
            public Action<List<string>> SignalInstance { get; set; }

            public void InvokeFirstInstance(IList<string> args)
            {
                SignalInstance?.Invoke(args.ToList());
            }

            public override object InitializeLifetimeService() { return null; }
        }
        #endregion
    }

    /// <summary>
    /// Requests for T's view are redirected to ApplicationShellViewModel's view, so a shell
    /// subclass reuses the base shell view. After base.Configure, any earlier registration of T,
    /// such as one from RegisterViewModels, is replaced with a singleton keyed by its name.
    /// </summary>
    public class ApplicationBootstrapper<T> : ApplicationBootstrapper where T : ApplicationShellViewModel
    {
        protected override void Configure()
        {
            var viewTypeLocator = ViewLocator.LocateTypeForModelType;
            ViewLocator.LocateTypeForModelType = (vmtype, u, v) =>
            {
                if (vmtype == typeof(T))
                {
                    vmtype = typeof(ApplicationShellViewModel);
                }

                return viewTypeLocator(vmtype, u, v);
            };

            base.Configure();

            var type = typeof(T);
            SimpleContainer.UnregisterHandler<T>();
            SimpleContainer.RegisterSingleton(type, type.Name, type);
        }

        /// <summary>
        /// Only the first process opens the root window for T with GetWindowSettings. It then
        /// publishes an activation event when GetStartupScreen returns a screen.
        /// </summary>
        protected override void OnStartup(object sender, StartupEventArgs e)
        {
            base.OnStartup(sender, e);

            if (IsFistInstance)
            {
                DisplayRootViewFor<T>(GetWindowSettings());
                var screen = GetStartupScreen();
                if (screen != null)
                {
                    new ActivateScreenItemEvent
                    {
                        Screen = screen
                    }.Publish();
                }
            }
        }
    }
}
