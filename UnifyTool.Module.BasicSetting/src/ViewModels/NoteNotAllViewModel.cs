/*
 * Shows a message in a dialog and closes it with Ok or Cancel. When the view loads, OnViewLoaded
 * copies ShowInfoMessage into the view's resources under the key NoteShowInfoRes and makes this
 * object the view's data context. Cancel and Apply both close the dialog through DialogParent, so
 * the host must set ShowInfoMessage and DialogParent before the dialog opens.
 */
namespace UnifyTool.Module.BasicSetting.ViewModels
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using Caliburn.Micro;
    using System.ComponentModel;
    using Honeywell.Application;
    using Honeywell.Application.Core;
    using Honeywell.Application.Helper;
    using Honeywell.Style.UiModel;
    using Honeywell.Application.Interfaces;
    using UnifyTool.Module.BasicSetting.Views;

    /// <summary>
    /// Device  status not all
    /// </summary>
    [ViewModel]
    public class NoteNotAllViewModel : Screen, IDialogScreen
    {
        private NoteNotAllView curView;
        /// <summary>
        /// Copied into the view only once, on load; the setter raises no change notification, so
        /// later values are not shown.
        /// </summary>
        public string ShowInfoMessage
        {
            get;
            set;
        }
        #region Attribute
        public override event PropertyChangedEventHandler PropertyChanged;
        private void OnPropertyChanged(string propertyName)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion

        /// <summary>
        /// Location by parent
        /// </summary>
        public IDialogParentScreen DialogParent
        {
            get;
            set;
        }

        #region Interface IDialogScreen Member
        /// <summary>
        /// Close Dialog with result
        /// </summary>
        /// <param name="result">Dialog result</param>
        public void SetDialogResult(DialogResult result)
        {
            // A null DialogParent throws here, because nothing checks it.
            DialogParent.SetDialogResult(result);
        }
        #endregion

        protected override void OnViewLoaded(object view)
        {
            base.OnViewLoaded(view);
            // The as cast yields null for any other view type, and the next line would then throw.
            this.curView = view as NoteNotAllView;
            curView.Resources["NoteShowInfoRes"] = this.ShowInfoMessage;
            curView.DataContext = this;
        }

        #region Operate

        public void Cancel()
        {
            this.SetDialogResult(DialogResult.Cancel);
        }

        public void Apply()
        {
            this.SetDialogResult(DialogResult.Ok);
        }
        #endregion
        /// <summary>
        /// Initialize the dialog
        /// </summary>
        public NoteNotAllViewModel()
        {
        }
    }
}
