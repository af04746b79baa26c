using Honeywell.Application.Core;
using Honeywell.Application.ViewModels;

namespace UnifiedTool.ViewModels
{
    /// <summary>
    /// The Preferences dialog the caption bar opens.
    /// </summary>
    [ViewModel]
    public class PreferenceViewModel : CustomDialogBase
    {
    }
}
