/*
 * A Screen view model with an empty constructor and empty notification handlers, so banner-detail
 * and close requests sent to it change nothing.
 */
using Caliburn.Micro;
using Honeywell.Application;
using Honeywell.Application.Core;
using Honeywell.Application.Interfaces;
using System.Windows;
using System.Windows.Controls;
using UnifyTool.Module.BasicSetting;
using UnifyTool.Module.BasicSetting.Log;
using DeviceCLR;
using UnifyTool.Module.BasicSetting.Data;

namespace UnifyTool.Module.Security.ViewModels
{
    [ViewModelAttribute]
    public class DeviceFilterSecurityViewModel : Screen, Honeywell.Style.Interfaces.INotificationMessage
    {
        public DeviceFilterSecurityViewModel()
        {
        }

        /// <summary>
        /// Both interface methods ignore their argument.
        /// </summary>
        public void ShowBannerDetail(Honeywell.Style.UiModel.NotificationMessage info)
        {
        }

        public void CloseNotification(Honeywell.Style.UiModel.NotificationMessage info)
        {
        }
    }
}
