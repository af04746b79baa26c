/*
 * Hosts two motion-region tab view models for one device, one built with
 * MotionRegionType.CellMotion and one with MotionRegionType.Motion. It acts as their dialog
 * parent, so dialog results they send pass on to this screen's own DialogParent. Changing the tab
 * unloads both children and then makes sure the chosen one has a channel index selected. When the
 * control unloads, live play on the device is stopped.
 */
using System.Windows;
using Honeywell.Application.Interfaces;
using Honeywell.Application.Trace;
using Honeywell.Application;
using Honeywell.Application.Core;
using Honeywell.Application.Services;
using UnifyTool.Module.BasicSetting;
using System.Resources;
using Honeywell.Application.Manager;
using Honeywell.Application.Commands;
using DeviceCLR;
using Honeywell.Utility;
using UnifyTool.Module.BasicSetting.Data;
using UnifyTool.Module.BasicSetting.Log;
using UnifyTool.Module.Configuration.Views;
using UnifyTool.Module.BasicSetting.Commands;
using Honeywell.Application.Collections;
using UnifyTool.Module.BasicSetting.Setting;
using System.Windows.Media.Effects;
using Honeywell.Application.CaliburnMicroHelper;
using Caliburn.Micro;
using Honeywell.Utility.MultLanguage;
using UnifyTool.Module.Maintenance;
using DeviceManager.CLR;

namespace UnifyTool.Module.Configuration.ViewModels
{
    [ViewModel]
    public class MotionRegionTabViewModel : Screen, IDialogScreen, IDialogParentScreen
    {
        /// <summary>
        /// Device passed to the constructor; it is also handed to both child tabs and used to stop
        /// live play on unload.
        /// </summary>
        public Device CurrentDevice;

        public IDialogParentScreen DialogParent { get; set; }

        private int _selectedTabIndex;

        /// <summary>
        /// Index 0 selects the motion-detection (CellMotion) child; any other value selects the
        /// smart-motion (Motion) child.
        /// </summary>
        public int SelectedTabIndex
        {
            get { return _selectedTabIndex; }
            set
            {
                _selectedTabIndex = value;
                // Both children are unloaded first, whichever one was showing, so that only the
                // chosen one is set up again below.
                _motionDetectionView.OnUnload();
                _smartMotionView.OnUnload();
                MotionRegionMultiChTabViewModel choice = _selectedTabIndex == 0 ? _motionDetectionView : _smartMotionView;

                // -1 means the child has no channel selected yet, so the first one is chosen;
                // otherwise the current index is assigned back to itself so the child's setter
                // runs again after OnUnload.
                if (choice.SelectedIndex == -1)
                {
                    choice.SelectedIndex = 0;
                }
                else
                {
                    choice.SelectedIndex = choice.SelectedIndex;
                }
            }
        }

        private MotionRegionMultiChTabViewModel _motionDetectionView;

        public MotionRegionMultiChTabViewModel MotionDetectionView
        {
            get { return _motionDetectionView; }
        }

        private MotionRegionMultiChTabViewModel _smartMotionView;

        public MotionRegionMultiChTabViewModel SmartMotionView
        {
            get { return _smartMotionView; }
        }

        public void SetDialogResult(DialogResult result)
        {
            DialogParent.SetDialogResult(result);
        }

        /// <summary>
        /// SelectedTabIndex is set last because its setter calls OnUnload on both children, so both
        /// must already exist; it leaves the motion-detection tab selected.
        /// </summary>
        public MotionRegionTabViewModel(Device device)
        {
            _motionDetectionView = new MotionRegionMultiChTabViewModel(device, MotionRegionType.CellMotion);
            _smartMotionView = new MotionRegionMultiChTabViewModel(device, MotionRegionType.Motion);
            CurrentDevice = device;
            MotionDetectionView.CurrentDevice = device;
            SmartMotionView.CurrentDevice = device;
            // The children report dialog results through this screen, which forwards them to its
            // own DialogParent.
            _motionDetectionView.DialogParent = this;
            _smartMotionView.DialogParent = this;
            SelectedTabIndex = 0;
        }

        /// <summary>
        /// Passes 0 to StopPlayLiveVm; with no device nothing is stopped.
        /// </summary>
        public void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            if (CurrentDevice != null)
            {
                CurrentDevice.StopPlayLiveVm(0);
            }
        }
    }
}
