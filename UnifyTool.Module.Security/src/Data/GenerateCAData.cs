/*
 * Bindable holder for the three strings of the generate dialog. Each setter stores the value and
 * raises PropertyChanged with its property name, so bound fields refresh, even when the value is
 * unchanged. The two passwords are stored as given and never compared here.
 */
using System.ComponentModel;

namespace UnifyTool.Module.Security.Data
{
    /// <summary>
    /// The generate-CA dialog's name and passwords.
    /// </summary>
    public class GenerateCAData : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The name argument must match the property exactly for bindings to update.
        /// </summary>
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

        private string _confirmPassWord;
        /// <summary>
        /// Starts null, like the other two fields, until the dialog writes to it.
        /// </summary>
        public string ConfirmPassWord
        {
            get { return _confirmPassWord; }
            set
            {
                _confirmPassWord = value;
                this.OnPropertyChanged("ConfirmPassWord");
            }
        }
    }
}
