/*
 * Base for per-module setup: a subclass registers its services in the Caliburn.Micro container and
 * may return resource dictionaries to import. Configuration is set only through the internal
 * SetConfiguration, so it stays null until that call.
 */
using System.Collections.Generic;
using System.Windows;
using Caliburn.Micro;
using Microsoft.Extensions.Configuration;

namespace Honeywell.Application.Modules
{
    /// <summary>
    ///     設定相關
    /// </summary>
    public abstract class ModuleConfigurator
    {
        /// <summary>
        ///     Gets configuration.
        /// </summary>
        protected IConfiguration Configuration
        {
            get;
            private set;
        }

        internal void SetConfiguration(IConfiguration configuration)
        {
            this.Configuration = configuration;
        }

        public abstract void Configure(SimpleContainer container);

        /// <summary>
        ///     Import application resource.
        /// </summary>
        public virtual IEnumerable<ResourceDictionary> OnImportResource()
        {
            // By default no resource dictionaries are returned.
            yield break;
        }
    }
}
