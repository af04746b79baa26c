using System.Windows;

namespace Honeywell.Application.Interfaces
{
    /// <summary>
    /// Current UI language and the localized resource dictionary of a view.
    /// </summary>
    public interface ILocalizationService
    {
        string GetLanguage();

        void SwitchLanguage(string language);

        ResourceDictionary GetResourceDictionary(FrameworkElement view);
    }
}
