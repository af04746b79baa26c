/*
 * Keeps devcList, the devices picked through the checkboxes of the DataShow grid, in step with the
 * grid's row checkboxes and its header checkbox. The header handlers set IsSelected on every
 * device in the grid's List<Device> source and copy that state to each realized row checkbox found
 * with GetVisualChild. They then set the header from how many devices in devcList are selected.
 * The row handlers match a device by the MAC string stored in the checkbox Tag and add it to or
 * remove it from devcList. DevcList raises PropertyChanged when it is replaced, not when its
 * contents change.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using UnifyTool.Module.BasicSetting.ViewModels;

namespace UnifyTool.Module.BasicSetting.Views
{
    /// <summary>
    /// UCDevcieGroupView.xaml 的交互逻辑
    /// </summary>
    public partial class UCDevcieGroupView : UserControl, INotifyPropertyChanged
    {
        public UCDevcieGroupView()
        {
            InitializeComponent();
        }
        public List<Device> DevcList
        {
            get
            { return devcList; }
            set
            {
                devcList = value;
                OnPropertyChanged("DevcList");
            }
        }
        private List<Device> devcList = new List<Device>();

        public event PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        /// <summary>
        /// Depth-first search of the visual tree under parent for the first T that satisfies
        /// predicate. A child of type T that fails the test is skipped without searching its
        /// descendants, and null is returned when nothing matches.
        /// </summary>
        public T GetVisualChild<T>(DependencyObject parent, Func<T, bool> predicate) where T : Visual
        {
            int count = VisualTreeHelper.GetChildrenCount(parent);
            for (int i = 0; i < count; i++)
            {
                DependencyObject child = VisualTreeHelper.GetChild(parent, i);
                T child2 = child as T;
                if (child2 == null)
                {
                    child2 = GetVisualChild<T>(child, predicate);
                    if (child2 != null)
                    {
                        return child2;
                    }
                }
                else
                {
                    if (predicate(child2))
                    {
                        return child2;
                    }
                }
            }
            return null;
        }
        private void CheckAll1_Checked(object sender, System.Windows.RoutedEventArgs e)
        {
            CheckBox mpCheckBox = sender as CheckBox;
            this.devcList.Clear();
            // Requires the sender's name to have a digit at index 8, as "checkAll1" has '1'; a
            // shorter name or a non-digit there makes Substring or int.Parse throw.
            int mpModelIndex = int.Parse(mpCheckBox.Name.Substring(8, 1));
            // The grid's ItemsSource must be a List<Device>; any other source type leaves list
            // null, and the foreach then throws.
            var list = this.DataShow.ItemsSource as List<Device>;
            int mpView = 0;
            foreach (Device item in list)
            {
                item.IsSelected = mpCheckBox.IsChecked != false;
                devcList.Add(item);
                // Only rows that currently have a container return one; rows without a container
                // are skipped, and for them only the device's IsSelected is set.
                DataGridRow myDataGridRow = (DataGridRow)this.DataShow.ItemContainerGenerator.ContainerFromIndex(mpView);
                if (myDataGridRow != null)
                {
                    FrameworkElement element = this.DataShow.Columns[0].GetCellContent(myDataGridRow);
                    CheckBox chkBoxOneData = GetVisualChild<CheckBox>(element, v => v.Name == "chkOneData");
                    if (chkBoxOneData != null)
                    {
                        chkBoxOneData.IsChecked = mpCheckBox.IsChecked;
                    }
                }
                mpView++;
            }
            // Devices with a blank MAC are left out of both counts. With three devices, one of
            // them without a MAC, checking all gives 2 and 2, so the header is set checked.
            int mpCount = devcList.ToList().Count(s => !string.IsNullOrWhiteSpace(s.MacAddrUpper));
            int selectCount = devcList.ToList().Count(s => s.IsSelected == true && !string.IsNullOrWhiteSpace(s.MacAddrUpper));
            CheckBox mpCheckBox1 = GetVisualChild<CheckBox>(this.DataShow, v => v.Name == "checkAll1");
            if (mpCheckBox1 != null)
            {
                if (mpCount == selectCount)
                {
                    mpCheckBox1.IsChecked = true;
                }
                else
                {
                    mpCheckBox1.IsChecked = false;
                }
            }
        }

        private void ChkOneData_Checked(object sender, System.Windows.RoutedEventArgs e)
        {
            CheckBox mpCheckBox = sender as CheckBox;//CheckBox单击选中的checkbox
            // The Tag carries the device's MAC, compared against MacAddrUpper; an untagged
            // checkbox changes nothing.
            if (mpCheckBox.Tag == null) return;
            foreach (var item in this.DataShow.Items.OfType<Device>())
            {
                if (item.MacAddrUpper == mpCheckBox.Tag.ToString())
                {
                    item.IsSelected = mpCheckBox.IsChecked != false;
                    // The device is taken from the grid items and recorded in devcList only once.
                    if (!devcList.Contains(item))
                    {
                        devcList.Add(item);
                    }
                    break;
                }
            }
        }

        private void CheckAll1_Unchecked(object sender, System.Windows.RoutedEventArgs e)
        {
            CheckBox mpCheckBox = sender as CheckBox;
            int mpModelIndex = int.Parse(mpCheckBox.Name.Substring(8, 1));

            var list = this.DataShow.ItemsSource as List<Device>;

            int mpView = 0;
            // True when the header is now unchecked; only then are devices deselected, while the
            // row checkboxes below are set to the header's value either way.
            bool mpChecked = mpCheckBox.IsChecked == false;
            foreach (Device item in list)
            {
                if (mpChecked)
                {
                    item.IsSelected = mpCheckBox.IsChecked != false;
                }
                DataGridRow myDataGridRow = (DataGridRow)this.DataShow.ItemContainerGenerator.ContainerFromIndex(mpView);
                if (myDataGridRow != null)
                {
                    FrameworkElement element = this.DataShow.Columns[0].GetCellContent(myDataGridRow);
                    CheckBox chkBoxOneData = GetVisualChild<CheckBox>(element, v => v.Name == "chkOneData");
                    if (chkBoxOneData != null)
                    {
                        chkBoxOneData.IsChecked = mpCheckBox.IsChecked;
                    }
                }
                mpView++;
            }
            int mpCount = devcList.ToList().Count(s => !string.IsNullOrWhiteSpace(s.MacAddrUpper));
            // Unlike the checked path, this count includes selected devices with a blank MAC.
            // devcList is not cleared before it, so it still holds what earlier handlers added.
            int selectCount = devcList.ToList().Count(s => s.IsSelected == true);
            CheckBox mpCheckBox1 = GetVisualChild<CheckBox>(this.DataShow, v => v.Name == "checkAll1");
            if (mpCheckBox1 != null)
            {
                if (mpCount == selectCount)
                {
                    mpCheckBox1.IsChecked = true;
                }
                else
                {
                    mpCheckBox1.IsChecked = false;
                }
            }
        }

        private void ChkOneData_Unchecked(object sender, System.Windows.RoutedEventArgs e)
        {
            CheckBox mpCheckBox = sender as CheckBox;//CheckBox单击选中的checkbox
            if (mpCheckBox.Tag == null) return;
            // Searches DevcList rather than the grid items, so only a device added earlier by a
            // checked handler is found and removed.
            foreach (var item in this.DevcList)
            {
                if (item.MacAddrUpper == mpCheckBox.Tag.ToString())
                {
                    item.IsSelected = mpCheckBox.IsChecked != false;
                    // The break after Remove stops the foreach before its enumerator sees the
                    // changed list.
                    devcList.Remove(item);
                    break;
                }
            }
        }
    }
}
