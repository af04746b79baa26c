/*
 * Bindable state for a multisensor device view: a device list, host name, MAC and IP strings, a
 * current index and two flags. Each property stores its value in its own field and then raises
 * PropertyChanged with its own name. There is no equality check, so every assignment notifies even
 * when the value is unchanged. No property reads or changes another.
 */
using System.Collections.Generic;
using System.ComponentModel;

namespace UnifyTool.Module.BasicSetting.Data
{
    public class DeviceMultisensorData : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Checks for subscribers before raising. The names passed in must match the property names
        /// exactly, or bindings will not refresh.
        /// </summary>
        private void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        private bool _SaveAllDevice;
        public bool SaveAllDevice
        {
            get { return _SaveAllDevice; }
            set
            {
                _SaveAllDevice = value;
                this.OnPropertyChanged("SaveAllDevice");
            }
        }

        private List<DeviceMultisensorDevice> _ListDevices;
        public List<DeviceMultisensorDevice> ListDevices
        {
            get { return _ListDevices; }
            // Replacing the list notifies. Edits inside the List<T> do not, so a bound view
            // refreshes only when a list is assigned.
            set
            {
                _ListDevices = value;
                this.OnPropertyChanged("ListDevices");
            }
        }
        private string _HostName;
        public string HostName
        {
            get { return _HostName; }
            set
            {
                _HostName = value;
                this.OnPropertyChanged("HostName");
            }
        }
        private string _MacAddrUpper;
        public string MacAddrUpper
        {
            get { return _MacAddrUpper; }
            set
            {
                _MacAddrUpper = value;
                this.OnPropertyChanged("MacAddrUpper");
            }
        }
        private string _IpAddr;
        public string IpAddr
        {
            get { return _IpAddr; }
            set
            {
                _IpAddr = value;
                this.OnPropertyChanged("IpAddr");
            }
        }
        private int _nCurShowIndex;
        public int CurShowIndex
        {
            get { return _nCurShowIndex; }
            // Stored as given. Nothing here checks it against the size of ListDevices, so keeping
            // it in range is up to the caller.
            set
            {
                _nCurShowIndex = value;
                this.OnPropertyChanged("CurShowIndex");
            }
        }

        private bool _EnableSave;
        public bool EnableSave
        {
            get { return _EnableSave; }
            set
            {
                _EnableSave = value;
                this.OnPropertyChanged("EnableSave");
            }
        }
    }
}
