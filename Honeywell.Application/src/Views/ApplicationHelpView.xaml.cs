/*
 * Code-behind that only loads the help view's layout from markup.
 */
using System.Windows.Controls;

namespace Honeywell.Application.Views
{
    public partial class ApplicationHelpView : UserControl
    {
        public ApplicationHelpView()
        {
            InitializeComponent();
        }
    }
}
