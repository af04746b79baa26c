/*
 * Code-behind for the device group grid. It forwards edits from combo boxes, radio buttons, check
 * boxes and three bitrate text boxes to DeviceGroupViewModel, passing each control's Tag, its Name
 * and the new value, and scrolls the grid sideways to a chosen stream's block of columns. Controls
 * with a null Tag are ignored. Each bitrate box is gated in two ways: a flag that its mouse
 * handler sets and its text handler clears, and the last text it forwarded. One click therefore
 * lets through a single non-empty change that differs from what was last sent.
 */
using UnifyTool.Module.BasicSetting.ViewConfig;
using UnifyTool.Module.BasicSetting.ViewModels;
using System.Windows;
using System.Windows.Controls;
using Honeywell.Style.UiModel;
using System.Windows.Media;
using UnifyTool.Module.BasicSetting.Model;
using System.Windows.Input;
using UnifyTool.Module.BasicSetting.Common;

namespace UnifyTool.Module.BasicSetting.Views
{
    /// <summary>
    /// DeviceGroupView.xaml 的交互逻辑
    /// </summary>
    public partial class DeviceGroupView : UserControl
    {
        private DeviceGroupViewModel model;

        public TabHeaderList TabHeaders { get; set; }

        public int streamIDCurr { get; set; }

        public string Names { get; set; }


        /// <summary>
        /// Last text forwarded from each of the three bitrate boxes; a change equal to it is not
        /// sent again.
        /// </summary>
        private string oldText = "-315";
        private string oldText1 = "-315";
        private string oldText2 = "-315";

        /// <summary>
        /// Set by the matching Click_Bitrate handler and cleared after one forward, so text changes
        /// that arrive while the flag is false never reach the view model.
        /// </summary>
        private bool BitrateChange = false;
        private bool BitrateChange1 = false;
        private bool BitrateChange2 = false;

        /// <summary>
        /// The Names argument goes only to the view model, which becomes the DataContext; the Names
        /// property is not set here.
        /// </summary>
        public DeviceGroupView(string Names)
        {
            InitializeComponent();
            model = new DeviceGroupViewModel(Names);
            this.DataContext = model;
            // Keeps the first five columns in place while the rest scroll horizontally.
            DataShow.FrozenColumnCount = 5;
        }

        private void Exper_Expanded(object sender, RoutedEventArgs e)
        {
            model.ExperExpanded(sender, e);
        }

        private void SelectChange(object sender, SelectionChangedEventArgs e)
        {
            // Acts only when exactly one item was replaced, so a first selection with nothing
            // removed is not forwarded.
            if (e.RemovedItems.Count == 1)
            {
                var comboBox = sender as ComboBox;
                if (comboBox.Tag == null)
                {
                    return;
                }
                if (comboBox.SelectedItem != null)
                {
                    model.Resultion_SelectionChanged(comboBox.Tag.ToString(), comboBox.Name.ToString(), comboBox.SelectedItem.ToString());
                }

            }


        }

        private void CheckOne_Click(object sender, RoutedEventArgs e)
        {
            var Radiobutton = sender as RadioButton;
            if (Radiobutton.Tag == null)
            {
                return;
            }
            // IsChecked is a nullable bool, so the value sent is "True", "False", or an empty
            // string when it is unset.
            model.Resultion_SelectionChanged(Radiobutton.Tag.ToString(), Radiobutton.Name.ToString(), Radiobutton.IsChecked.ToString());
        }


        private void Dynamic_Click(object sender, RoutedEventArgs e)
        {
            var Checkbox = sender as CheckBox;
            if (Checkbox.Tag == null)
            {
                return;
            }
            model.Resultion_SelectionChanged(Checkbox.Tag.ToString(), Checkbox.Name.ToString(), Checkbox.IsChecked.ToString());
        }

        private void Restore_Click(object sender, RoutedEventArgs e)
        {
            // Reaches the grid's ScrollViewer as the child of the grid's first visual child; if
            // that child is not a Decorator holding a ScrollViewer, nothing scrolls.
            Decorator border = VisualTreeHelper.GetChild(this.DataShow, 0) as Decorator;
            if (border != null)
            {
                ScrollViewer scroll = border.Child as ScrollViewer;
                if (scroll != null)
                {
                    // Moves the view back to a horizontal offset of 7.
                    scroll.ScrollToHorizontalOffset(7);
                }
            }
        }

        private void Stream_MouseDown(object sender, MouseButtonEventArgs e)
        {
            StackPanel sp = sender as StackPanel;
            double Va = 0;
            // Tags "0", "1" and "2" pick offsets 575 apart and set CurShowIndex; for example, tag
            // "2" scrolls to 1150. Any other tag scrolls to 0 and leaves CurShowIndex as it was.
            if (sp.Tag.ToString() == "0")
            {
                Va = 0;
                model.CurShowIndex = 0;
            }
            if (sp.Tag.ToString() == "1")
            {
                Va = 575;
                model.CurShowIndex = 1;
            }
            if (sp.Tag.ToString() == "2")
            {
                Va = 1150;
                model.CurShowIndex = 2;
            }
            Decorator border = VisualTreeHelper.GetChild(this.DataShow, 0) as Decorator;
            if (border != null)
            {
                ScrollViewer scroll = border.Child as ScrollViewer;
                if (scroll != null)
                {
                    scroll.ScrollToHorizontalOffset(Va);
                }
            }
        }


        private void Bitrate_TextChanged(object sender, TextChangedEventArgs e)
        {
            TextBox comboBox = sender as TextBox;
            if (comboBox.Tag == null)
            {
                return;
            }
            // Forwards only when armed by a click, the text is non-empty and it differs from the
            // last text sent. For example, after a click, the keystroke that turns 2048 into 204
            // sends 204 and disarms, so later keystrokes wait for another click. Clearing the box
            // sends nothing and stays armed.
            if (comboBox.Text.ToString() != oldText && BitrateChange && !string.IsNullOrEmpty(comboBox.Text.ToString()))
            {
                model.Bitrate_TextChanged(comboBox.Tag.ToString(), comboBox.Name.ToString(), comboBox.Text.ToString());
                oldText = comboBox.Text.ToString();
                BitrateChange = false;
            }
        }
        private void Bitrate_TextChanged1(object sender, TextChangedEventArgs e)
        {
            TextBox comboBox = sender as TextBox;
            if (comboBox.Tag == null)
            {
                return;
            }
            if (comboBox.Text.ToString() != oldText1 && BitrateChange1 && !string.IsNullOrEmpty(comboBox.Text.ToString()))
            {
                model.Bitrate_TextChanged(comboBox.Tag.ToString(), comboBox.Name.ToString(), comboBox.Text.ToString());
                oldText1 = comboBox.Text.ToString();
                BitrateChange1 = false;
                // Unlike the other two boxes, this one moves focus to Apply after forwarding.
                Apply.Focus();
            }
        }
        private void Bitrate_TextChanged2(object sender, TextChangedEventArgs e)
        {
            TextBox comboBox = sender as TextBox;
            if (comboBox.Tag == null)
            {
                return;
            }
            if (comboBox.Text.ToString() != oldText2 && BitrateChange2 && !string.IsNullOrEmpty(comboBox.Text.ToString()))
            {
                model.Bitrate_TextChanged(comboBox.Tag.ToString(), comboBox.Name.ToString(), comboBox.Text.ToString());
                oldText2 = comboBox.Text.ToString();
                BitrateChange2 = false;
            }
        }

        /// <summary>
        /// Arms the first bitrate box for one forwarded change; the other two handlers do the same
        /// for their own boxes.
        /// </summary>
        private void Click_Bitrate(object sender, MouseButtonEventArgs e)
        {
            BitrateChange = true;
        }
        private void Click_Bitrate1(object sender, MouseButtonEventArgs e)
        {
            BitrateChange1 = true;
        }
        private void Click_Bitrate2(object sender, MouseButtonEventArgs e)
        {
            BitrateChange2 = true;
        }
    }

}
