using Caliburn.Micro;

namespace Honeywell.Application.ViewModels
{
    /// <summary>
    /// Help area of the shell; a derived shell can supply its own through GetHelpViewModel.
    /// </summary>
    public class ApplicationHelpViewModel : Screen
    {
    }
}
