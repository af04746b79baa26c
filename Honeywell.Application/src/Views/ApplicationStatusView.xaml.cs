/*
 * Code-behind that only loads the status view's layout from markup.
 */
using System.Windows.Controls;

namespace Honeywell.Application.Views
{
    public partial class ApplicationStatusView : UserControl
    {
        public ApplicationStatusView()
        {
            InitializeComponent();
        }
    }
}
