using Honeywell.Application.Core;
using UnifyTool.Module.BasicSetting.ViewModels;

namespace UnifyTool.Module.CameraManage.ViewModels
{
    /// <summary>
    /// The Camera Manager page (menu 0001): the camera list and its actions of the Basic Setup
    /// page, shown in CameraManageView, whose buttons are named after them.
    /// </summary>
    [ViewModel]
    public class CameraManageViewModel : BasicSettingViewModel
    {
    }
}
