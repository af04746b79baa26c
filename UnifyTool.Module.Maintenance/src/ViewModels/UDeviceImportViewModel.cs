/*
 * Handles the checkbox events of a device import view, copying each checkbox's state onto the
 * IsSelected flag of the matching entries in devcList.
 */
using Caliburn.Micro;
using System.Collections.Generic;
using Honeywell.Application;
using System.Security.Cryptography;
using Honeywell.Application.Core;
using System.Windows.Controls;
using System;
using UnifyTool.Module.BasicSetting;

namespace UnifyTool.Module.Maintenance.ViewModels
{
    [ViewModel]
    public class UDeviceImportViewModel : Screen
    {
        List<Device> devcList = new List<Device>();
        protected override void OnViewLoaded(object view)
        {
            base.OnViewLoaded(view);



        }

        public void BrowseCodeAction()
        {
  
        }

        public void ChkAll(object sender, EventArgs e)
        {
            CheckBox chkAll = sender as CheckBox;
            // The checkbox name must have a digit at index 8, otherwise Substring or int.Parse
            // throws.
            int type = int.Parse(chkAll.Name.Substring(8, 1));
            foreach (Device dev in devcList)
            {
                // A checked or indeterminate (null) box selects; only an explicit false clears.
                dev.IsSelected = !(chkAll.IsChecked == false);      
            }
        }

        public void ChOneData(object sender, EventArgs e)
        {
            CheckBox ck = sender as CheckBox;
            if (ck.Tag == null) { return; }

            foreach (Device dev in devcList)
            {
                // Tag carries the MAC address; only the first device with a matching uppercase MAC
                // is changed.
                if (dev.MacAddrUpper == ck.Tag.ToString())
                {
                    dev.IsSelected = !(ck.IsChecked == false);     
                    return;
                }
            }
        }
    }
}
