/*
 * Defines the ShowBorder attached property. Setting it to true on a Grid subscribes a Loaded
 * handler, and when the grid loads that handler adds a gray 1-pixel Border for each row and column
 * index pair. The row and column counts are read at load time, not when the property is set.
 * Get/SetShowBorder are the accessor pair that XAML uses.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace UnifyTool.Module.BasicSetting.Core
{
    public class GridHelper
    {
        /// <summary>
        /// 注册附件属性
        /// </summary>
        public static readonly DependencyProperty ShowBorderProperty = DependencyProperty.RegisterAttached
        ("ShowBorder", typeof(bool), typeof(GridHelper),
            new PropertyMetadata(new PropertyChangedCallback(OnShowBorderChanged)));


        /// <summary>
        /// 对属性绑定事件处理
        /// </summary>
        private static void OnShowBorderChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            Grid grid = d as Grid;

            if ((bool)e.OldValue)
            {
                grid.Loaded -= new RoutedEventHandler((s, arg) =>
                {
                    
                });
            }

            if ((bool)e.NewValue)
            {
                grid.Loaded += new RoutedEventHandler((s, arg) =>
                {
                    //获取格子的行数和列数
                    int row = grid.RowDefinitions.Count;
                    int column = grid.ColumnDefinitions.Count;

                    //给每个格子画边框
                    for (int i = 0; i <= row; i++)
                    {
                        for (int j = 0; j <= column; j++)
                        {
                            Border border = new Border
                            {
                                BorderBrush = new  SolidColorBrush( Color.FromRgb(112, 112, 112)),
                                BorderThickness = new Thickness(1)
                            };
                            Grid.SetRow(border, i); //设置有哪几行
                            Grid.SetColumn(border, j);  //设置有哪几列
                            // The borders are added after the existing children, so they are drawn
                            // above them.
                            grid.Children.Add(border); //将创建的边框添加到子元素列表中
                        }
                    }
                });
            }

        }

        /// <summary>
        /// 得到附加属性的值
        /// </summary>
        public static bool GetShowBorder(DependencyObject obj)
        {
            // The metadata gives no default, so an unset value reads as false.
            return (bool)obj.GetValue(ShowBorderProperty);
        }

        /// <summary>
        /// 设置附加属性的值
        /// </summary>
        public static void SetShowBorder(DependencyObject obj, bool value)
        {
            obj.SetValue(ShowBorderProperty, value);
        }
    }
}
