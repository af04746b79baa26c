using System.Windows.Controls;

namespace UnifyTool.Module.Report.Views
{
    /// <summary>
    /// The column selection dialog: a check box for each report column, Cancel and OK.
    /// </summary>
    public partial class ColumnSelectionView : UserControl
    {
        public ColumnSelectionView()
        {
            InitializeComponent();
        }
    }
}
