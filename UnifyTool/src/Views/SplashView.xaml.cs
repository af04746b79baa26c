using System.Windows;
using Caliburn.Micro;
using Honeywell.Application;
using Honeywell.Application.Interfaces;
using UnifyTool.ViewModels;

namespace UnifyTool.Views
{
    /// <summary>
    /// The splash window; it serves SplashViewModel and is its dialog parent, so Apply closes it.
    /// </summary>
    public partial class SplashView : Window, IDialogParentScreen
    {
        public SplashView()
        {
            InitializeComponent();
            var viewModel = IoC.Get<SplashViewModel>();
            viewModel.DialogParent = this;
            ViewModelBinder.Bind(viewModel, this, null);
        }

        public void SetDialogResult(DialogResult result)
        {
            Close();
        }
    }
}
