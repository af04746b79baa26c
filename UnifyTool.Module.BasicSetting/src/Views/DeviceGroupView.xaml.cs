/*
 * Hosts the stream settings grid for one device model and hands user edits to a
 * DeviceGroupViewModel. The constructor creates that view model from the name, makes it the
 * DataContext and binds it through Caliburn. Each handler forwards a control's Tag, its Name and
 * its new value to the model. Each of the three bitrate boxes has its own flag and last-sent text.
 * A mouse press on a box arms its flag, and forwarding a value clears it, so a reset of the text
 * is not sent as a user edit. Clicking a stream header scrolls the grid sideways and sets the
 * model's CurShowIndex.
 */
using System;
using Caliburn.Micro;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using UnifyTool.Module.BasicSetting.ViewModels;
using Honeywell.Style.UiModel;

namespace UnifyTool.Module.BasicSetting.Views
{
    /// <summary>
    /// DeviceGroupView.xaml 的交互逻辑
    /// </summary>
    public partial class DeviceGroupView : UserControl
    {

        #region Property
        public TabHeaderList TabHeaders { get; set; }

        public int streamIDCurr { get; set; }

        /// <summary>
        /// Created once in the constructor. Every handler below forwards to this instance.
        /// </summary>
        private DeviceGroupViewModel model;


        public string Names { get; set; }

        #endregion

        // ComboBox的SelectedIndex取值分析：修改前SelectedIndex为0，选项相同时 reset不触发SelectChange
        // 修改后ComboBox的SelectedIndex为-1，选项相同时 reset可能触发SelectChange，此时Bitrate框未完成reset引起Bitrate错误
        // 以下变量判断Bitrate框是否完成reset，完成后再给以正确数值
        private bool BitrateChange = false;
        /// <summary>
        /// Armed by Click_Bitrate1 and checked by Bitrate_TextChanged1. BitrateChange2 pairs with
        /// the handlers ending in 2 in the same way.
        /// </summary>
        private bool BitrateChange1 = false;
        private bool BitrateChange2 = false;
        // 解决程序开始bitrate会做三次reset，第1 2 3次的oldText分别设置为“-315”
        // 之后每次接收到的Text都不会和oldText相同，实现同值Bitrate的判断
        private string oldText = "-315";
        /// <summary>
        /// Last text forwarded by Bitrate_TextChanged1. oldText2 does the same for
        /// Bitrate_TextChanged2.
        /// </summary>
        private string oldText1 = "-315";
        private string oldText2 = "-315";

        public DeviceGroupView(string Names)
        {
            InitializeComponent();
            model = new DeviceGroupViewModel(Names);
            this.DataContext = model;
            // Built in code by the stream dialog, so the view is bound here: Apply, Restore and
            // SaveAllDevice reach the model by name, and the model finds this view.
            ViewModelBinder.Bind(model, this, null);
            // The first five columns stay in view while Stream_MouseDown and Restore_Click scroll
            // the grid sideways.
            DataShow.FrozenColumnCount = 5;
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            model.OnLoaded();
        }

        private void Exper_Expanded(object sender, RoutedEventArgs e)
        {
            model.ExperExpanded(sender, e);
        }

        /// <summary>
        /// 选择变化
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SelectChange(object sender, SelectionChangedEventArgs e)
        {
            // A first selection removes nothing, so it is not forwarded. Only a change away from
            // an earlier item reaches the model.
            if (e.RemovedItems.Count == 1)
            {
                ComboBox cmb = sender as ComboBox;
                // Controls without a Tag are ignored, because the Tag tells the model which item
                // the value belongs to.
                if (cmb.Tag == null)
                {
                    return;
                }
                if (cmb.SelectedItem != null)
                {
                    // The model gets the Tag, the control's Name (which setting changed) and the
                    // selected item's text.
                    model.Resultion_SelectionChanged(cmb.Tag.ToString(), cmb.Name.ToString(), cmb.SelectedItem.ToString());
                }
            }

        }

        /// <summary>
        /// bitrate改变
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Bitrate_TextChanged(object sender, TextChangedEventArgs e)
        {
            TextBox cmb = sender as TextBox;
            if (cmb.Tag == null)
            {
                return;
            }
            // 解决多个重复项在控制台重复提示的问题
            if (cmb.Text.ToString() != oldText && BitrateChange == true && !String.IsNullOrEmpty(cmb.Text.ToString()))
            {
                model.Bitrate_TextChanged(cmb.Tag.ToString(), cmb.Name.ToString(), cmb.Text.ToString());
                // The sent text is remembered, so the same value arriving again is not sent twice.
                oldText = cmb.Text.ToString();
                // Clearing the flag lets at most one text change per mouse press reach the model.
                // For example, after a press, "2" is sent, and "20" or a later reset of the box is
                // dropped until the box is pressed again.
                BitrateChange = false;

            }
        }

        /// <summary>
        /// 单选事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CheckOne_Click(object sender, RoutedEventArgs e)
        {
            RadioButton cmb = sender as RadioButton;
            if (cmb.Tag == null)
            {
                return;
            }
            // IsChecked is a bool?, so the model receives "True", "False", or an empty string when
            // the state is unset.
            model.Resultion_SelectionChanged(cmb.Tag.ToString(), cmb.Name.ToString(), cmb.IsChecked.ToString());
        }
        /// <summary>
        /// DynamicBitrate 改变
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Dynamic_Click(object sender, RoutedEventArgs e)
        {
            CheckBox cmb = sender as CheckBox;
            if (cmb.Tag == null)
            {
                return;
            }
            // The checkbox goes through the same model method as the combo boxes, which tells
            // settings apart by the Name.
            model.Resultion_SelectionChanged(cmb.Tag.ToString(), cmb.Name.ToString(), cmb.IsChecked.ToString());
        }

        /// <summary>
        /// 还原
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Restore_Click(object sender, RoutedEventArgs e)
        {
            // The grid's first visual child must be a Decorator holding a ScrollViewer. If it is
            // not, nothing scrolls. Here the grid moves to horizontal offset 7 and no values
            // change.
            var border = VisualTreeHelper.GetChild(DataShow, 0) as Decorator;
            if (border != null)
            {
                var scroll = border.Child as ScrollViewer;
                if (scroll != null)
                {
                    scroll.ScrollToHorizontalOffset(7);
                }
            }
        }

        #region 流

        private void Stream_MouseDown(object sender, MouseButtonEventArgs e)
        {
            StackPanel cmb = sender as StackPanel;
            double position = 0.0;
            // Tags "0", "1" and "2" give offsets 0, 575 and 1150 and CurShowIndex 0, 1 and 2. Any
            // other Tag scrolls to 0 and leaves CurShowIndex as it was.
            if (cmb.Tag.ToString() == "0")
            {
                position = 0;
                model.CurShowIndex = 0;
            }
            if (cmb.Tag.ToString() == "1")
            {
                position = 5 * 115;
                model.CurShowIndex = 1;
            }
            if (cmb.Tag.ToString() == "2")
            {
                position = 5 * 115 * 2;
                model.CurShowIndex = 2;
            }

            // Same template walk as Restore_Click: Decorator first, then its ScrollViewer.
            var border = VisualTreeHelper.GetChild(DataShow, 0) as Decorator;
            if (border != null)
            {
                var scroll = border.Child as ScrollViewer;
                if (scroll != null)
                {
                    scroll.ScrollToHorizontalOffset(position);
                }
            }
        }
        #endregion

        private void Bitrate_TextChanged1(object sender, TextChangedEventArgs e)
        {
            TextBox cmb = sender as TextBox;
            if (cmb.Tag == null)
            {
                return;
            }
            // 解决多个重复项在控制台重复提示的问题
            if (cmb.Text.ToString() != oldText1 && BitrateChange1 == true && !String.IsNullOrEmpty(cmb.Text.ToString()))
            {
                model.Bitrate_TextChanged(cmb.Tag.ToString(), cmb.Name.ToString(), cmb.Text.ToString());
                oldText1 = cmb.Text.ToString();
                BitrateChange1 = false;
                // After a value is sent, focus moves to the Apply button. Only this second box
                // does so.
                Apply.Focus();
            }
        }

        private void Bitrate_TextChanged2(object sender, TextChangedEventArgs e)
        {
            TextBox cmb = sender as TextBox;
            if (cmb.Tag == null)
            {
                return;
            }
            // 解决多个重复项在控制台重复提示的问题
            if (cmb.Text.ToString() != oldText2 && BitrateChange2 == true && !String.IsNullOrEmpty(cmb.Text.ToString()))
            {
                model.Bitrate_TextChanged(cmb.Tag.ToString(), cmb.Name.ToString(), cmb.Text.ToString());
                oldText2 = cmb.Text.ToString();
                BitrateChange2 = false;
            }
        }

        private void Click_Bitrate(object sender, MouseButtonEventArgs e)
        {
            // A mouse press on the first box arms it, so its next different, non-empty text is
            // sent.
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
