/*
 * Bindable model of an IP assignment form: a DHCP switch, start and end addresses, subnet,
 * gateway, a DNS switch and two DNS server strings. Each bool field backs a pair of properties
 * with opposite meaning, and either setter of a pair raises both names, so views bound to either
 * side refresh. The six string properties only store their value and raise no PropertyChanged, so
 * a bound view sees a new value only when it reads them again. No value is parsed or validated
 * here.
 */
using System.ComponentModel;

namespace UnifyTool.Module.BasicSetting.Data
{
    public class IpAssignmentData : INotifyPropertyChanged
    {
        private bool _isDhcp;        
        private string _starIpAddr;
        private string _endIpaddr;
        private string _subNet;
        private string _gateway;
        private bool _isDnsObtail;
        private string _preferdns;
        private string _alternatedns;

        public IpAssignmentData()
        {
            // Assigns through the properties. IsDhcp = false hits the equality guard and returns
            // early, since the field already defaults to false. No listener can be attached yet,
            // so any events raised here reach no one.
            this.IsDhcp = false;
           this.StarIpAddr = "";
           this.EndIpaddr = "";
           this.SubNet = "";
           this.Gateway = "";
           this.IsDnsObtail = true;
            this.Preferdns = "";
            this.Alternatedns = "";        
        }

        public IpAssignmentData(bool isDhcp, string starIpAddr, string endIpaddr, string subNet, string gateway, bool isDnsObtail, string preferdns, string alternatedns)
        {
            // Stores the arguments unchecked, including null or malformed address strings.
            this.IsDhcp = isDhcp;
           this.StarIpAddr = starIpAddr;
           this.EndIpaddr = endIpaddr;
           this.SubNet = subNet;
           this.Gateway = gateway;
           this.IsDnsObtail = isDnsObtail;
            this.Preferdns = preferdns;
            this.Alternatedns = alternatedns;
        }

        public event PropertyChangedEventHandler PropertyChanged;
        private void NotifyPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        public bool IsDhcp 
        {
            get { return _isDhcp; }
            set
            {
                if (_isDhcp == value) return;
                _isDhcp = value;
                NotifyPropertyChanged("IsDhcp");
                NotifyPropertyChanged("NIsDhcp");
            }
        }

        /// <summary>
        /// The inverse of IsDhcp, stored in the same field. It raises both "IsDhcp" and "NIsDhcp".
        /// </summary>
        public bool NIsDhcp
        {
            get { return !_isDhcp; }
            set
            {
                // Guard example: value false while _isDhcp is true gives true == true, so the
                // setter returns without storing or raising anything.
                if (_isDhcp == (!value)) return;
                _isDhcp = !value;
                NotifyPropertyChanged("IsDhcp");
                NotifyPropertyChanged("NIsDhcp");
            }
        }


        public string StarIpAddr
        {
            get { return _starIpAddr; }
            // The string setters here have no notification. After StarIpAddr is assigned, a bound
            // view keeps showing the old text until it reads the property again.
            set
            {
                _starIpAddr = value;
            }
        }
       

        public string EndIpaddr
        {
            get { return _endIpaddr; }
            set
            {
                _endIpaddr = value;
            }
        }

        public string SubNet
        {
            get { return _subNet; }
            set
            {
                _subNet = value;
            }
        }

        public string Gateway
        {
            get { return _gateway; }
            set
            {
                _gateway = value;
            }
        }

        public bool IsDnsObtail
        {
            get { return _isDnsObtail; }
            set
            {
                if (_isDnsObtail == value) return;
                _isDnsObtail = value;
                NotifyPropertyChanged("IsDnsObtail");
                NotifyPropertyChanged("NIsDnsObtail");
            }
        }

        /// <summary>
        /// The inverse of IsDnsObtail, in one field. It raises "IsDnsObtail" and "NIsDnsObtail".
        /// </summary>
        public bool NIsDnsObtail
        {
            get { return !_isDnsObtail; }
            set
            {
                // Same guard as NIsDhcp. Value true while _isDnsObtail is false means the field
                // already holds !value, so nothing is stored or raised.
                if (_isDnsObtail == (!value)) return;
                _isDnsObtail = !value;
                NotifyPropertyChanged("IsDnsObtail");
                NotifyPropertyChanged("NIsDnsObtail");
            }
        }

        public string Preferdns
        {
            get { return _preferdns; }
            set
            {
                _preferdns = value;
            }
        }
        public string Alternatedns
        {
            get { return _alternatedns; }
            set
            {
                _alternatedns = value;
            }
        }
    }
}
