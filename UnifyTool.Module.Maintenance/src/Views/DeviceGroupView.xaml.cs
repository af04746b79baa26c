/*
 * Shows a device grid with per-row and select-all check boxes plus a file picker, and keeps the
 * checked devices in devcList. The control is its own DataContext, so its XAML binds to DevcList
 * and the other properties here. The select-all handlers walk the grid's ItemsSource, set each
 * device's IsSelected and push that state into each realized row's check box through
 * GetVisualChild. This in turn fires the per-row handlers, which add or remove the one device
 * whose MAC address matches the box's Tag.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Forms;
using UnifyTool.Module.BasicSetting;

namespace UnifyTool.Module.Maintenance.Views
{
    public partial class DeviceGroupView : System.Windows.Controls.UserControl, INotifyPropertyChanged
    {



        #region Test ComboBox Drop-down List
        /// <summary>
        /// Full path of the last chosen file; it also seeds the dialog's FileName.
        /// </summary>
        private string _location;
        public string Location
        {
            get => _location;
            set
            {
                if (value == _location)
                    return;

                _location = value;
            }
        }
        private string _filename;
        public string LocFileName
        {
            get => _filename;
            set
            {
                if (value == _filename)
                    return;

                _filename = value;
            }
        }
        /// <summary>
        /// FileDirectory Community
        /// </summary>
        public Environment.SpecialFolder RootFolder { get; set; }
        /// <summary>
        /// PropertyChanged 的事件.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises the property changed.
        /// </summary>
        /// <param name="propertyName">Name of the property.</param>
        private void OnPropertyChanged(string propertyName) => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));

        /// <summary>
        /// Selected devices. The check handlers change this field in place, and only assigning
        /// DevcList raises PropertyChanged.
        /// </summary>
        List<Device> devcList=new List<Device>();
        public List<Device> DevcList
        {
            get => devcList;
            set
            {
                devcList = value;
                OnPropertyChanged(nameof(DevcList));
            }
        }

        #endregion
        /// <summary>
        /// Initializes a new instance of the <see cref="DeviceGroupView"/> class.
        /// </summary>
        public DeviceGroupView()
        {
            InitializeComponent();
            // Makes the control's bindings resolve against its own properties instead of an
            // inherited view model.
            this.DataContext = this;
        }
        /// <summary>
        /// 组件 类点击事件(删除).
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="RoutedEventArgs"/> 实例包含事件数据.</param>
        private void Part_ClearButton_Click(object sender, RoutedEventArgs e)
        {
            // Clears both the shown file name and the path kept on the expander's Tag, so no old
            // path is left behind.
            var box = expDvcList.Template.FindName("fileUrl", expDvcList);
            if (box != null)
            {
                (box as System.Windows.Controls.TextBox).Text = "";
                expDvcList.Tag = "";
            }
        }
        /// <summary>
        /// 查询文件
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="RoutedEventArgs"/> instance containing the event data.</param>
        private void BrowseFile_Click(object sender, RoutedEventArgs e)
        {
            // This is the WinForms dialog; with both WinForms and WPF imported, WPF types such as
            // TextBox and CheckBox are written fully qualified to avoid ambiguous names.
            using (var dialog = new OpenFileDialog
            {
                Multiselect = false,
                Title = "Select a file",
                InitialDirectory = RootFolder.ToString(),
                FileName = Location
            })
            {
                if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    Location = dialog.FileName;
                    // The box shows only SafeFileName while its Tag and the expander's Tag keep
                    // the full path, e.g. picking C:\logs\a.cfg shows a.cfg and stores
                    // C:\logs\a.cfg.
                    var box = expDvcList.Template.FindName("fileUrl", expDvcList);
                    if (box != null)
                    {
                        (box as System.Windows.Controls.TextBox).Text = dialog.SafeFileName;
                        (box as System.Windows.Controls.TextBox).Tag = Location;
                        expDvcList.Tag = Location;
                    }
                }

            }
        }

        /// <summary>
        /// Depth-first search for the first descendant of type T that satisfies predicate, or null
        /// if there is none. A child that is a T but fails the predicate is skipped without
        /// searching beneath it.
        /// </summary>
        public T GetVisualChild<T>(DependencyObject parent, Func<T, bool> predicate) where T : Visual
        {
            var childrenCount = VisualTreeHelper.GetChildrenCount(parent);

            for (var i = 0; i < childrenCount; i = i + 1)
            {
                var child = VisualTreeHelper.GetChild(parent, i);
                var visualChild = child as T ?? this.GetVisualChild(child, predicate);

                if (visualChild == null)
                {
                    continue;

                }
                if (!predicate(visualChild))
                {
                    continue;
                }

                return visualChild;
            }

            return null;
        }
        private void CheckAll1_Checked(object sender, RoutedEventArgs e)
        {
            var checkBox = sender as System.Windows.Controls.CheckBox;
            // Rebuilt from scratch, so each device appears once after select-all.
            devcList.Clear();
            // The box name needs a digit at index 8, e.g. CheckAll1 gives 1; otherwise Substring
            // or int.Parse throws.
            var rowindex = int.Parse(checkBox.Name.Substring(8,1));
            var dt = DataShow.ItemsSource as List<Device>;
            var index = 0;
            foreach (var m in dt)
            {

                m.IsSelected = (checkBox.IsChecked == false) ? false : true;
                devcList.Add(m);
                var row = (System.Windows.Controls.DataGridRow)DataShow.ItemContainerGenerator.ContainerFromIndex(index);
                var cell = DataShow.Columns[0].GetCellContent(row);
                // Rows without realized cell content, such as virtualized rows, are passed over
                // here; their devices are still marked and listed above.
                var checkBoxCell = cell == null ? null : GetVisualChild<System.Windows.Controls.CheckBox>(cell, v => v.Name == "chkOneData");
                if (checkBoxCell != null)
                {
                    // Checking the row box raises ChkOneData_Checked, whose Contains test keeps
                    // the device from being added twice.
                    checkBoxCell.IsChecked = checkBox.IsChecked;
                }
                index++;
            }

        }


        private void ChkOneData_Checked(object sender, RoutedEventArgs e)
        {
            var s = sender as System.Windows.Controls.CheckBox;
            // A box with no Tag has no MAC address to match and is ignored.
            if (s.Tag == null)
            {
                return;
            }
            // Searches the whole grid source, so a device not yet in devcList can be added.
            foreach (var m in DataShow.ItemsSource as List<Device>)
            {
                if(m.MacAddrUpper==s.Tag.ToString())
                {
                    m.IsSelected = (s.IsChecked == false) ? false : true;
                    if (!devcList.Contains(m))
                        devcList.Add(m);
                    // The search ends at the first row with this MAC address.
                    break;
                }
            }
           
        }

        private void CheckAll1_Unchecked(object sender, RoutedEventArgs e)
        {
            var checkBox = sender as System.Windows.Controls.CheckBox;
            var rowindex = int.Parse(checkBox.Name.Substring(8, 1));
            var dt = DataShow.ItemsSource as List<Device>;
            var index = 0;
            foreach (var m in dt)
            {
                // IsSelected is updated for every device, including rows whose check box is never
                // reached.
                m.IsSelected = (checkBox.IsChecked == false) ? false : true;
                var row = (System.Windows.Controls.DataGridRow)DataShow.ItemContainerGenerator.ContainerFromIndex(index);
                var cell = DataShow.Columns[0].GetCellContent(row);
                var checkBoxCell = cell == null ? null : GetVisualChild<System.Windows.Controls.CheckBox>(cell, v => v.Name == "chkOneData");
                if (checkBoxCell != null)
                {
                    // Unchecking each realized row raises ChkOneData_Unchecked, which removes
                    // that device; devcList is cleared after the loop.
                    checkBoxCell.IsChecked = checkBox.IsChecked;
                }
                index++;
            }
            // Clearing after the loop also drops devices whose rows had no check box to uncheck.
            devcList.Clear();
        }
        private void ChkOneData_Unchecked(object sender, RoutedEventArgs e)
        {
            var s = sender as System.Windows.Controls.CheckBox;
            if (s.Tag == null)
            {
                return;
            }
            // Only already-selected devices are searched. The break matters because Remove changes
            // the list being enumerated, and going on would make the enumerator throw.
            foreach (var m in DevcList)
            {
                if (m.MacAddrUpper == s.Tag.ToString())
                {
                    m.IsSelected = (s.IsChecked == false) ? false : true;
                    devcList.Remove(m);
                    break;
                }
            }

        }
    }
}
