/*
 * Shows the selected, logged-in devices of one model and opens a settings dialog per camera. The
 * constructor stores the model name in Names, which filters DeviceList.devList each time the
 * expander opens. Expanding builds fresh Device copies, loading a device's profile first if it has
 * none, and sets them as the grid's ItemsSource. A row's setup button builds a
 * DeviceMultisensorViewModel for that row's camera and shows it through the IoC-resolved dialog
 * manager.
 */
using Caliburn.Micro;
using Honeywell.Application.Interfaces;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Input;
using UnifyTool.Module.BasicSetting.Data;
using UnifyTool.Module.BasicSetting.Log;
using UnifyTool.Module.BasicSetting.ViewModels;

namespace UnifyTool.Module.BasicSetting.Views
{
    /// <summary>
    /// DeviceGroupViewMultisensor.xaml 的交互逻辑
    /// </summary>
    public partial class DeviceGroupViewMultisensor : UserControl
    {

        #region Property
        /// <summary>
        /// 0:Exper隐藏
        /// 1：Exper有内容
        /// 2：Exper无内容隐藏
        /// </summary>
        public delegate void RoutedEventHandler(int state);

        public string Names { get; set; }


        #endregion

        #region NotifyPropertyChanged


        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Raises PropertyChanged with the given name. The DevcList setter calls it.
        /// </summary>
        private void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;

            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        private List<Device> devcList = new List<Device>();

        public List<Device> DevcList
        {
            get { return devcList; }
            set
            {
                devcList = value;
                OnPropertyChanged("DevcList");
            }
        }
        #endregion
        public DeviceGroupViewMultisensor(string Name)
        {
            InitializeComponent();

            Names = Name;
        }

        private void imgSetup_MouseDown(object sender, MouseButtonEventArgs e)
        {
        }

        private void Exper_Expanded(object sender, RoutedEventArgs e)
        {
            List<Device> devcListLocal = new List<Device>();
            // Model must equal Names exactly. Then only devices that are both selected and logged
            // in are kept.
            foreach (Device devc in DeviceList.devList.FindAll(x => x.Model.Equals(Names)))
            {
                if (devc.IsSelected && devc.Logined)
                {
                    if (devc.VideoProfileCurr == null)
                    {
                        // The profile is only fetched when the device has none, so expanding again
                        // does not fetch it again.
                        devc.GetProfile();
                    }
                    // The grid gets new Device objects carrying these fields. Properties not
                    // copied here keep their defaults.
                    Device deviceNew = new Device();
                    deviceNew.ID = devc.ID;
                    deviceNew.Guid = devc.Guid;
                    deviceNew.Model = devc.Model;
                    deviceNew.IsHoneywill = devc.IsHoneywill;
                    deviceNew.IpAddr = devc.IpAddr;
                    deviceNew.MacAddr = devc.MacAddr;
                    deviceNew.Version = devc.Version;
                    deviceNew.Status = devc.Status;
                    deviceNew.IsFactoryDefault = devc.IsFactoryDefault;
                    deviceNew.Logined = devc.Logined;
                    deviceNew.HostName = devc.HostName;
                    deviceNew.FirmwareVersion = devc.FirmwareVersion;
                    deviceNew.VideoProfileCurr = devc.VideoProfileCurr;
                    devcListLocal.Add(deviceNew);
                }
            }

            // The list is rebuilt on every expansion, so it follows the current selection and
            // login state.
            DataShow.ItemsSource = devcListLocal;
        }

        public event RoutedEventHandler Hidden;

        private void OpenSetup_Click(object sender, RoutedEventArgs e)
        {
            // Tag is bound to the row's MacAddrUpper, the camera the dialog looks up; each click
            // builds a fresh view model.
            string mac = ((Button)sender).Tag.ToString();

            // The dialog manager is resolved from the IoC container on each click.
            IDialogManager windowManager = IoC.Get<IDialogManager>();
            DeviceMultisensorViewModel bsVm = new DeviceMultisensorViewModel(mac);
            // The dialog title comes from the dynamic resource "VideoStRes".
            windowManager.ShowCustomDialog(LogInterface.GetDynamicResByKey("VideoStRes"), bsVm);
        }
    }
}
