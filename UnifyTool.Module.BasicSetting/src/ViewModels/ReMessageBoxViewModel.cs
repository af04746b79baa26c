/*
 * Backs a confirmation dialog that shows a bindable MessageInfo text and closes through the parent
 * dialog host. OK and Cancel both forward a DialogResult to DialogParent, which must be assigned
 * before either is invoked. OnLoaded caches the view via Caliburn.Micro's GetView.
 */
using Caliburn.Micro;
using Honeywell.Application.Core;
using Honeywell.Application.Events;
using Honeywell.Application.UiModels;
using Honeywell.Application.Interfaces;
using Honeywell.Style.UiModel;
using UnifyTool.Module.BasicSetting.Data;
using UnifyTool.Module.BasicSetting.Views;
using System.ComponentModel;
using Honeywell.Application;
using System.Windows;
using System.Windows.Controls;

namespace UnifyTool.Module.BasicSetting.ViewModels
{
    [ViewModel(false)]
    public class ReMessageBoxViewModel : Screen, IDialogScreen , INotifyPropertyChanged
    {
        #region IDialogScreen
        /// <summary>
        /// get/set dialogvindow
        /// </summary>
        public IDialogParentScreen DialogParent { get; set; }

        #endregion
        #region member
        /// <summary>
        /// Filled only by OnLoaded, and not read anywhere else in this class.
        /// </summary>
        private ReMessageBoxView virew;
        public override event PropertyChangedEventHandler PropertyChanged;
        private void OnPropertyChanged(string propertyName)
        {
            // The null-conditional call skips raising the event when no handler is attached.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
        private string _messageInfo;
        public string MessageInfo
        {
            get { return _messageInfo; }
            set
            {
                _messageInfo = value;
                OnPropertyChanged("MessageInfo");
            }
        }

        #endregion
        protected override void OnViewLoaded(object view)
        {
            base.OnViewLoaded(view);
        }

        /// <summary>
        /// set dialog result
        /// </summary>
        /// <param name="result"></param>
        public void SetDialogResult(DialogResult result)
        {
            // DialogParent is not null-checked, so calling this before the host assigns it throws.
            DialogParent.SetDialogResult(result);
        }

        public void OnLoaded()
        {
            // GetView(null) returns the view registered under the default context. It yields null
            // if the view is missing or of another type.
            virew = GetView(null) as ReMessageBoxView;
        }

        public void OK()
        {
            SetDialogResult(DialogResult.OK);
        }

        public void Cancel()
        {
            SetDialogResult(DialogResult.Cancel);
        }
    }
}
