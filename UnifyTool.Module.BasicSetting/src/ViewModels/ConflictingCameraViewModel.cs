/*
 * A dialog view model that lists conflicting cameras, lets the user mark cameras as removed or
 * undo that mark, and on save deletes the marked cameras from the shared device list. It works on
 * two static lists, DeviceList.ResolvedevList and DeviceList.devList, and shows ResolvedevList
 * through m_ConflictingCameraData, which is bound to the view's libResult. OnViewLoaded binds the
 * data, OnLoaded fills it, Remove toggles entries, and Save or Cancel reports the outcome to
 * DialogParent.
 */
using Honeywell.Application;
using Honeywell.Application.Core;
using Honeywell.Application.Interfaces;
using Honeywell.Style.Controls;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using Caliburn.Micro;
using System.Windows.Input;
using UnifyTool.Module.BasicSetting.Data;
using UnifyTool.Module.BasicSetting.Views;
using System.Windows.Controls;

namespace UnifyTool.Module.BasicSetting.ViewModels
{
    [ViewModel]
    public class ConflictingCameraViewModel : Screen, IDialogScreen, INotifyPropertyChanged
    {
        #region Fileds
        // Fields
        public IDialogParentScreen DialogParent { get; set; }
        /// <summary>
        /// Holds the view from GetView; it is null until OnViewLoaded or OnLoaded runs, and
        /// FilterAllDevice dereferences it.
        /// </summary>
        ConflictingCameraView virew;
        MyDevice selectedDevice;
        ConflictingCameraData m_ConflictingCameraData = new ConflictingCameraData();
        List<MyDevice> mydevices = new List<MyDevice>();
        List<Device> RemoveDevices = new List<Device>();
        /// <summary>
        /// Index in ResolvedevList of the one camera left active after the last removal, or -1 when
        /// there is none; undo uses it to restore that camera's conflict flag.
        /// </summary>
        int resolveINdex = -1;
        #endregion

        #region Public Method

        //Constructor
        public ConflictingCameraViewModel()
        {
            // Gives the bound data a non-null list before the view attaches to it.
            m_ConflictingCameraData.ListDevices = new List<MyDevice>();
        }

        /// <summary>
        /// Called when view and respective view model have been loaded
        /// </summary>
        /// <param name="view"></param>
        protected override void OnViewLoaded(object view)
        {
            base.OnViewLoaded(view);
            virew = this.GetView(null) as ConflictingCameraView;
            // The list control shows whatever ListDevices holds, so each reassignment of
            // ListDevices changes what is displayed.
            virew.libResult.DataContext = m_ConflictingCameraData;
        }

        /// <summary>
        /// Pass the result to the dialog parent
        /// </summary>
        /// <param name="result"></param>
        public void SetDialogResult(DialogResult result)
        {
            // DialogParent is dereferenced directly, so it must be set before any result is
            // reported.
            DialogParent.SetDialogResult(result);
        }

        /// <summary>
        /// OnLoaded
        /// </summary>
        public void OnLoaded()
        {
            virew = this.GetView(null) as ConflictingCameraView;
            FilterAllDevice();
        }

        /// <summary>
        /// Save Call
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void Save(object sender, MouseButtonEventArgs e)
        {
            foreach (var item in DeviceList.ResolvedevList)
            {
                // Only cameras that are in the database and marked removed (Status false) are
                // taken out of devList, matched by Guid and removing the first match.
                if (item.IndataBase.Equals(true) && item.Status == false)
                {
                    Device cameDev = DeviceList.devList.Where(x => x.Guid.Equals(item.Guid)).FirstOrDefault();
                    if(cameDev != null)
                    DeviceList.devList.Remove(cameDev);
                }
            }
            SetDialogResult(DialogResult.OK);
        }

        /// <summary>
        /// Cancel
        /// </summary>
        public void Cancel()
        {
            SetDialogResult(DialogResult.Cancel);
        }

        /// <summary>
        /// This method used to resolve conflict camera purpose.
        /// Marks a camera as removed or takes the mark back, depending on the clicked image
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void Remove(object sender, EventArgs e)
        {
            Image ActiveImage = sender as Image;
            selectedDevice = ActiveImage.DataContext as MyDevice;
            // The clicked image's source path picks the action: Remove_Inactive.png means remove,
            // Undo.png means undo, and any other image does nothing.
            bool isClosable = ActiveImage.Source.ToString().Contains("/Resource/Remove_Inactive.png");
            bool isEnabled = ActiveImage.Source.ToString().Contains("/Resource/Undo.png");
            // The clicked device is located by IndexOf in ResolvedevList, so it must be an entry
            // of that list.
            var index = DeviceList.ResolvedevList.IndexOf(selectedDevice);
            if (isClosable)
            {
                var actives = DeviceList.ResolvedevList.Where(x => x.Status.Equals(true));
                // Removal only happens while more than one camera is active, so at least one
                // always stays. With three active, removing one leaves two still in conflict;
                // removing another leaves one, whose conflict flag is then cleared and whose index
                // is recorded.
                if(actives!= null && actives.Count() > 1)
                {
                    m_ConflictingCameraData.ListDevices = new List<MyDevice>();
                    DeviceList.ResolvedevList[index].Status = false;
                    DeviceList.ResolvedevList[index].IsConflict = false;
                    var actives1 = DeviceList.ResolvedevList.Where(x => x.Status.Equals(true));
                    if(actives1 != null)
                    {
                        if (actives1.Count().Equals(1))
                        {
                            resolveINdex = DeviceList.ResolvedevList.FindIndex(n => n.Status.Equals(true));
                            DeviceList.ResolvedevList[resolveINdex].IsConflict = false;
                        }
                    }
                    // ListDevices is first set to an empty list and then to ResolvedevList again
                    // after the edits.
                    m_ConflictingCameraData.ListDevices = DeviceList.ResolvedevList;
                }
            }
            else if (isEnabled)
            {
                m_ConflictingCameraData.ListDevices = new List<MyDevice>();
                DeviceList.ResolvedevList[index].Status = true;
                DeviceList.ResolvedevList[index].IsConflict = true;
                // Undoing restores the conflict flag on the camera recorded at the last removal.
                // For example, with A and B active, removing A records B; undoing A sets
                // IsConflict on both A and B and resets the record.
                if(resolveINdex != -1)
                {
                    DeviceList.ResolvedevList[resolveINdex].IsConflict = true;
                    resolveINdex = -1;
                }
                m_ConflictingCameraData.ListDevices = DeviceList.ResolvedevList;
            }
        }


        /// <summary>
        /// RefreshStatus in ConflictingCameraWindow
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="strMac"></param>
        public void RefreshStatus(object obj, string strMac)
        {
            // The arguments are ignored, and the dialog is closed with Cancel.
            SetDialogResult(DialogResult.Cancel);
        }
        #endregion
        #region private method
        /// <summary>
        /// FilterAllDevice
        /// </summary>
        private void FilterAllDevice()
        {
            // The list first shows empty, then, after a one-second block of the calling thread,
            // shows ResolvedevList before the layout is refreshed.
            mydevices = new List<MyDevice>();
            m_ConflictingCameraData.ListDevices = mydevices;
            System.Threading.Thread.Sleep(1000);
            DeviceList.ResolvedevList.OrderBy(x => x.IndataBase);
            m_ConflictingCameraData.ListDevices = DeviceList.ResolvedevList;
            virew.libResult.UpdateLayout();
        }
        #endregion
    }
}
