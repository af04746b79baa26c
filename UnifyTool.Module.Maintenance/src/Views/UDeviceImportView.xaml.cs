/*
 * Handles a device import view: it picks an import file, takes a password, and tracks which
 * DataGrid rows the user has checked. Controls inside the DvcExpander template are looked up by
 * name when each event fires, so handlers return early when a template part is missing. Edits to
 * the file box and the password box are re-raised from this control as the bubbling
 * FileTextChanged routed event, so one parent handler can react to either. Checked devices are
 * kept in devList, exposed as DevcList. The header checkbox rebuilds the list, and row checkboxes
 * add or remove single entries matched by uppercase MAC address.
 */
using System;
using System.Collections.Generic;

using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using UnifyTool.Module.BasicSetting;
using UnifyTool.Module.BasicSetting.Log;

namespace UnifyTool.Module.Maintenance.Views
{
    public partial class UDeviceImportView : UserControl
    {
        /// <summary>
        /// The handlers below reuse the incoming TextChangedEventArgs, retarget them to this event
        /// and raise it with this control as the source, so the args type must match
        /// TextChangedEventHandler.
        /// </summary>
        public static readonly RoutedEvent FileTextChangedEvent =
            EventManager.RegisterRoutedEvent(
                "FileTextChanged",
                RoutingStrategy.Bubble,
                typeof(System.Windows.Controls.TextChangedEventHandler), typeof(TextBox));

        public string Location
        {
            get { return _location; }
            set
            {
                if (value == _location)
                    return;
                _location = value;
            }
        }

        public string InputPwd
        {
            get { return _password; }
            set
            {
                if (value == _password)
                    return;
                _password = value;
            }
        }

        public List<Device> DevcList
        {
            set
            {
                devList = value;
            }
            get
            {
                return this.devList;
            }
        }

        /// <summary>
        /// Holds the password box's original decorations, captured in uscntl_Loaded.
        /// PSWDDH_MouseDown compares against it by reference to tell which mode is showing.
        /// </summary>
        private TextDecorationCollection pswdTDCDisplay;

        /// <summary>
        /// Masks typed characters with a wide, round-capped, dashed white strikethrough laid over
        /// the text. PSWDDH_MouseDown pairs it with a transparent foreground.
        /// </summary>
        private readonly TextDecorationCollection pswdTDCHiden = new TextDecorationCollection(new[]
            {new TextDecoration
            {
                Location = TextDecorationLocation.Strikethrough,
                Pen = new Pen(Brushes.White, 10.0)
                {
                    DashCap = PenLineCap.Round,
                    StartLineCap = PenLineCap.Round,
                    EndLineCap = PenLineCap.Round,
                    DashStyle = new DashStyle(new[] { 0.0, 1.2 }, 0.6000000238418579)
                }
            }});

        private List<Device> devList = new List<Device>();

        private string _location;

        private string _password;

        public UDeviceImportView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Its enum value's ToString text is what BrowseFile_Click passes as the dialog's
        /// InitialDirectory.
        /// </summary>
        public System.Environment.SpecialFolder RootFolder { get; set; }

        /// <summary>
        /// Clears both the visible file name and the expander's Tag, which carries the full path.
        /// </summary>
        private void Part_ClearButton_Click(object sender, RoutedEventArgs e)
        {
            var textBox = DvcExpander.Template.FindName("fileUrl", DvcExpander);
            if (textBox != null)
            {
                (textBox as TextBox).Text = "";
                DvcExpander.Tag = "";
            }
        }

        /// <summary>
        /// The previous Location seeds the dialog's file name. On OK, Location and both Tags
        /// receive the full path while the box shows only the file name; on cancel nothing changes.
        /// </summary>
        private void BrowseFile_Click(object sender, RoutedEventArgs e)
        {
            using (var browseDialog =
                new System.Windows.Forms.OpenFileDialog
                {
                    Multiselect = false,
                    Title = @"Select a file",
                    InitialDirectory = RootFolder.ToString(),
                    FileName = Location
                })
            {
                if (browseDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    this.Location = browseDialog.FileName;
                    var textBox = DvcExpander.Template.FindName("fileUrl", DvcExpander);
                    if (textBox != null)
                    {
                        var boxText = textBox as TextBox;
                        boxText.Text = browseDialog.SafeFileName;
                        boxText.Tag = browseDialog.FileName;
                        DvcExpander.Tag = boxText.Tag;
                    }
                }
            }
        }

        /// <summary>
        /// Whitespace-only text clears Location. In every case the args are re-raised as
        /// FileTextChanged from this control.
        /// </summary>
        private void File_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (((TextBox)sender).Text.Trim().Length == 0)
            {
                this.Location = string.Empty;
            }

            e.RoutedEvent = FileTextChangedEvent;
            e.Source = this;
            this.RaiseEvent(e);
        }

        /// <summary>
        /// Toggles the password box between shown and masked by swapping decorations and
        /// foreground. After load the masked set is active, so the first click reveals the text and
        /// the next click masks it again.
        /// </summary>
        private void PSWDDH_MouseDown(object sender, MouseButtonEventArgs e)
        {
            var templateText = DvcExpander.Template.FindName("ConfirmPwd", DvcExpander);
            if (templateText == null)
            {
                return;
            }
            var tbox = templateText as TextBox;
            if (ReferenceEquals(tbox.TextDecorations, pswdTDCDisplay))
            {
                tbox.Foreground = Brushes.Transparent;
                tbox.TextDecorations = pswdTDCHiden;
            }
            else
            {
                tbox.Foreground = Brushes.White;
                tbox.TextDecorations = pswdTDCDisplay;
            }
        }

        /// <summary>
        /// Searches the visual tree depth-first. A child that is not a T is searched recursively,
        /// while a T that fails the predicate is not descended into. Returns null when nothing
        /// matches.
        /// </summary>
        public T GetVisualChild<T>(DependencyObject parent, Func<T, bool> predicate) where T : Visual
        {
            int count = VisualTreeHelper.GetChildrenCount(parent);
            for (int i = 0; i < count; i++)
            {
                var listView = VisualTreeHelper.GetChild(parent, i);
                var child = listView as T;
                if (child == null)
                {
                    child = GetVisualChild(listView, predicate);
                    if (child != null)
                    {
                        return child;
                    }
                }
                else if (predicate.Invoke(child))
                {
                    return child;
                }
            }
            return default;
        }

        /// <summary>
        /// Handles the header checkbox: rebuilds devList from scratch so it holds exactly the
        /// checked rows, and sets each row's chkOneData box to match the header.
        /// </summary>
        private void CheckAll1_Click(object sender, RoutedEventArgs e)
        {
            CheckBox s = sender as CheckBox;
            devList.Clear();
            int tag = int.Parse(s.Name.Substring(8, 1));
            List<Device> dataList = DataShow.ItemsSource as List<Device>;
            int index = 0;
            foreach (Device dvc in dataList)
            {
                // A null IsChecked, the indeterminate state, counts as checked.
                dvc.IsSelected = s.IsChecked == false ? false : true;
                if (dvc.IsSelected)
                {
                    devList.Add(dvc);
                }

                // index follows the position in ItemsSource, so the container for the same row is
                // fetched.
                DataGridRow row = (DataGridRow)DataShow.ItemContainerGenerator.ContainerFromIndex(index);
                
                FrameworkElement c = DataShow.Columns[0].GetCellContent(row);
                var checkBox = GetVisualChild<CheckBox>(c, (v) => v.Name == "chkOneData");
                if (checkBox != null)
                {
                    checkBox.IsChecked = s.IsChecked;
                }
                index++;
            }
        }

        /// <summary>
        /// Matches the row's Tag, an uppercase MAC, against ItemsSource and updates only the first
        /// match. The Contains check keeps devList free of duplicates when a row is checked again.
        /// </summary>
        private void ChkOneData_Checked(object sender, RoutedEventArgs e)
        {
            CheckBox chk = sender as CheckBox;
            if (chk.Tag == null)
            {
                return;
            }
            List<Device> dataList = DataShow.ItemsSource as List<Device>;
            foreach (var dut in dataList)
            {
                if (dut.MacAddrUpper == chk.Tag.ToString())
                {
                    dut.IsSelected = chk.IsChecked == false ? false : true;
                    if (!devList.Contains(dut))
                    {
                        devList.Add(dut);
                    }
                    return;
                }
            }
        }

        /// <summary>
        /// Searches devList rather than ItemsSource, so a device that is not currently selected is
        /// left as it is.
        /// </summary>
        private void ChkOneData_Unchecked(object sender, RoutedEventArgs e)
        {
            CheckBox chk = sender as CheckBox;
            if (chk.Tag == null)
            {
                return;
            }
            foreach (var dut in DevcList)
            {
                if (dut.MacAddrUpper == chk.Tag.ToString())
                {
                    dut.IsSelected = chk.IsChecked == false ? false : true;
                    devList.Remove(dut);
                    return;
                }
            }
        }

        /// <summary>
        /// Copies the confirm-password text into InputPwd when focus leaves the template box.
        /// </summary>
        private void ConfirmPwd_LostFocus(object sender, RoutedEventArgs e)
        {
            var templateText = DvcExpander.Template.FindName("ConfirmPwd", DvcExpander);
            if (templateText == null)
            {
                return;
            }
            var tbox = templateText as TextBox;
            if (tbox != null)
            {
                this.InputPwd = tbox.Text;
            }
        }

        /// <summary>
        /// Stores the password on curModel's Tag and in InputPwd, then re-raises the edit as
        /// FileTextChanged, the same as a file edit.
        /// </summary>
        private void PSWD_TextChanged(object sender, TextChangedEventArgs e)
        {
            this.curModel.Tag = (sender as TextBox).Text;
            this.InputPwd = (sender as TextBox).Text;
            e.RoutedEvent = FileTextChangedEvent;
            e.Source = this;
            this.RaiseEvent(e);
        }

        /// <summary>
        /// Saves the box's default decorations for later restore and starts the password masked.
        /// </summary>
        private void uscntl_Loaded(object sender, RoutedEventArgs e)
        {
            var templateText = DvcExpander.Template.FindName("ConfirmPwd", DvcExpander);
            if (templateText == null)
            {
                return;
            }
            var tbox = templateText as TextBox;
            if (tbox != null)
            {
                pswdTDCDisplay = tbox.TextDecorations;
                tbox.TextDecorations = pswdTDCHiden;
            }
        }

        /// <summary>
        /// Marks copy, cut and paste as handled during the preview phase, so these commands never
        /// run on boxes wired to this handler.
        /// </summary>
        private void textBox_PreviewExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            if (e.Command == ApplicationCommands.Copy || e.Command == ApplicationCommands.Cut || e.Command == ApplicationCommands.Paste)
            {
                e.Handled = true;
            }
        }
    }
}
