/*
 * Lets only one of this view's Expanders be open at a time, and lets a "check all" CheckBox set
 * every row checkbox in a matching DataGrid. Controls are linked by name: a single character taken
 * at a fixed position in the Expander or CheckBox name is appended to "showlist" to find the
 * DataGrid.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace UnifyTool.Module.BasicSetting.Views
{
    /// <summary>
    /// ViedeoStreamView.xaml 的交互逻辑
    /// </summary>
    public partial class ViedeoStreamView : UserControl
    {
        /// <summary>
        /// Name of the Expander that is open now, or empty if none is.
        /// </summary>
        private string currExper = "";
        public ViedeoStreamView()
        {
            InitializeComponent();
        }

        void Exper_Collapsed(object sender, RoutedEventArgs e)
        {
            // Cleared only when the Expander that closed is the tracked one.
            if(currExper == (sender as Expander).Name)
            {
                currExper = string.Empty;
            }
            
            var exper1 = sender as Expander;
            // The character at index 5 picks the list, so "Exper3" gives "showlist3"; names
            // shorter than 6 characters throw.
            var names = "showlist" + exper1.Name.Substring(5, 1);
            var datagird1 = this.FindName(names);
            
        }

        private void Exper_Expanded(object sender, RoutedEventArgs e)
        {
            if (currExper != string.Empty)
            {
                (this.FindName(currExper) as Expander).IsExpanded = false;
            }
            currExper = (sender as Expander).Name;
        }

        

        /// <summary>
        /// Depth-first search for the first descendant of type T that passes predicate. The
        /// children of a T that fails the test are not searched. Returns null when nothing matches.
        /// </summary>
        public T GetVisualChild<T>(DependencyObject parent, Func<T, bool> predicate) where T : Visual
        {
            // 获取该control其下包含的集合的个数，即里面包括多少control和canvas等
            int childrenCount = VisualTreeHelper.GetChildrenCount(parent);
            for (int i = 0; i < childrenCount; i++)
            {
                // 取第i个component，注意是component，此时还不知道是control还是canvas
                var child = VisualTreeHelper.GetChild(parent, i);

                // 将component转换为T类型，如果不是T类型，则转换为null
                T correctlyTyped = child as T;

                // 如果不是T类型，则递归查找它的孩子节点中是否有T类型
                if (correctlyTyped == null)
                {
                    // 如果没找到，则继续在它的孩子节点中递归查找  
                    correctlyTyped = GetVisualChild(child, predicate);

                    // 如果找到了，则跳出循环，返回。
                    if (correctlyTyped != null)
                    {
                        return correctlyTyped;
                    }
                }
                // 如果转换为T类型，则调用predicate方法来判断该T是否是期望的结果。
                else
                {
                    // 如果是则返回，否则继续
                    if (predicate(correctlyTyped))
                    {
                        return correctlyTyped;
                    }
                }
            }
            // 如果所有的子节点递归查找之后，没有一个符合条件的节点，则返回null
            return null;
        }

        private void CheckAll_Click(object sender, RoutedEventArgs e)
        {
            
            CheckBox ckb = (sender as CheckBox);

            // The character at index 8 picks the grid, so "CheckAll2" gives "showlist2".
            DataGrid Dgrid = (FindName("showlist" + ckb.Name.Substring(8, 1))) as DataGrid;

            //改变选中内容色 
            for (int i = 0; i < Dgrid.Items.Count; i++)
            {
                FrameworkElement objChk = Dgrid.Columns[0].GetCellContent(Dgrid.Items[i]);
                CheckBox curChk = GetVisualChild<CheckBox>(objChk, delegate (CheckBox v) { return v.Name == "chkOneData"; });
                if (curChk != null)
                {
                    // Copies the header's IsChecked, including null for a three-state box, to each
                    // row's "chkOneData" checkbox.
                    curChk.IsChecked = ckb.IsChecked;
                }
            }
        }
    }
}
