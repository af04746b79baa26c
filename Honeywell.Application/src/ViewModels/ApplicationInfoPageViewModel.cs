using Caliburn.Micro;

namespace Honeywell.Application.ViewModels
{
    /// <summary>
    /// One page of ApplicationInfoViewModel, listed by its DisplayName.
    /// </summary>
    public class ApplicationInfoPageViewModel : Screen
    {
    }
}
