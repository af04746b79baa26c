/*
 * Starts the application with ShellViewModel as its shell. Module assemblies matching
 * UnifyTool.Module.*.dll in the working folder are registered, and an icon resource dictionary is
 * supplied as the application's imported resources.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using Honeywell.Application;
using Honeywell.Application.Core;
using UnifyTool.ViewModels;

namespace UnifyTool.Core
{
    public class Bootstrapper : ApplicationBootstrapper<ShellViewModel>
    {
        protected override void StartRuntime()
        {
            // Registration comes before base.StartRuntime so the runtime can find these modules
            // when it starts.
            ModuleManager.RegisterPath(".", "UnifyTool.Module.*.dll");
            base.StartRuntime();
        }

        protected override IEnumerable<ResourceDictionary> OnImportResources()
        {
            //Style Icon Loader Sample
            ResourceDictionary Icons = new ResourceDictionary();
            string url = "/Honeywell.Style;component/Resources/Icons.xaml";
            Icons.Source = new Uri(url, UriKind.Relative);
            yield return Icons;
            //Style Icon Loader Sample End
        }
    }
}
