/*
 * Holds a list of MyDevice entries for binding and tells listeners when ListDevices is given a new
 * value.
 */
using System.Collections.Generic;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.ComponentModel;
using System.Security.Cryptography;

namespace UnifyTool.Module.BasicSetting.Data
{
    public class ConflictingCameraData : INotifyPropertyChanged
    {
        private List<MyDevice> _ListDevices;
        public event PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        public List<MyDevice> ListDevices
        {
            get { return _ListDevices; }
            // Every assignment raises "ListDevices", even for the same list. Adding to or removing
            // from the List<T> raises nothing, so a bound view refreshes only when a list is
            // assigned.
            set
            {
                _ListDevices = value;
                this.OnPropertyChanged("ListDevices");
            }
        }
    }
}
