/*
 * Keeps a list of devices and updates their selection from checkbox handlers: ChkAll sets every
 * device, and ChOneData sets the device whose MacAddrUpper matches the checkbox Tag.
 */
using Caliburn.Micro;
using Honeywell.Application.Core;
using Honeywell.Style.UiModel;
using System;
using System.Collections.Generic;
using System.Windows;
using UnifyTool.Module.BasicSetting;
using System.Windows.Controls;

namespace UnifyTool.Module.Maintenance.ViewModels
{
    [ViewModel]
    public class UDeviceImportViewModel : Screen
    {
        protected override void OnViewLoaded(Object view)
        {
            base.OnViewLoaded(view);
        }
        public void BrowseCodeAction()
        {
        }
        private List<Device> devcList = new List<Device>();

        public void ChkAll(object sender, EventArgs e)
        {
            CheckBox tmp = sender as CheckBox;

            // The checkbox Name needs a digit as its ninth character, or Substring or Parse
            // throws.
            int index = int.Parse(tmp.Name.Substring(8, 1));

            foreach (Device device in devcList)
            {
                // Only false deselects, so an indeterminate (null) checkbox counts as checked.
                device.IsSelected = !(tmp.IsChecked == false);
            }


        }
        public void ChOneData(object sender, EventArgs e)
        {
            CheckBox tmp = sender as CheckBox;
            if (tmp.Tag == null)
            {
                return;
            }

            foreach (Device device in devcList)
            {
                // The search stops at the first match, so with duplicate addresses only the first
                // device changes.
                if (device.MacAddrUpper == tmp.Tag.ToString())
                {
                    device.IsSelected = !(tmp.IsChecked == false);
                    return;

                }
            }

        }
    }
}
