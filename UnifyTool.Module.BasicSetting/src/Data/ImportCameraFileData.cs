/*
 * Bindable state for an import view: a label string, an enable flag and two Visibility values.
 * Each setter stores its value and raises PropertyChanged with the property name on every
 * assignment. There is no equality check and no link between the properties.
 */
using System.ComponentModel;
using System.Windows;

namespace UnifyTool.Module.BasicSetting.Data
{
    public class ImportCameraFileData : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
        private string _selectLabel;
        public string SelectLabel
        {
            // SelectLabel starts null and NextEnable starts false until assigned.
            get
            {
                return _selectLabel;
            }
            set
            {
                _selectLabel = value;
                OnPropertyChanged("SelectLabel");
            }
        }
        private bool _NextEnable;
        public bool NextEnable
        {
            get
            {
                return _NextEnable;
            }
            set
            {
                _NextEnable = value;
                OnPropertyChanged("NextEnable");
            }
        }
        /// <summary>
        /// Starts Hidden. DropImgVisible below has no initializer, so it starts at the enum
        /// default, Visible, and the two values are not tied to each other.
        /// </summary>
        private Visibility _invalidDevice = Visibility.Hidden;
        public Visibility InvalidDevice
        {
            get
            {
                return _invalidDevice;
            }
            set
            {
                _invalidDevice = value;
                OnPropertyChanged("InvalidDevice");
            }
        }
        private Visibility _dropImgVisible;
        public Visibility DropImgVisible
        {
            get
            {
                return _dropImgVisible;
            }
            set
            {
                _dropImgVisible = value;
                OnPropertyChanged("DropImgVisible");
            }
        }
    }
}
