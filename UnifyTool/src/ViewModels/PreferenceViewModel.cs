using System.Collections.Generic;
using System.Configuration;
using Caliburn.Micro;
using Honeywell.Application;
using Honeywell.Application.Core;
using Honeywell.Application.ViewModels;
using UnifyTool.ViewModels;

namespace UnifiedTool.ViewModels
{
    /// <summary>
    /// The Preferences dialog the caption bar opens: the shell's language and splash settings,
    /// saved to the program's config. The language is applied at once, the splash at the next
    /// start.
    /// </summary>
    [ViewModel]
    public class PreferenceViewModel : CustomDialogBase
    {
        /// <summary>
        /// In LanguageIndex order: 0 EN, 1 TC, 2 ZH.
        /// </summary>
        public List<string> Languages { get; } = new List<string> { "English", "繁體中文", "简体中文" };

        public int LanguageIndex { get; set; }

        public bool ShowSplash { get; set; }

        public PreferenceViewModel()
        {
            int index;
            bool showSplash;
            int.TryParse(ConfigurationManager.AppSettings[ShellViewModel.SHOW_LANGUAGE_INDEX], out index);
            bool.TryParse(ConfigurationManager.AppSettings[ShellViewModel.SHOW_SPLASH_FLAG], out showSplash);
            LanguageIndex = index;
            ShowSplash = showSplash;
        }

        public void OK()
        {
            Configuration cfg = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
            cfg.AppSettings.Settings[ShellViewModel.SHOW_LANGUAGE_INDEX].Value = LanguageIndex.ToString();
            cfg.AppSettings.Settings[ShellViewModel.SHOW_SPLASH_FLAG].Value = ShowSplash.ToString().ToLower();
            cfg.Save(ConfigurationSaveMode.Modified);
            ConfigurationManager.RefreshSection("appSettings");

            ShellViewModel shell = IoC.Get<ShellViewModel>();
            shell.LoadLanguageFile(LanguageIndex.ToString());
            shell.ChangeLanguage();
            SetDialogResult(DialogResult.OK);
        }

        public void Cancel()
        {
            SetDialogResult(DialogResult.Cancel);
        }
    }
}
