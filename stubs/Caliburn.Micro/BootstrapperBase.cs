// Replaces Caliburn.Micro 3.x for this project, because that package is not available.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Threading;

namespace Caliburn.Micro
{
    /// <summary>
    /// Starts the framework: Initialize runs StartRuntime, which fills AssemblySource from
    /// SelectAssemblies, runs Configure and points IoC at GetInstance.
    /// With useApplication, the running Application's Startup, Exit and unhandled dispatcher
    /// exceptions go to OnStartup, OnExit and OnUnhandledException.
    /// </summary>
    public abstract class BootstrapperBase
    {
        private readonly bool _useApplication;
        private bool _isInitialized;

        protected BootstrapperBase(bool useApplication = true)
        {
            _useApplication = useApplication;
        }

        protected System.Windows.Application Application { get; private set; }

        protected void Initialize()
        {
            if (_isInitialized)
                return;
            _isInitialized = true;

            if (_useApplication && System.Windows.Application.Current != null)
            {
                Application = System.Windows.Application.Current;
                Application.Startup += OnStartup;
                Application.Exit += OnExit;
                Application.DispatcherUnhandledException += OnUnhandledException;
            }

            StartRuntime();
        }

        protected virtual void StartRuntime()
        {
            AssemblySource.Instance.Clear();
            AssemblySource.Instance.AddRange(SelectAssemblies().Where(a => a != null).Distinct());

            Configure();

            IoC.GetInstance = GetInstance;
        }

        protected virtual void Configure()
        {
        }

        protected virtual IEnumerable<Assembly> SelectAssemblies()
        {
            return new[] { Assembly.GetEntryAssembly() };
        }

        protected virtual object GetInstance(Type service, string key)
        {
            return null;
        }

        protected virtual IEnumerable<object> GetAllInstances(Type service)
        {
            return Enumerable.Empty<object>();
        }

        protected virtual void BuildUp(object instance)
        {
        }

        protected virtual void OnStartup(object sender, StartupEventArgs e)
        {
        }

        protected virtual void OnExit(object sender, EventArgs e)
        {
        }

        protected virtual void OnUnhandledException(object sender, DispatcherUnhandledExceptionEventArgs e)
        {
        }

        /// <summary>
        /// Shows the view model of that type (from IoC) as the main window, the settings applied to
        /// the window's properties of the same names.
        /// </summary>
        protected void DisplayRootViewFor<TViewModel>(IDictionary<string, object> settings = null)
        {
            var window = WindowManager.CreateWindow(IoC.GetInstance(typeof(TViewModel), null), false, null, settings);
            if (Application != null)
                Application.MainWindow = window;
            window.Show();
        }
    }
}
