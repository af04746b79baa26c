/*
 * Code-behind that only loads the preference view's markup.
 */
using System.Windows.Controls;

namespace UnifiedTool.Views
{
    public partial class PreferenceView : UserControl
    {
        public PreferenceView()
        {
            InitializeComponent();
        }
    }
}
