/*
 * Bindable holder for the import dialog's certificate name, password and file path. Each setter
 * stores the value and raises PropertyChanged with its property name, even when the value is
 * unchanged. Nothing here checks the values.
 */
using System.ComponentModel;

namespace UnifyTool.Module.Security.Data
{
    /// <summary>
    /// The import-CA dialog's name, password and chosen file.
    /// </summary>
    public class ImportCAData : INotifyPropertyChanged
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

        /// <summary>
        /// Holds only the path text. Nothing here opens the file or checks that it exists.
        /// </summary>
        private string _filePath;
        public string FilePath
        {
            get { return _filePath; }
            set
            {
                _filePath = value;
                this.OnPropertyChanged("FilePath");
            }
        }
    }
}
