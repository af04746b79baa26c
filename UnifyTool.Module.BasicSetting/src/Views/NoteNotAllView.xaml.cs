/*
 * Code-behind for a view that only loads its XAML layout and has no logic of its own.
 */
using System.Windows.Controls;

namespace UnifyTool.Module.BasicSetting.Views
{
    /// <summary>
    /// NoteNotAllView.xaml 的交互逻辑
    /// </summary>
    public partial class NoteNotAllView : UserControl
    {
        public NoteNotAllView()
        {
            InitializeComponent();
        }
    }
}
