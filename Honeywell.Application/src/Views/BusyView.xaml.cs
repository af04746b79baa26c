/*
 * Code-behind that only loads the busy window's markup.
 */
using System.Windows;

namespace Honeywell.Application.Views
{
    public partial class BusyView : Window
    {
        public BusyView()
        {
            InitializeComponent();
        }
    }
}
