/*
 * Code-behind for a user control whose expander template holds a file path box, a masked password
 * box and a device grid with check boxes. Choosing a file shows only its short name in the
 * template's "fileUrl" box and keeps the full path in Location and in the Tag of both the box and
 * the expander. Text changes in the file box and the password box are re-raised as this control's
 * bubbling FileTextChanged event. The grid check boxes keep DevcList and each device's IsSelected
 * in step, matching rows by MacAddrUpper. The password is hidden by drawing dots over transparent
 * text, and copy, cut and paste are cancelled.
 */
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Markup;
using UnifyTool.Module.BasicSetting;

namespace UnifyTool.Module.Maintenance.Views
{
    /// <summary>
    /// UDeviceImportView.xaml 的交互逻辑
    /// </summary>
    public partial class UDeviceImportView : UserControl
    {
        private string _location;
        private string _password;
        /// <summary>
        /// The event is registered with TextBox as owner and with the TextChanged handler type, so
        /// the TextChangedEventArgs of the inner boxes can be re-raised as it. It bubbles up from
        /// this control.
        /// </summary>
        public static readonly RoutedEvent FileTextChangedEvent = EventManager.RegisterRoutedEvent("FileTextChanged",
                                                                                                  RoutingStrategy.Bubble,
                                                                                                  typeof(TextChangedEventHandler),
                                                                                                  typeof(TextBox));

        /// <summary>
        /// Set in uscntl_Loaded to the password box's original decorations. PSWDDH_MouseDown
        /// compares against it by reference to tell the shown state from the hidden one.
        /// </summary>
        private TextDecorationCollection pswdTDCDisplay;

        /// <summary>
        /// The pen is 10 wide with round caps. WPF dash lengths are multiples of the thickness, so
        /// the zero-length dashes become dots 10 across, one every 12 units. Placed at
        /// strikethrough height, they cover the characters.
        /// </summary>
        private TextDecorationCollection pswdTDCHiden = new TextDecorationCollection
        {
            new TextDecoration
            {
                Location       = TextDecorationLocation.Strikethrough,
                Pen            = new Pen(Brushes.White, 10)
                {
                    DashCap       = PenLineCap.Round,
                    StartLineCap  = PenLineCap.Round,
                    EndLineCap    = PenLineCap.Round,
                    DashStyle     = new DashStyle(new []{0.0,1.2},0.6),
                }
            }
        };

        /// <summary>
        /// A plain CLR property that raises no change notification. Assigning the same value does
        /// nothing.
        /// </summary>
        public string Location
        {
            get
            {
                return _location;
            }
            set
            {
                if (value == _location)
                {
                    return;
                }
                _location = value;
            }
        }

        public string InputPwd
        {
            get
            {
                return _password;
            }
            set
            {
                if (value == _password)
                {
                    return;
                }
                _password = value;
            }
        }

        /// <summary>
        /// Holds the devices currently ticked in the grid. The check box handlers below rebuild it
        /// or add and remove single entries.
        /// </summary>
        private List<Device> devcList = new List<Device>();
        public List<Device> DevcList
        {
            get { return devcList; }
            set { devcList = value; }
        }

        public Environment.SpecialFolder RootFolder { get; set; }

        public UDeviceImportView()
        {
            InitializeComponent();
        }

        private void Part_ClearButton_Click(object sender, RoutedEventArgs e)
        {
            // FindName searches the expander's applied template. It returns null if the template
            // has no "fileUrl" part or has not been applied yet.
            object text = DvcExpander.Template.FindName("fileUrl", DvcExpander);
            if (text != null)
            {
                (text as TextBox).Text = "";
                // The expander Tag is cleared as well, because BrowseFile_Click stores the full
                // path there.
                DvcExpander.Tag = "";
            }
        }

        private void BrowseFile_Click(object sender, RoutedEventArgs e)
        {
            // The Windows Forms dialog is disposed by the using block and opens with the current
            // Location prefilled.
            using (var file = new System.Windows.Forms.OpenFileDialog
                {
                    Multiselect = false,
                    Title = "Select a file",
                    InitialDirectory = RootFolder.ToString(),
                    FileName = Location,
                })
            {
                if (file.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    // The full path goes to Location and to both Tags, while the box shows
                    // SafeFileName. For example, C:\data\devices.csv displays as devices.csv.
                    Location = file.FileName;
                    object fileControl = DvcExpander.Template.FindName("fileUrl", DvcExpander);
                    if (fileControl != null)
                    {
                        var textBox = fileControl as TextBox;
                        textBox.Text = file.SafeFileName;
                        textBox.Tag = file.FileName;
                        DvcExpander.Tag = textBox.Tag;
                    }
                }
            }
        }

        private void File_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Only blank or whitespace-only text changes Location, clearing it. Text that is not
            // blank leaves Location as it was.
            if ((sender as TextBox).Text.Trim().Length == 0)
            {
                Location = "";
            }
            // The same args object is retargeted to FileTextChanged with this control as Source.
            // Listeners above therefore see the event come from the view, not from the inner box.
            e.RoutedEvent = FileTextChangedEvent;
            e.Source = this;
            this.RaiseEvent(e);
        }

        /// <summary>
        /// Compares by reference with the saved original decorations. If the password is showing,
        /// it is hidden with a transparent foreground and the dots. Otherwise the white foreground
        /// and the original decorations are restored.
        /// </summary>
        private void PSWDDH_MouseDown(object sender, MouseButtonEventArgs e)
        {
            object text = DvcExpander.Template.FindName("ConfirmPwd", DvcExpander);
            if (text != null)
            {
                var textBox = text as TextBox;
                if (ReferenceEquals(textBox.TextDecorations, pswdTDCDisplay))
                {
                    textBox.Foreground     = Brushes.Transparent;
                    textBox.TextDecorations = pswdTDCHiden;
                }
                else
                {
                    textBox.Foreground     = Brushes.White;
                    textBox.TextDecorations = pswdTDCDisplay;
                }
            }
        }

        /// <summary>
        /// A depth-first search that returns the first T matching the predicate, or null. It only
        /// descends into children that are not T, so a T that fails the predicate hides its own
        /// descendants.
        /// </summary>
        public T GetVisualChild<T>(DependencyObject parent, Func<T, bool> predicate) where T : Visual
        {
            int childrenCount = VisualTreeHelper.GetChildrenCount(parent);
            for (int i = 0; i < childrenCount; i++)
            {
                var childElement = VisualTreeHelper.GetChild(parent, i);
                var childElementT = childElement as T;
                if (childElementT == null)
                {
                    childElementT = GetVisualChild<T>(childElement, predicate);
                    if (childElementT != null)
                    {
                        return childElementT;
                    }
                }
                else if (predicate(childElementT))
                {
                    return childElementT;
                }
            }
            return null;
        }

        private void CheckAll1_Click(object sender, RoutedEventArgs e)
        {
            var checkbox = sender as CheckBox;
            // DevcList is rebuilt with every device in the grid source whether the box was ticked
            // or unticked. IsSelected on each device carries the actual state.
            DevcList.Clear();
            // The index comes from the one character at position 8 of the box name: "CheckAll1"
            // gives "1", which parses to 1. A name shorter than nine characters, or a non-digit
            // there, throws.
            int index = int.Parse(checkbox.Name.Substring(8, 1));
            var devlist = (DataShow.ItemsSource as List<Device>);
            int i = 0;
            foreach (var device in devlist)
            {
                // An indeterminate (null) IsChecked counts as selected. Only an explicit false
                // clears the selection.
                device.IsSelected = (checkbox.IsChecked == false ? false : true);
                DevcList.Add(device);
                
                // ContainerFromIndex returns null for rows that have not been generated, such as
                // virtualized rows off screen. Their check boxes are skipped, but their devices
                // still get IsSelected.
                DataGridRow row = (DataGridRow)DataShow.ItemContainerGenerator.ContainerFromIndex(i);
                FrameworkElement cellContent = row == null ? null : DataShow.Columns[0].GetCellContent(row);
                // The row check box is expected in column 0 under the name "chkOneData".
                var cb = cellContent == null ? null : this.GetVisualChild<CheckBox>(cellContent, v => v.Name == "chkOneData");
                if (cb != null)
                {
                    cb.IsChecked = checkbox.IsChecked;
                }
                i = i + 1;
            }
        }

        /// <summary>
        /// Finds the device in the grid's source and adds it to DevcList if not already there.
        /// </summary>
        private void ChkOneData_Checked(object sender, RoutedEventArgs e)
        {
            var checkbox = sender as CheckBox;
            // The Tag carries the device's MacAddrUpper, which serves as the match key. Boxes
            // without a Tag are ignored.
            if (checkbox.Tag == null)
                return;
            var devlist = (DataShow.ItemsSource as List<Device>);
            foreach (var device in devlist)
            {
                if (device.MacAddrUpper == checkbox.Tag.ToString())
                {
                    device.IsSelected = (checkbox.IsChecked == false ? false : true);
                    // The Contains check keeps DevcList free of duplicates if Checked fires again
                    // for a device that is already listed.
                    if (!DevcList.Contains(device))
                        DevcList.Add(device);
                    break;
                }
            }
        }

        private void ChkOneData_Unchecked(object sender, RoutedEventArgs e)
        {
            var checkbox = sender as CheckBox;
            if (checkbox.Tag == null)
                return;

            // Searches DevcList rather than the grid source. The break right after Remove is
            // needed, because the next iteration of a List being changed inside foreach would
            // throw.
            foreach (var device in this.DevcList)
            {
                if (device.MacAddrUpper == checkbox.Tag.ToString())
                {
                    device.IsSelected = (checkbox.IsChecked == false ? false : true);
                    DevcList.Remove(device);
                    break;
                }
            }
        }

        private void ConfirmPwd_LostFocus(object sender, RoutedEventArgs e)
        {
            // The template box is looked up again here instead of using the sender. InputPwd is
            // also updated on every keystroke by PSWD_TextChanged.
            object text = DvcExpander.Template.FindName("ConfirmPwd", DvcExpander);
            if (text == null)
                return;
            var fileControl = text as TextBox;
            if (fileControl != null)
            {
                InputPwd = fileControl.Text;
            }
        }

        private void PSWD_TextChanged(object sender, TextChangedEventArgs e)
        {
            // The password text is copied to curModel's Tag and to InputPwd. It is then re-raised
            // as FileTextChanged, just like the file box's changes.
            curModel.Tag = (sender as TextBox).Text;
            this.InputPwd = (sender as TextBox).Text;
            e.RoutedEvent = FileTextChangedEvent;
            e.Source      = this;
            this.RaiseEvent(e);
        }

        private void uscntl_Loaded(object sender, RoutedEventArgs e)
        {
            object text = DvcExpander.Template.FindName("ConfirmPwd", DvcExpander);
            if (text == null)
                return;
            var fileControl = text as TextBox;
            if (fileControl != null)
            {
                // The original decorations are saved as the display state before the dots are
                // applied, so the password starts masked and can be toggled back.
                pswdTDCDisplay          = fileControl.TextDecorations;
                fileControl.TextDecorations = pswdTDCHiden;
            }
        }

        private void textBox_PreviewExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            // Marking these commands handled in the preview phase stops them before the text box
            // runs them, so text can be neither copied out nor pasted in.
            if (e.Command == ApplicationCommands.Copy || e.Command == ApplicationCommands.Cut || e.Command == ApplicationCommands.Paste)
            {
                e.Handled = true;
            }
        }
    }
}
