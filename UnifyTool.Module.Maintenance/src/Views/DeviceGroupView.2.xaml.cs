/*
 * Code-behind for a device list grid with a file picker and select-all and per-row check boxes.
 * The control is its own DataContext, so its XAML binds to these properties. Browse opens a
 * WinForms file dialog, keeps the full path in Location, and shows the file name in the templated
 * "fileUrl" box inside expDvcList. Clear empties that box and the expander's Tag. devcList
 * collects selected devices: check all refills it from the grid's rows and syncs each row's box
 * found through GetVisualChild, while single checks add or remove a device by matching the box Tag
 * to MacAddrUpper.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using static System.Environment;

namespace UnifyTool.Module.Maintenance.Views
{
    /// <summary>
    /// DeviceGroupView.xaml 的交互逻辑
    /// </summary>
    public partial class DeviceGroupView : UserControl, INotifyPropertyChanged
    {
        #region Properties

        private string _location;
        public string Location
        {
            get { return _location; }
            // Equal values are ignored, but no PropertyChanged is raised, so bindings are not told
            // of changes made from code. LocFileName behaves the same way.
            set
            {
                if (value == _location) return;
                _location = value;
            }
        }

        private string _filename;
        public string LocFileName
        {
            get { return _filename; }
            set
            {
                if (value == _filename) return;
                _filename = value;
            }
        }

        public SpecialFolder RootFolder { get; set; }

        public event PropertyChangedEventHandler PropertyChanged;
        private void OnPropertyChanged(string propertyName)
        {
            // Copying the delegate first means a handler removed after the null check cannot cause
            // a call on null.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Working set of selected devices. The handlers below add to it and remove from it in
        /// place, which raises no notification; only assigning DevcList notifies.
        /// </summary>
        private List<BasicSetting.Device> devcList = new List<BasicSetting.Device>();
        public List<BasicSetting.Device> DevcList
        {
            get
            {
                return devcList;
            }
            set
            {
                devcList = value;
                OnPropertyChanged("DevcList");
            }
        }

        #endregion

        public DeviceGroupView()
        {
            InitializeComponent();

            // Set the UserControl's DataContext as itself so I can use it elsewhere
            DataContext = this;
        }

        private void Part_ClearButton_Click(object sender, RoutedEventArgs e)
        {
            // The text box lives inside expDvcList's control template, so it is looked up by name
            // there and may come back null.
            var textbox = expDvcList.Template.FindName("fileUrl", expDvcList);
            if (textbox != null)
            {
                (textbox as TextBox).Text = "";
                // Location keeps its value, so the next browse dialog still starts on the previous
                // file.
                expDvcList.Tag = "";
            }
        }

        private void BrowseFile_Click(object sender, RoutedEventArgs e)
        {
            using (var dialog = new System.Windows.Forms.OpenFileDialog
            {
                Multiselect = false,
                Title = "Select a file",
                InitialDirectory = RootFolder.ToString(),
                FileName = Location
            })
            {
                // Only an OK result changes anything; a cancelled dialog leaves Location and the
                // text box as they were.
                if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    // User clicked the Open button
                    Location = dialog.FileName;

                    // The box shows only the file name, while both Tags carry the full path. The
                    // expander's Tag is what the clear button resets.
                    var textbox = expDvcList.Template.FindName("fileUrl", expDvcList);
                    if (textbox != null)
                    {
                        (textbox as TextBox).Text = dialog.SafeFileName;
                        (textbox as TextBox).Tag = Location;
                        expDvcList.Tag = Location;
                    }
                }
            }
        }

        /// <summary>
        /// Depth-first search for the first visual descendant of type T that passes the predicate.
        /// A T that fails the predicate is not searched into, other elements are recursed into, and
        /// null is returned when nothing matches.
        /// </summary>
        public T GetVisualChild<T>(DependencyObject parent, Func<T, bool> predicate) where T : Visual
        {
            int childrenCount = VisualTreeHelper.GetChildrenCount(parent);
            for (int i = 0; i < childrenCount; i++)
            {
                DependencyObject child = VisualTreeHelper.GetChild(parent, i);
                T result = child as T;

                if (result == null)
                {
                    result = GetVisualChild(child, predicate);

                    if (result != null) return result;
                }
                else
                {
                    if (predicate(result)) return result;
                }
            }

            return default(T);
        }

        private void CheckAll1_Checked(object sender, RoutedEventArgs e)
        {
            CheckBox chkAll = sender as CheckBox;
            // The list is cleared and then refilled with every row of ItemsSource, which must be a
            // List of devices. After check all it holds each row once.
            devcList.Clear();
            int.Parse(chkAll.Name.Substring(8, 1));
            List<BasicSetting.Device> lstSource = this.DataShow.ItemsSource as List<BasicSetting.Device>;
            int i = 0;
            foreach (BasicSetting.Device row in lstSource)
            {
                row.IsSelected = (bool)chkAll.IsChecked ? true : false;
                devcList.Add(row);

                // ContainerFromIndex gives null for rows whose containers are not generated, such
                // as virtualized rows off screen. Those rows only have IsSelected updated.
                DataGridRow dgrow = (DataGridRow)DataShow.ItemContainerGenerator.ContainerFromIndex(i);
                FrameworkElement dtFrameworkElement = dgrow == null ? null : (FrameworkElement)this.DataShow.Columns[0].GetCellContent(dgrow);
                CheckBox firstCellCheckBoxStackPanel = dtFrameworkElement == null ? null : this.GetVisualChild<CheckBox>(dtFrameworkElement, v => v.Name == "chkOneData");
                if (firstCellCheckBoxStackPanel != null)
                {
                    firstCellCheckBoxStackPanel.IsChecked = chkAll.IsChecked;
                }
                i++;
            }
        }

        private void ChkOneData_Checked(object sender, RoutedEventArgs e)
        {
            CheckBox chk = sender as CheckBox;
            if (chk.Tag == null)
            {
                return;
            }
            foreach (BasicSetting.Device dev in DataShow.Items)
            {
                if (dev.MacAddrUpper == chk.Tag.ToString())
                {
                    dev.IsSelected = (bool)chk.IsChecked ? true : false;
                    // The Contains check keeps a device that is already listed, for example after
                    // check all, from being added twice.
                    if (!devcList.Contains(dev))
                        devcList.Add(dev);
                    break;
                }
            }
        }

        private void CheckAll1_Unchecked(object sender, RoutedEventArgs e)
        {
            CheckBox chkAll = sender as CheckBox;
            int.Parse(chkAll.Name.Substring(8, 1));
            // Unlike the checked handler, this one leaves devcList as it is and only clears
            // IsSelected and the row boxes.
            List<BasicSetting.Device> lstSource = this.DataShow.ItemsSource as List<BasicSetting.Device>;
            int i = 0;
            foreach (BasicSetting.Device row in lstSource)
            {
                row.IsSelected = (bool)chkAll.IsChecked ? true : false;
                DataGridRow dgrow = (DataGridRow)DataShow.ItemContainerGenerator.ContainerFromIndex(i);
                FrameworkElement dtFrameworkElement = (FrameworkElement)this.DataShow.Columns[0].GetCellContent(dgrow);
                CheckBox firstCellCheckBoxStackPanel = this.GetVisualChild<CheckBox>(dtFrameworkElement, v => v.Name == "chkOneData");
                if (firstCellCheckBoxStackPanel != null)
                {
                    firstCellCheckBoxStackPanel.IsChecked = chkAll.IsChecked;
                }
                i++;
            }
        }

        private void ChkOneData_Unchecked(object sender, RoutedEventArgs e)
        {
            CheckBox chk = sender as CheckBox;
            if (chk.Tag == null)
            {
                return;
            }
            foreach (BasicSetting.Device dev in DevcList)
            {
                if (dev.MacAddrUpper == chk.Tag.ToString())
                {
                    dev.IsSelected = (bool)chk.IsChecked ? true : false;
                    // Breaking right after Remove is needed, because continuing the foreach over
                    // the changed list would throw.
                    devcList.Remove(dev);
                    break;
                }
            }
        }
    }
}
