/*
 * View model for a simple confirmation dialog. It shows MessageInfo and closes through its dialog
 * parent with Yes from OK or No from Cancel. DialogParent must be assigned before either button is
 * used, because SetDialogResult calls it directly.
 */
using Caliburn.Micro;
using System.Windows;
using Honeywell.Application.Core;
using Honeywell.Application.Interfaces;
using Honeywell.Application;
using UnifyTool.Module.BasicSetting.Views;
using System.ComponentModel;

namespace UnifyTool.Module.BasicSetting.ViewModels
{
    [ViewModel]
    public class ReMessageBoxViewModel : Screen, IDialogScreen, INotifyPropertyChanged
    {
        /// <summary>
        /// Filled in by OnLoaded from the attached view; nothing else in this class reads it.
        /// </summary>
        ReMessageBoxView virew;

        #region IDialogScreen 成员

        public IDialogParentScreen DialogParent { get; set; }

        #endregion

        #region Event
        public override event PropertyChangedEventHandler PropertyChanged;
        private void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        private string _messageInfo;
        public string MessageInfo
        {
            get { return _messageInfo; }
            set
            {
                _messageInfo = value;
                // Raises the notification on every assignment, even when the text is unchanged.
                OnPropertyChanged("MessageInfo");
            }
        }
        #endregion

        protected override void OnViewLoaded(object view)
        {
            base.OnViewLoaded(view);
            
        }
        public void SetDialogResult(DialogResult result)
        {
            DialogParent.SetDialogResult(result);
        }
        
        public void OnLoaded()
        {
            // Passing null asks for the view attached under the default context.
            virew = this.GetView(null) as ReMessageBoxView;
        }
        public void OK()
        {
            this.SetDialogResult(DialogResult.Yes);
        }
        public void Cancel()
        {
            this.SetDialogResult(DialogResult.No);
        }
    }
}
