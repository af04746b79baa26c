/*
 * A bindable view model for a device group: a ModelName string and a list of Device objects. Each
 * setter raises PropertyChanged by name so bound views refresh. The initialize and activate
 * overrides only call the base Screen behavior.
 */
using System.Collections.Generic;
using System.ComponentModel;

using Caliburn.Micro;
using Honeywell.Application.Core;

namespace UnifyTool.Module.BasicSetting.ViewModels
{
    [ViewModel(true)]
    public class UCDevcieGroupViewModel : Screen, INotifyPropertyChanged
    {
        #region 字段
        private string _name;
        /// <summary>
        /// Starts as an empty list, so DeviceModel is not null unless a caller assigns null.
        /// </summary>
        private List<Device> _hashModel = new List<Device>();
        #endregion

        #region 属性
        public override event PropertyChangedEventHandler PropertyChanged;
        private void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        public string ModelName
        {
            get => _name;
            set
            {
                // Notification is raised only when the name actually changes.
                if (value == _name) return;
                _name = value;
                OnPropertyChanged("ModelName");
            }
        }
        public List<Device> DeviceModel
        {
            get => _hashModel;
            set
            {
                // Notification fires on every assignment, even with the same reference. Adding to
                // or removing from the list raises nothing, because List<T> has no change
                // notification.
                _hashModel = value;
                OnPropertyChanged("DeviceModel");
            }
        }
        #endregion

        #region 构造函数
        public UCDevcieGroupViewModel()
        {
        }
        #endregion

        #region override
        protected override void OnInitialize()
        {
            base.OnInitialize();
        }

        protected override void OnActivate()
        {
            base.OnActivate();
        }
        #endregion
    }
}
