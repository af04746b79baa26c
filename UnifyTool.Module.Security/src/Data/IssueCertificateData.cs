using System.ComponentModel;

namespace UnifyTool.Module.Security.Data
{
    /// <summary>
    /// The issue-certificate dialog's CA name, CA password, validity in days and the CA's
    /// PKCS#12 bytes.
    /// </summary>
    public class IssueCertificateData : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        private string _certificateName;
        public string CertificateName
        {
            get { return _certificateName; }
            set
            {
                _certificateName = value;
                this.OnPropertyChanged("CertificateName");
            }
        }

        private string _initializePassWord;
        public string InitializePassWord
        {
            get { return _initializePassWord; }
            set
            {
                _initializePassWord = value;
                this.OnPropertyChanged("InitializePassWord");
            }
        }

        private string _caValidPeriod = "365";
        /// <summary>
        /// The validity of the issued certificates in days, as typed.
        /// </summary>
        public string CAValidPeriod
        {
            get { return _caValidPeriod; }
            set
            {
                _caValidPeriod = value;
                this.OnPropertyChanged("CAValidPeriod");
            }
        }

        public byte[] BytePKCS { get; set; }
    }
}
