/*
 * Holds the application culture and locates localized resource dictionaries for views.
 * SwitchLanguage sets the culture on the WPF dispatcher thread and as the default for new threads,
 * then invokes ChangeLanguage so listeners can reload text. GetResourceDictionary builds a pack
 * URI to a view's first merged dictionary inside that view's own assembly.
 */
using System;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Windows;
using Caliburn.Micro;
using Honeywell.Application.Interfaces;

namespace Honeywell.Application.Services
{
    public class LocalizationService : ILocalizationService
    {
        public const string DefaultLanguage = "en-US";

        #region private members

        private readonly ILog _logger;

        #endregion

        #region public properties

        public string CurrentLangauge { get; set; }
        /// <summary>
        /// Starts as a no-op so the constructor's first switch has something to invoke.
        /// </summary>
        public Action ChangeLanguage { get; set; }

        #endregion
        
        #region ctor

        public LocalizationService(string language = null)
        {
            _logger = LogManager.GetLog(typeof(LocalizationService));
            ChangeLanguage = () => { };
            // CurrentLangauge is still null here, so the first switch always applies a culture,
            // using en-US for a null or blank argument.
            SwitchLanguage(language);
        }

        #endregion

        #region public methods

        public string GetLanguage()
        {
            return CurrentLangauge;
        }

        public void SwitchLanguage(string language)
        {
            _logger.Info("New language : "+language);
            if (string.IsNullOrWhiteSpace(language)) language = DefaultLanguage;

            // Switching to the current language returns before ChangeLanguage, so listeners are
            // not called again.
            if(CurrentLangauge != null && CurrentLangauge.Equals(language)) return;

            CurrentLangauge = language;
            var dic = new CultureInfo(CurrentLangauge);
            System.Windows.Application.Current.Dispatcher.Thread.CurrentCulture = dic;
            System.Windows.Application.Current.Dispatcher.Thread.CurrentUICulture = dic;
            CultureInfo.DefaultThreadCurrentCulture = System.Windows.Application.Current.Dispatcher.Thread.CurrentCulture;
            CultureInfo.DefaultThreadCurrentUICulture = System.Windows.Application.Current.Dispatcher.Thread.CurrentCulture;

            ChangeLanguage?.Invoke();
        }

        public ResourceDictionary GetResourceDictionary(FrameworkElement view)
        {
            var dictUri = GetResourceDictionaryUri(view);
            return new ResourceDictionary { Source = dictUri };
        }

        #endregion

        #region private methods

        private Uri GetResourceDictionaryUri(FrameworkElement view)
        {
            var viewAssembly = view.GetType().Assembly;
            var dictFileName = view.Resources.MergedDictionaries[0].Source.ToString().TrimStart(new []{'.'});
            return new Uri("pack://application:,,,/" + Path.GetFileNameWithoutExtension(viewAssembly.CodeBase) + ";component" + dictFileName);
        }
        #endregion
    }
}
