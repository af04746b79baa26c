/*
 * Passes the Loaded event and each GUID checkbox click to the RemoveVaViewModel in DataContext.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using UnifyTool.Module.Configuration.ViewModels;

namespace UnifyTool.Module.Configuration.Views
{
    /// <summary>
    /// Interaction logic for RemoveVaView.xaml
    /// </summary>
    public partial class RemoveVaView : UserControl
    {
        public RemoveVaView()
        {
            InitializeComponent();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            (DataContext as RemoveVaViewModel)?.OnLoaded();
        }

        /// <summary>
        /// The checkbox's Tag supplies the string handed to ChoiceGUID; a non-string Tag arrives as
        /// null.
        /// </summary>
        private void ChoiceGUID_Click(object sender, RoutedEventArgs e)
        {
            (DataContext as RemoveVaViewModel)?.ChoiceGUID(sender, (sender as CheckBox).Tag as string);
        }
    }
}
