/*
 * Checks how ModuleManager finds module assemblies by file pattern, loads them, builds their
 * ApplicationModule types through IoC.GetInstance, and activates, deactivates and asks them to
 * close. The test assembly is copied under a matching file name, so the nested SampleModule and
 * BusyModule below are the modules it finds. Both log their activation into a list they share with
 * the test.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Caliburn.Micro;
using Honeywell.Application.Modules;
using Xunit;

namespace UnifyTool.Tests
{
    [Collection("IoC")]
    public class ModuleManagerTests
    {
        /// <summary>
        /// The log list is passed in through the IoC factory in the first test, which lets the test
        /// see the calls the manager makes.
        /// </summary>
        public class SampleModule : ApplicationModule
        {
            private readonly List<string> _log;

            public SampleModule(List<string> log)
            {
                _log = log;
            }

            public override void Activate()
            {
                _log.Add(GetType().Name + " on");
            }

            public override void Deactivate()
            {
                _log.Add(GetType().Name + " off");
            }
        }

        /// <summary>
        /// CanClose always returns false here, so any CanCloseModules call that still asks this
        /// module returns false.
        /// </summary>
        public class BusyModule : SampleModule
        {
            public BusyModule(List<string> log) : base(log)
            {
            }

            public override bool CanClose()
            {
                return false;
            }
        }

        [Fact]
        public void ModulesOfMatchingAssembliesAreFoundActivatedAndAskedToClose()
        {
            var folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            var assembly = typeof(ModuleManagerTests).Assembly.Location;
            File.Copy(assembly, Path.Combine(folder, "UnifyTool.Module.Sample.dll"));
            File.Copy(assembly, Path.Combine(folder, "Other.dll"));
            File.WriteAllText(Path.Combine(folder, "UnifyTool.Module.Broken.dll"), "not an assembly");
            var log = new List<string>();
            // Modules are built only when the requested key equals the type name, and each one
            // gets the shared log. This replaces a static hook, which is why the class is in the
            // "IoC" collection.
            IoC.GetInstance = (type, key) => key == type.Name ? Activator.CreateInstance(type, log) : null;

            var manager = new ModuleManager();
            // A folder that does not exist is registered first, and it must not stop the real
            // folder from being used.
            manager.RegisterPath(Path.Combine(folder, "missing"), "UnifyTool.Module.*.dll");
            manager.RegisterPath(folder, "UnifyTool.Module.*.dll");

            // Other.dll does not match the pattern and the Broken file cannot be loaded, so only
            // the Sample copy is selected.
            Assert.Single(manager.SelectAssemblies());
            Assert.Equal(new[] { "BusyModule", "SampleModule" }, manager.GetApplicationModules().Select(t => t.Name).OrderBy(n => n));

            manager.ActivateModules();
            Assert.Equal(new[] { "BusyModule on", "SampleModule on" }, log.OrderBy(l => l));
            // BusyModule refuses to close while it is active.
            Assert.False(manager.CanCloseModules());

            manager.DeactivateModules();
            Assert.Equal(4, log.Count);
            // After deactivation the result is true, even though BusyModule.CanClose still returns
            // false, so deactivated modules are no longer asked.
            Assert.True(manager.CanCloseModules());
            Directory.Delete(folder, true);
        }

        [Fact]
        public void AModuleFileMatchedTwiceIsLoadedOnce()
        {
            var folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            File.Copy(typeof(ModuleManagerTests).Assembly.Location, Path.Combine(folder, "UnifyTool.Module.Sample.dll"));

            var manager = new ModuleManager();
            manager.RegisterPath(folder, "UnifyTool.Module.*.dll");
            // Registering the same folder and pattern twice matches the same file twice, and it is
            // still loaded only once.
            manager.RegisterPath(folder, "UnifyTool.Module.*.dll");

            Assert.Single(manager.SelectAssemblies());
            Directory.Delete(folder, true);
        }
    }
}
