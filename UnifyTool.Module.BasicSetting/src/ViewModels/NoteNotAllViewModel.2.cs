/*
 * Confirmation dialog that shows ShowInfoMessage. When the view loads, it copies the message into
 * the view resource NoteShowInfoRes; Cancel closes with a Cancel result and Apply closes with an
 * OK result.
 */
using System.ComponentModel;
using System.Reflection;
using Caliburn.Micro;
using Honeywell.Application;
using Honeywell.Application.Core;
using Honeywell.Application.Interfaces;
using UnifyTool.Module.BasicSetting.Views;

namespace UnifyTool.Module.BasicSetting.ViewModels
{
    [ViewModel]
    public class NoteNotAllViewModel : Screen, IDialogScreen
    {
        /// <summary>
        /// Copied into the view once at load, so it must be set before the view loads; later
        /// changes are not shown.
        /// </summary>
        public string ShowInfoMessage { get; set; }
        private NoteNotAllView curView;

        public override event PropertyChangedEventHandler PropertyChanged;
        private void OnPropertyChanged(string propertyName)
        {
            var handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        public IDialogParentScreen DialogParent { get; set; }
        public void SetDialogResult(DialogResult result)
        {
            DialogParent.SetDialogResult(result);
        }
        protected override void OnViewLoaded(object view)
        {
            base.OnViewLoaded(view);
            // The view must be a NoteNotAllView, since the cast result is used without a check.
            curView = view as NoteNotAllView;
            curView.Resources["NoteShowInfoRes"] = this.ShowInfoMessage;
            curView.DataContext = this;
        }
        public void Cancel()
        {
            SetDialogResult(DialogResult.Cancel);
        }

        public void Apply()
        {
            SetDialogResult(DialogResult.OK);
        }
    }
}
