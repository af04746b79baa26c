/*
 * Keeps at most one Expander open at a time and lets a check-all box set the row checkboxes of a
 * matching DataGrid. Controls are paired by name: one character taken from the expander or
 * checkbox name is appended to "showlist" to find the grid. GetVisualChild searches the visual
 * tree depth-first to reach each row's checkbox.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace UnifyTool.Module.BasicSetting.Views
{
    public partial class ViedeoStreamView : UserControl
    {

        public ViedeoStreamView()
        {
            InitializeComponent();
        }

        private string currExper = "";

        /// <summary>
        /// When Exper_Expanded collapses the previously open expander, this handler clears
        /// currExper, and the Expanded handler then records the new name.
        /// </summary>
        private void Exper_Collapsed(object sender, RoutedEventArgs e)
        {
            if (this.currExper == ((sender as Expander).Name))
            {
                this.currExper = string.Empty;
            }

            Expander s = sender as Expander;

            var list = this.FindName("showlist" + s.Name.Substring(5, 1));
        }

        private void Exper_Expanded(object sender, RoutedEventArgs e)
        {
            // An empty currExper means no expander is open, so there is nothing to close.
            if (this.currExper != string.Empty)
            {
                (this.FindName(this.currExper) as Expander).IsExpanded = false;
            }

            this.currExper = (sender as Expander).Name;
        }

        /// <summary>
        /// Returns the first T, in depth-first order, that satisfies predicate, or null. A child
        /// that is a T but fails predicate is skipped, and its descendants are not searched.
        /// </summary>
        public T GetVisualChild<T>(DependencyObject parent, Func<T, bool> predicate) where T : Visual
        {
            int count = VisualTreeHelper.GetChildrenCount(parent);
            for (int i = 0; i < count; ++i)
            {
                var child = VisualTreeHelper.GetChild(parent, i);
                var result = child as T;
                if (result == null)
                {
                    result = GetVisualChild(child, predicate);
                    if (result != null)
                        return result;
                }
                else
                {
                    if (predicate(result))
                        return result;
                }
            }

            return default(T);
        }

        private void CheckAll_Click(object sender, RoutedEventArgs e)
        {
            CheckBox cb = sender as CheckBox;

            // The ninth character of the checkbox name selects the grid, e.g. a name whose ninth
            // character is 2 targets "showlist2".
            DataGrid dg = this.FindName("showlist" + cb.Name.Substring(8, 1)) as DataGrid;
            for (int i = 0; i < dg.Items.Count; i++)
            {
                FrameworkElement element = dg.Columns[0].GetCellContent(dg.Items[i]);

                CheckBox chk = GetVisualChild<CheckBox>(element,
                  (v) => v.Name == "chkOneData");
                if (chk != null)
                {
                    // Copies the nullable value, so an indeterminate check-all box also makes each
                    // row indeterminate.
                    chk.IsChecked = cb.IsChecked;
                }
            }
        }
    }
}
