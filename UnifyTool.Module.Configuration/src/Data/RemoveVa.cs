/*
 * Holds the bindable state of the remove dialog: ten name slots, nine visibility flags and the
 * device list. Each of these raises PropertyChanged under its own name when set, so bound controls
 * refresh. Setters raise the event even when the new value equals the old one. GuidList is a plain
 * auto-property and raises no notification, so assigning a new list does not tell bindings.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using UnifyTool.Module.BasicSetting.Data;

namespace UnifyTool.Module.Configuration.Data
{
    /// <summary>
    /// What the Remove VA dialog shows: the devices, the package name of each of the ten package
    /// columns (a package keeps its column) with the columns' visibility, and the chosen
    /// package/device pairs.
    /// </summary>
    public class RemoveVa : INotifyPropertyChanged
    {
        /// <summary>
        /// Only assignment through ListDevices notifies. Adding to or removing from the list itself
        /// sends nothing.
        /// </summary>
        private List<MyDevice> _listDevices;
        /// <summary>
        /// Package names for columns one to ten, in order. An unused column keeps null.
        /// </summary>
        private string _firstName;
        private string _secondName;
        private string _threeName;
        private string _fourName;
        private string _fiveName;
        private string _sixName;
        private string _sevenName;
        private string _eightName;
        private string _nineName;
        private string _tenName;
        /// <summary>
        /// Column one has no visibility field. Columns two to ten start Collapsed until a caller
        /// sets them.
        /// </summary>
        private Visibility _secondName_Visibility = Visibility.Collapsed;
        private Visibility _threeName_Visibility = Visibility.Collapsed;
        private Visibility _fourName_Visibility = Visibility.Collapsed;
        private Visibility _fiveName_Visibility = Visibility.Collapsed;
        private Visibility _sixName_Visibility = Visibility.Collapsed;
        private Visibility _sevenName_Visibility = Visibility.Collapsed;
        private Visibility _eightName_Visibility = Visibility.Collapsed;
        private Visibility _nineName_Visibility = Visibility.Collapsed;
        private Visibility _tenName_Visibility = Visibility.Collapsed;

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The string must equal the property name exactly, because bindings match on it.
        /// </summary>
        private void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// A null list is stored and announced like any other value.
        /// </summary>
        public List<MyDevice> ListDevices
        {
            get { return _listDevices; }
            set
            {
                _listDevices = value;
                OnPropertyChanged("ListDevices");
            }
        }

        /// <summary>
        /// The package/device pairs ticked for removal.
        /// </summary>
        public List<GuidList> GuidList { get; set; }

        /// <summary>
        /// Column one's name. Unlike the other nine, it has no matching visibility property.
        /// </summary>
        public string FirstName
        {
            get { return _firstName; }
            set
            {
                _firstName = value;
                OnPropertyChanged("FirstName");
            }
        }

        /// <summary>
        /// Setting a name does not change its visibility flag. The two are set separately, so a
        /// filled name can stay collapsed.
        /// </summary>
        public string SecondName
        {
            get { return _secondName; }
            set
            {
                _secondName = value;
                OnPropertyChanged("SecondName");
            }
        }

        public string ThreeName
        {
            get { return _threeName; }
            set
            {
                _threeName = value;
                OnPropertyChanged("ThreeName");
            }
        }

        public string FourName
        {
            get { return _fourName; }
            set
            {
                _fourName = value;
                OnPropertyChanged("FourName");
            }
        }

        public string FiveName
        {
            get { return _fiveName; }
            set
            {
                _fiveName = value;
                OnPropertyChanged("FiveName");
            }
        }

        public string SixName
        {
            get { return _sixName; }
            set
            {
                _sixName = value;
                OnPropertyChanged("SixName");
            }
        }

        public string SevenName
        {
            get { return _sevenName; }
            set
            {
                _sevenName = value;
                OnPropertyChanged("SevenName");
            }
        }

        public string EightName
        {
            get { return _eightName; }
            set
            {
                _eightName = value;
                OnPropertyChanged("EightName");
            }
        }

        public string NineName
        {
            get { return _nineName; }
            set
            {
                _nineName = value;
                OnPropertyChanged("NineName");
            }
        }

        /// <summary>
        /// The last slot. A package beyond the tenth has no column in this class.
        /// </summary>
        public string TenName
        {
            get { return _tenName; }
            set
            {
                _tenName = value;
                OnPropertyChanged("TenName");
            }
        }

        /// <summary>
        /// Each flag pairs with the name of the same number. Callers must set both for a column to
        /// show a name.
        /// </summary>
        public Visibility SecondName_Visibility
        {
            get { return _secondName_Visibility; }
            // Setting Visible or Collapsed raises the event even when the value is unchanged.
            set
            {
                _secondName_Visibility = value;
                OnPropertyChanged("SecondName_Visibility");
            }
        }

        public Visibility ThreeName_Visibility
        {
            get { return _threeName_Visibility; }
            set
            {
                _threeName_Visibility = value;
                OnPropertyChanged("ThreeName_Visibility");
            }
        }

        public Visibility FourName_Visibility
        {
            get { return _fourName_Visibility; }
            set
            {
                _fourName_Visibility = value;
                OnPropertyChanged("FourName_Visibility");
            }
        }

        public Visibility FiveName_Visibility
        {
            get { return _fiveName_Visibility; }
            set
            {
                _fiveName_Visibility = value;
                OnPropertyChanged("FiveName_Visibility");
            }
        }

        public Visibility SixName_Visibility
        {
            get { return _sixName_Visibility; }
            set
            {
                _sixName_Visibility = value;
                OnPropertyChanged("SixName_Visibility");
            }
        }

        public Visibility SevenName_Visibility
        {
            get { return _sevenName_Visibility; }
            set
            {
                _sevenName_Visibility = value;
                OnPropertyChanged("SevenName_Visibility");
            }
        }

        public Visibility EightName_Visibility
        {
            get { return _eightName_Visibility; }
            set
            {
                _eightName_Visibility = value;
                OnPropertyChanged("EightName_Visibility");
            }
        }

        public Visibility NineName_Visibility
        {
            get { return _nineName_Visibility; }
            set
            {
                _nineName_Visibility = value;
                OnPropertyChanged("NineName_Visibility");
            }
        }

        /// <summary>
        /// Unlike Hidden, Collapsed also frees the column's layout space.
        /// </summary>
        public Visibility TenName_Visibility
        {
            get { return _tenName_Visibility; }
            set
            {
                _tenName_Visibility = value;
                OnPropertyChanged("TenName_Visibility");
            }
        }
    }
}
