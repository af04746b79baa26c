/*
 * Holds the state of a form that picks an entry from IPList and BrandList, takes login credentials
 * and optional initialization credentials, and sets a brand filter, for data binding. Each
 * property is a backing field plus a setter that stores the value as given, with no validation,
 * and raises PropertyChanged under a hard-coded name through OnPropertyChanged. No property reads
 * or updates another, so keeping lists, selections and flags consistent is left to the caller.
 */
using Microsoft.VisualBasic;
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
    /// <summary>
    /// Holds the discovery and login screen. Every setter raises PropertyChanged, even when the
    /// value is unchanged.
    /// </summary>
    public class AdSettingAutoDisData : INotifyPropertyChanged
    {
        /// <summary>
        /// Raised from every setter, synchronously, so a handler runs on the thread that made the
        /// assignment.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Each setter passes its name as a string literal, so renaming a property without editing
        /// its string leaves bindings to the new name without updates.
        /// </summary>
        private void OnPropertyChanged(string propertyName)
        {
            // With no subscribers the null-conditional call does nothing, so setting properties
            // before any binding attaches is harmless.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// List&lt;T&gt; raises no change events. Bindings refresh only when a new list is
        /// assigned, not on Add or Remove.
        /// </summary>
        private List<string> _IPList;
        public List<string> IPList
        {
            get { return _IPList; }
            set
            {
                _IPList = value;
                this.OnPropertyChanged("IPList");
            }
        }

        private string _selNIC;
        /// <summary>
        /// Not checked against IPList, and assigning a new IPList leaves this value as it was, even
        /// if it no longer appears in the list.
        /// </summary>
        public string SelNIC
        {
            get { return _selNIC; }
            set
            {
                _selNIC = value;
                this.OnPropertyChanged("SelNIC");
            }
        }

        private List<string> _BrandList;
        public List<string> BrandList
        {
            get { return _BrandList; }
            set
            {
                _BrandList = value;
                this.OnPropertyChanged("BrandList");
            }
        }

        private string _selBrand;
        /// <summary>
        /// Like SelNIC, it is kept apart from BrandList, and nothing clears it when the list is
        /// replaced.
        /// </summary>
        public string SelBrand
        {
            get { return _selBrand; }
            set
            {
                _selBrand = value;
                this.OnPropertyChanged("SelBrand");
            }
        }

        private string _loginUserName;
        public string LoginUserName
        {
            get { return _loginUserName; }
            set
            {
                _loginUserName = value;
                this.OnPropertyChanged("LoginUserName");
            }
        }

        private string _loginPassword;
        /// <summary>
        /// Stored and returned as an ordinary string, exactly as entered.
        /// </summary>
        public string LoginPassword
        {
            get { return _loginPassword; }
            set
            {
                _loginPassword = value;
                this.OnPropertyChanged("LoginPassword");
            }
        }

        /// <summary>
        /// Both Skip flags start true, so login and initialization are skipped until the user
        /// clears them.
        /// </summary>
        private bool _skipLogin = true;
        public bool SkipLogin
        {
            get { return _skipLogin; }
            set
            {
                _skipLogin = value;
                this.OnPropertyChanged("SkipLogin");
            }
        }

        private string _initializeUser;
        public string InitializeUser
        {
            get { return _initializeUser; }
            set
            {
                _initializeUser = value;
                this.OnPropertyChanged("InitializeUser");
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
        /// Nothing here compares this with InitializePassWord, and the two fields are stored
        /// independently.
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

        private bool _skipInitialize = true;
        public bool SkipInitialize
        {
            get { return _skipInitialize; }
            set
            {
                _skipInitialize = value;
                this.OnPropertyChanged("SkipInitialize");
            }
        }

        /// <summary>
        /// Starts with a fixed brand name rather than empty, so the filter is already set on first
        /// display.
        /// </summary>
        private string _filterBrand = "Honeywell";
        /// <summary>
        /// Independent of SelBrand and BrandList, and changing it filters nothing by itself in this
        /// class.
        /// </summary>
        public string FilterBrand
        {
            get { return _filterBrand; }
            set
            {
                _filterBrand = value;
                this.OnPropertyChanged("FilterBrand");
            }
        }
    }
}
