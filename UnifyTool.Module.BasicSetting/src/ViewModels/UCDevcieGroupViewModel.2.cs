/*
 * Bindable holder for a group of devices: a model name plus the list of Device objects in that
 * group. Both properties raise PropertyChanged when set. Changing items inside the list raises
 * nothing, because only replacing the whole list notifies.
 */
using System.Collections.Generic;
using Honeywell.Application.Core;
using Caliburn.Micro;
using System.ComponentModel;


namespace UnifyTool.Module.BasicSetting.ViewModels
{
    [ViewModel]
    public class UCDevcieGroupViewModel : Screen, INotifyPropertyChanged
    {
        public override event PropertyChangedEventHandler PropertyChanged;
        private void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        private string _name;
        public string ModelName
        {
            get
            {
                return _name;
            }
            set
            {
                // An equal value returns early, so bindings are not notified again for the same
                // name.
                if (value == _name) return;
                _name = value;
                OnPropertyChanged("ModelName");
            }
        }

        /// <summary>
        /// Starts as an empty list, so DeviceModel is never null unless a caller assigns null.
        /// </summary>
        private List<Device> _hashModel = new List<Device>();
        public List<Device> DeviceModel
        {
            get { return _hashModel; }
            set
            {
                _hashModel = value;
                OnPropertyChanged("DeviceModel");
            }
        }

        public UCDevcieGroupViewModel()
            : base()
        {

        }

        protected override void OnInitialize()
        {
            base.OnInitialize();
        }

        protected override void OnActivate()
        {
            base.OnActivate();
        }
    }
}
