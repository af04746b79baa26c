using System;
using System.Linq;
using System.Windows;
using Honeywell.Style.Interfaces;
using System.Collections.Generic;

namespace Honeywell.Style.Services
{
    /// <summary>
    /// default theme manager for switching theme resource dictionaries
    /// </summary>
    public class ThemeManager : IThemeManager
    {
        #region Static Variables and Properties

        #region Available Themes

        /// <summary>
        /// Theme definition for light theme
        /// </summary>
        public const string LightTheme = "ThemeLight.xaml";

        /// <summary>
        /// Theme definition for dark theme
        /// </summary>
        public const string DarkTheme = "ThemeDark.xaml";

        #endregion


        /// <summary>
        /// Component resource name for selected theme
        /// </summary>
        public string SelectedTheme { get; private set; }

        /// <summary>
        /// Collection of custom resources
        /// </summary>
        public List<ResourceDictionary> ResourceList { get; set; } = new List<ResourceDictionary>();

        /// <summary>
        /// Theme dictionary added by the last SelectTheme; its Source is null, so it is removed by reference
        /// </summary>
        private ResourceDictionary _themeResource;

        #endregion

        #region Constructor

        /// <summary>
        /// Initialize a new instance of <see cref="ThemeManager"/>
        /// </summary>
        public ThemeManager()
        {
            // Starts as the light theme name without loading it. The first SelectTheme call
            // removes whatever is registered under this name before adding the chosen dictionary.
            SelectedTheme = LightTheme;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Trigger a theme change
        /// </summary>
        /// <param name="themeName">Theme to change to; use one of the static constants on this class</param>
        public void SelectTheme(string themeName)
        {
            // A null, empty or blank name leaves the current theme and the custom resources
            // exactly as they are.
            if (string.IsNullOrWhiteSpace(themeName))
            {
                return;
            }

            // The name is joined onto the Themes folder of this assembly, so it must be a file
            // name such as LightTheme or DarkTheme. If the component is not a ResourceDictionary,
            // the current theme is kept.
            if (Application.LoadComponent(new Uri($"/Honeywell.Style;component/Themes/{themeName}", UriKind.Relative)) is ResourceDictionary newResource)
            {
                // The old theme is removed before SelectedTheme changes, because RemoveResource
                // looks it up by the previous name. A theme added here has no Source, so it is
                // removed by reference.
                RemoveResource(SelectedTheme);
                Application.Current.Resources.MergedDictionaries.Remove(_themeResource);
                SelectedTheme = themeName;
                _themeResource = newResource;
                Application.Current.Resources.MergedDictionaries.Add(newResource);
            }
            
            // Custom dictionaries are removed and added again so they follow the newly added theme
            // in the merged list. That way their keys win over the theme's keys in lookups.
            foreach (var resource in ResourceList)
            {
                Application.Current.Resources.MergedDictionaries.Remove(resource);
                Application.Current.Resources.MergedDictionaries.Add(resource);
            }
        }

        /// <summary>
        /// Adds resource to collection
        /// </summary>
        /// <param name="resource">ResourceDictionary instance</param>
        public void AddResource(ResourceDictionary resource)
        {
            // The dictionary is tracked in ResourceList so SelectTheme can move it after each
            // theme switch.
            ResourceList.Add(resource);
            Application.Current.Resources.MergedDictionaries.Add(resource);
        }

        /// <summary>
        /// Adds resource to collection
        /// </summary>
        /// <param name="uri">Uri of resource</param>
        public void AddResource(Uri uri)
        {
            // If the component at the uri is not a ResourceDictionary, this yields null, and null
            // is then added to both lists.
            var newResource = Application.LoadComponent(uri) as ResourceDictionary;
            ResourceList.Add(newResource);
            Application.Current.Resources.MergedDictionaries.Add(newResource);
        }

        /// <summary>
        /// Removes Resource Dictionary
        /// </summary>
        /// <param name="resourceName">Resource Dictionary to be removed</param>
        private void RemoveResource(string resourceName)
        {
            // The lookup matches on the Source of each merged dictionary, so only a dictionary
            // whose Source equals this absolute pack uri is removed.
            Uri resourcesUri = new Uri("pack://application:,,,/Honeywell.Style;component/Themes/" + resourceName, UriKind.Absolute);
            var resourceToRemove = Application.Current.Resources.MergedDictionaries.FirstOrDefault(t => resourcesUri.Equals(t.Source));

            // A missing match is not an error; nothing is removed.
            if (resourceToRemove != null)
            {
                Application.Current.Resources.MergedDictionaries.Remove(resourceToRemove);
            }
        }

        #endregion
    }
}
