/*
 * Finds module assemblies in registered folders and runs the modules' lifecycle. RegisterPath
 * records a folder and pattern, then rebuilds the assembly list from all folders. ActivateModules
 * resolves each ApplicationModule subclass through IoC and tracks it in _activeModules, which
 * DeactivateModules and CanCloseModules use. Modules in folders registered after activation are
 * not activated.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Caliburn.Micro;

namespace Honeywell.Application.Modules
{
    public class ModuleManager : IModuleManager
    {
        private readonly List<ApplicationModule> _activeModules = new List<ApplicationModule>();
        private readonly List<Assembly> _assemblies = new List<Assembly>();

        /// <summary>
        /// Holds one entry per normalized folder path, and each entry keeps every pattern
        /// registered for it, duplicates included.
        /// </summary>
        private readonly List<FolderInfo> _moduleFolders = new List<FolderInfo>();

        class FolderInfo
        {
            public string Location { get; set; }
            public List<string> Patterns { get; set; } = new List<string>();
        }

        public void RegisterPath(string path, string pattern)
        {
            try
            {
                if (!Directory.Exists(path))
                    return;

                // Normalizing to the full path lets relative and absolute forms of one folder
                // share a single entry.
                path = new DirectoryInfo(path).FullName;

                if (string.IsNullOrWhiteSpace(pattern))
                    pattern = "*.*";

                var folder = _moduleFolders.FirstOrDefault(p => p.Location == path);
                if (folder == null) 
                {
                    folder = new FolderInfo {Location = path};
                    _moduleFolders.Add(folder);
                }

                folder.Patterns.Add(pattern);
                // Rescans every registered folder, since ScanForModules clears the assembly list
                // first; any exception from the rescan is swallowed below.
                ScanForModules();
            }
            catch (Exception)
            {

            } 
        }

        /// <summary>
        ///     啟動模組.
        /// </summary>
        public void ActivateModules()
        {
            foreach (var type in GetApplicationModules())
            {
                // The type name is the IoC key; a null or non-ApplicationModule result is skipped
                // by ActivateModule.
                ActivateModule(IoC.GetInstance(type, type.Name) as ApplicationModule);
            }
        }

        /// <summary>
        ///     停止模組.
        /// </summary>
        public void DeactivateModules()
        {
            // Iterates a copy because DeactivateModule removes from _activeModules, and changing a
            // List during foreach throws.
            foreach (var module in _activeModules.ToList())
            {
                DeactivateModule(module);
            }
        }

        /// <summary>
        ///     Can close when all modules can be closed.
        /// </summary>
        public bool CanCloseModules()
        {
            // With no active modules this returns true.
            return _activeModules.TrueForAll(m => m.CanClose());
        }

        public IEnumerable<Assembly> SelectAssemblies()
        {
            return _assemblies;
        }
        public IEnumerable<ApplicationModule> GetActiveApplicationModules()
        {
            return this._activeModules;
        }
        /// <summary>
        /// IsSubclassOf excludes ApplicationModule itself; GetTypes also returns non-public types,
        /// unlike the exported-type check at load.
        /// </summary>
        public IEnumerable<Type> GetApplicationModules()
        {
            return from assembly in SelectAssemblies()
                   from type in assembly.GetTypes()
                   where type.IsSubclassOf(typeof(ApplicationModule))
                   select type;
        }
        public IEnumerable<Type> GetModuleConfigurators()
        {
            return from assembly in SelectAssemblies()
                   from type in assembly.GetTypes()
                   where type.IsSubclassOf(typeof(ModuleConfigurator))
                   select type;
        }
     

        private void ActivateModule(ApplicationModule module)
        {
            if (module == null) return;

            module.Activate();
            this._activeModules.Add(module);
        }

        private void DeactivateModule(ApplicationModule module)
        {
            if (module == null) return;

            module.Deactivate();
            this._activeModules.Remove(module);
        }

        private void ScanForModules()
        {            
            _assemblies.Clear();
            
            foreach (var file in from info in _moduleFolders
                                 from pattern in info.Patterns
                                 from @file in Directory.EnumerateFiles(info.Location, pattern)
                                 select @file)
            {
                LoadModuleAssembly(file);
            }
        }

        private void LoadModuleAssembly(string module)
        {
            try
            {
                // Files that are not .NET assemblies, such as those matched by *.*, throw here and
                // are ignored by the catch.
                var assembly = Assembly.LoadFrom(module);
                // Only assemblies with a public ApplicationModule or ModuleConfigurator subclass
                // are kept; the Contains check keeps one assembly from being listed twice when
                // patterns overlap.
                if (!_assemblies.Contains(assembly) && assembly.GetExportedTypes().Any(t => t.IsSubclassOf(typeof(ApplicationModule)) || t.IsSubclassOf(typeof(ModuleConfigurator))))
                {
                    _assemblies.Add(assembly);
                }
            }
            catch
            {

            }
        }
    }
}
