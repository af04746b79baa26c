using System.Windows;

namespace Honeywell.Application.Interfaces
{
    /// <summary>
    /// The localized resource dictionary of a view.
    /// </summary>
    public interface ILocalizationService
    {
        ResourceDictionary GetResourceDictionary(FrameworkElement view);
    }
}
