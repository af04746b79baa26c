/*
 * Hosts two MotionRegionViewModel sub-views as tabs for one device: tab 0 uses the CellMotion view
 * type, and any other index uses the Video type. Both sub-views share the device and send dialog
 * results through this object, which passes them on to its own DialogParent. Changing
 * SelectedTabIndex sets bisexit on both sub-views and then calls OnShowView on the chosen one.
 * Unloading the control sets the same flags and stops live play on the device.
 */
using Caliburn.Micro;
using DeviceCLR;
using Honeywell.Application;
using Honeywell.Application.Core;
using Honeywell.Application.Interfaces;
using System.Windows;
using System.Windows.Controls;
using UnifyTool.Module.BasicSetting;

namespace UnifyTool.Module.Configuration.ViewModels
{
    /// <summary>
    /// 顶部的TabView对象如下：
    /// -------|------------|------------|
    ///        |Motion      |smart       |
    /// --------------------|------------|
    ///                    
    /// </summary>
    [ViewModel]
    public class MotionRegionTabViewModel : Screen, IDialogScreen, IDialogParentScreen
    {

        public Device CurrentDevice;

        public IDialogParentScreen DialogParent { get; set; }

        private int _selectedTabIndex;

        private MotionRegionViewModel _motionDetectionView;

        private MotionRegionViewModel _smartMotionView;

        public int SelectedTabIndex
        {
            get { return _selectedTabIndex; }
            set
            {
                _selectedTabIndex = value;

                // Any index other than 0 picks the smart-motion view, so 1 and 2 both show it.
                MotionRegionViewModel selectedModuleView = _selectedTabIndex == 0 ? _motionDetectionView : _smartMotionView;

                // Both views are flagged before the chosen one's OnShowView runs. The setter uses
                // both views, so neither may be null when it is called.
                _motionDetectionView.bisexit = true;
                _smartMotionView.bisexit = true;

                selectedModuleView.OnShowView();
            }
        }

        public MotionRegionViewModel MotionDetectionView
        {
            get { return _motionDetectionView; }
        }

        public MotionRegionViewModel SmartMotionView
        {
            get { return _smartMotionView; }
        }

        /// <summary>
        /// Both sub-views use this object as their DialogParent, so their results pass through
        /// here. DialogParent must be set before this is called, or it throws
        /// NullReferenceException.
        /// </summary>
        public void SetDialogResult(DialogResult result)
        {
            DialogParent.SetDialogResult(result);
        }


        public MotionRegionTabViewModel(Device device)
        {
            _motionDetectionView = new MotionRegionViewModel();
            _smartMotionView = new MotionRegionViewModel();
            CurrentDevice = device;

            MotionDetectionView.CurrentDevice = device;
            SmartMotionView.CurrentDevice = device;
            // The motion-detection view reads and writes the cell motion rules, the smart-motion
            // view the rules of its token.
            _motionDetectionView.ViewType = MotionRegionType.CellMotion;
            _smartMotionView.ViewType = MotionRegionType.Video;
            _motionDetectionView.IsTabSubView = true;
            _smartMotionView.IsTabSubView = true;
            _motionDetectionView.DialogParent = this;
            _smartMotionView.DialogParent = this;
            // This must stay after both views are created, because the setter uses both of them.
            // It makes the motion-detection tab the one shown first.
            SelectedTabIndex = 0;
        }

        public void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            // Nothing happens when no device was given. Otherwise both flags are set and
            // StopPlayLiveVm(0) is called.
            if (null != CurrentDevice)
            {
                _smartMotionView.bisexit = true;
                _motionDetectionView.bisexit = true;
                CurrentDevice.StopPlayLiveVm(0);
            }


        }
    }
}
