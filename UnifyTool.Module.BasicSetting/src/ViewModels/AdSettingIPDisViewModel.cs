/*
 * Backs an advanced IP discovery dialog that collects an address range, a port range, login and
 * initialization credentials and an HTTPS choice, then writes them into the shared DeviceList
 * settings. On view load it copies earlier DeviceList values into the AdSettingIPDisData instance
 * bound to the view's AdvanceSetting panel. It also shows or hides the end-of-range inputs to
 * match the stored check boxes. Each text, check box and radio handler updates that data object or
 * the view and then calls checkDiscoverState, which enables the Discover button only while every
 * required field is present and valid. Discover copies the collected values back into DeviceList
 * and closes the dialog with OK; Cancel closes it without writing anything.
 */
using Caliburn.Micro;

using Honeywell.Application;
using Honeywell.Application.Core;
using Honeywell.Application.Interfaces;
using Honeywell.Style.UiModel;

using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

using System.Text.RegularExpressions;


using UnifyTool.Module.BasicSetting.Data;
using UnifyTool.Module.BasicSetting.Views;
using UnifyTool.Module.BasicSetting.Log;


namespace UnifyTool.Module.BasicSetting.ViewModels
{
    /// <summary>
    /// Advanced IP discovery setting ViewModel.
    /// </summary>
    [ViewModel]
    public class AdSettingIPDisViewModel : Screen, IDialogScreen, INotifyPropertyChanged
    {
        /// <summary>
        /// View instance that the handlers below show, hide and enable controls on; it is null
        /// until OnLoaded or OnViewLoaded assigns it, so any handler that runs before then would
        /// dereference null.
        /// </summary>
        private AdSettingIPDisView curView = null;

        /// <summary>
        /// DialogParent
        /// </summary>
        public IDialogParentScreen DialogParent { get; set; }

        /// <summary>
        /// Single data object bound to the view and read by checkDiscoverState; the border colour
        /// strings it holds also act as validity flags.
        /// </summary>
        private AdSettingIPDisData m_Data = new AdSettingIPDisData();
        /// <summary>
        /// Initializes a new instance of the <see cref="AdSettingIPDisViewModel"/> class.
        /// </summary>
        public AdSettingIPDisViewModel()
        {

        }

        /// <summary>
        /// OnLoaded Event
        /// </summary>
        public void OnLoaded()
        {
            curView = (this.GetView() as AdSettingIPDisView);
        }

        /// <summary>
        /// Fills the data from DeviceList first, keeping the data object's own defaults for any
        /// value that is null or empty there, so earlier entries reappear when the dialog is
        /// reopened.
        /// </summary>
        protected override void OnViewLoaded(object view)
        {
            if (!string.IsNullOrEmpty(DeviceList.StartIP))
            {
                m_Data.StartIP = DeviceList.StartIP;
            }
            if (!string.IsNullOrEmpty(DeviceList.EndIP))
            {
                m_Data.EndIP = DeviceList.EndIP;
            }
            if (!string.IsNullOrEmpty(DeviceList.StartPort))
            {
                m_Data.StartPort = DeviceList.StartPort;
            }
            if (!string.IsNullOrEmpty(DeviceList.EndPort))
            {
                m_Data.EndPort = DeviceList.EndPort;
            }
            m_Data.ChkIP = DeviceList.ChkIP;
            // The range check box decides whether the end-address field is shown and which caption
            // labels the start field; when it is off, the stored end address in DeviceList is
            // cleared.
            if (m_Data.ChkIP)
            {
                curView.endIPText.Visibility = Visibility.Visible;
                curView.endIp.Visibility = Visibility.Visible;
                m_Data.StartIPText = LogInterface.GetDynamicResByKey("StartIpRes");
            }
            else
            {
                curView.endIPText.Visibility = Visibility.Collapsed;
                curView.endIp.Visibility = Visibility.Collapsed;
                m_Data.StartIPText = LogInterface.GetDynamicResByKey("IpAssTitleRes");
                DeviceList.EndIP = "";
            }
            m_Data.ChkPort = DeviceList.ChkPort;
            if (m_Data.ChkPort)
            {
                curView.endPortText.Visibility = Visibility.Visible;
                curView.endPort.Visibility = Visibility.Visible;
                m_Data.StartPortText = LogInterface.GetDynamicResByKey("StartPortRes");
            }
            else
            {
                curView.endPortText.Visibility = Visibility.Collapsed;
                curView.endPort.Visibility = Visibility.Collapsed;
                m_Data.StartPortText = LogInterface.GetDynamicResByKey("PortTitleRes");
                DeviceList.EndPort = "";
            }
            // The view is fetched again after the base call, and only then does it become the data
            // context, so the bindings see the values filled in above.
            base.OnViewLoaded(view);
            curView = (GetView() as AdSettingIPDisView);

            curView.AdvanceSetting.DataContext = m_Data;
            // Runs the validation once, so the Discover button starts in the right state before
            // the user types anything.
            checkDiscoverState();
        }
        public void SetDialogResult(DialogResult result)
        {
            DialogParent.SetDialogResult(result);
        }
        /// <summary>
        /// Copies every collected value into DeviceList and then closes with OK, so DeviceList
        /// already holds the new settings when the dialog result arrives.
        /// </summary>
        public void  Discover()
        {
            LogInterface.GetInstance().AddLogToSys(LogInterface.GetInstance().TASK_INFO_INITIALIZE_CHANGE_PASSWORD, LogInterface.GetInstance().RESULTE_SUCCESS, LogInterface.GetDynamicResByKey("LogInitializePSWDTipRes"));
            bool isHttsOnly = false;
            // IsChecked is a nullable bool, so only an explicit true selects HTTPS-only; null or
            // false leaves HTTP and HTTPS both allowed.
            if (true == curView.rdbHttpsonly.IsChecked)
            {
                isHttsOnly = true;
            }
            // Empty or null credentials are stored as empty strings, so DeviceList never receives
            // null for these four fields, even though the IP and port values are copied as they
            // stand.
            DeviceList.LoginUserName = (string.IsNullOrEmpty(m_Data.LoginUserName) ? "" : m_Data.LoginUserName);
            DeviceList.LoginPassword = (string.IsNullOrEmpty(m_Data.LoginPassword) ? "" : m_Data.LoginPassword);
            DeviceList.InitializeUser = (string.IsNullOrEmpty(m_Data.InitializeUser) ? "" : m_Data.InitializeUser);
            DeviceList.InitializePassWord = (string.IsNullOrEmpty(m_Data.InitializePassWord) ? "" : m_Data.InitializePassWord);
            DeviceList.StartIP = m_Data.StartIP;
            DeviceList.EndIP = m_Data.EndIP;
            DeviceList.StartPort = m_Data.StartPort;
            DeviceList.EndPort = m_Data.EndPort;
            DeviceList.IsHTTPSOnly = isHttsOnly;
            DeviceList.ScanType = 1;
            SetDialogResult(DialogResult.OK);
        }
        public void Cancel()
        {
            SetDialogResult(DialogResult.Cancel);
        }

        //IP
        public void ChIP(object sender, EventArgs e)
        {
            CheckBox chk = sender as CheckBox;
            if(null != chk)
            {
                // An indeterminate (null) IsChecked is not false, so it counts as checked here:
                // null gives ch = 1 and shows the end-address field.
                int ch = ((false == chk.IsChecked) ? 0 : 1);
                DeviceList.ChkIP = (ch != 0);
                if (ch != 0)
                {
                    curView.endIPText.Visibility = Visibility.Visible;
                    curView.endIp.Visibility = Visibility.Visible;
                    m_Data.StartIPText = LogInterface.GetDynamicResByKey("StartIpRes");
                }
                else
                {
                    curView.endIPText.Visibility = Visibility.Collapsed;
                    curView.endIp.Visibility = Visibility.Collapsed;
                    m_Data.StartIPText = LogInterface.GetDynamicResByKey("IpAssTitleRes");
                    // Clears only the copy in DeviceList; m_Data.EndIP keeps its text, and
                    // Discover later copies it back.
                    DeviceList.EndIP = "";
                }
            }
        }
        public void ChPort(object sender, EventArgs e)
        {
            CheckBox chk = sender as CheckBox;
            if (null != chk)
            {
                int ch = ((false == chk.IsChecked) ? 0 : 1);
                // Same rule as ChIP, applied to the port range: an indeterminate box counts as
                // checked, and unchecking hides the end-port input and clears DeviceList.EndPort.
                DeviceList.ChkPort = (ch != 0);
                if (ch != 0)
                {
                    curView.endPortText.Visibility = Visibility.Visible;
                    curView.endPort.Visibility = Visibility.Visible;
                    m_Data.StartPortText = LogInterface.GetDynamicResByKey("StartPortRes");
                }
                else
                {
                    curView.endPortText.Visibility = Visibility.Collapsed;
                    curView.endPort.Visibility = Visibility.Collapsed;
                    m_Data.StartPortText = LogInterface.GetDynamicResByKey("PortTitleRes");
                    DeviceList.EndPort = "";
                }
            }
        }

        public void ChOneData(object sender, EventArgs e)
        {
            // Shows the two protocol radio buttons while the box is checked or indeterminate, and
            // shows the warning only if the combined HTTP and HTTPS option is currently selected;
            // unchecking hides all three.
            if (false != (sender as CheckBox).IsChecked)
            {
                curView.rdbHttpNHttps.Visibility = Visibility.Visible;
                curView.rdbHttpsonly.Visibility = Visibility.Visible;
                if (false != curView.rdbHttpNHttps.IsChecked)
                {
                    curView.HttpsWarn.Visibility = Visibility.Visible;
                }
                else
                {
                    curView.HttpsWarn.Visibility = Visibility.Collapsed;
                }
            }
            else
            {
                curView.rdbHttpNHttps.Visibility = Visibility.Collapsed;
                curView.rdbHttpsonly.Visibility = Visibility.Collapsed;
                curView.HttpsWarn.Visibility = Visibility.Collapsed;
            }
        }
        
        //Https warning
        public void HttpNHttps_Checked(object sender, RoutedEventArgs e)
        {
            RadioButton radButton = sender as RadioButton;

            if (null == radButton)
            {
                return;
            }
            // Shows the warning whenever the combined HTTP and HTTPS option becomes checked;
            // Http_Checked below applies the inverse rule for the other radio button.
            if (false != radButton.IsChecked)
            {
                curView.HttpsWarn.Visibility = Visibility.Visible;
            }
            else
            {
                curView.HttpsWarn.Visibility = Visibility.Collapsed;
            }
        }
        public void Http_Checked(object sender, RoutedEventArgs e)
        {
            RadioButton radButton = sender as RadioButton;

            if (null == radButton)
            {
                return;
            }
            if (false!=radButton.IsChecked)
            {
                curView.HttpsWarn.Visibility = Visibility.Collapsed;
            }
            else
            {
                curView.HttpsWarn.Visibility = Visibility.Visible;
            }
        }

        //begIP
        public void BegIpTextChanged(string Name,string strIP)
        {
            // Any name other than "startIP" is treated as the end address, so this handler serves
            // both text boxes.
            if (Name == "startIP")
            {
                if (Regex.IsMatch(strIP, @"^((2[0-4]\d|25[0-5]|[01]?\d\d?)\.){3}(2[0-4]\d|25[0-5]|[01]?\d\d?)$"))
                {
                    m_Data.BorderColorIp = "#303030";
                }
                else
                {
                    m_Data.BorderColorIp = "OrangeRed";
                }
                // The text is stored even when invalid, so the field keeps what the user typed
                // while the OrangeRed colour blocks Discover.
                m_Data.StartIP = strIP;
            }
            else
            {
                if (Regex.IsMatch(strIP, @"^((2[0-4]\d|25[0-5]|[01]?\d\d?)\.){3}(2[0-4]\d|25[0-5]|[01]?\d\d?)$"))
                {
                    m_Data.BorderColorEndIp = "#303030";
                }
                else
                {
                    m_Data.BorderColorEndIp = "OrangeRed";
                }
                m_Data.EndIP = strIP;
            }
            checkDiscoverState();
        }
        public void BegPortTextChanged(string Name, string strPort)
        {
            // Start port: text that is not an integer is not stored and keeps the previous
            // StartPort. An integer is stored and is valid from 0 to 65535, so "70000" is stored
            // but marked OrangeRed, and "abc" is only marked.
            int port=-1;
            if (Name == "startPort")
            {
                if (Int32.TryParse(strPort, out port))
                {
                    m_Data.StartPort = strPort;
                    if (port>=0 && port<=65535)
                    {
                        m_Data.BorderColorPort = "#303030";
                    }
                    else
                    {
                        m_Data.BorderColorPort = "OrangeRed";
                    }
                }
                else
                {
                    m_Data.BorderColorPort = "OrangeRed";
                }
            }
            else
            {
                // End port: the text is always stored and is valid only as an integer from 5 to
                // 120, so "60" passes while "200" and "x" are marked OrangeRed.
                m_Data.EndPort = strPort;
                if (Int32.TryParse(strPort, out port))
                {
                    if (port >= 5 && port <= 120)
                    {
                        m_Data.BorderColorEndPort = "#303030";
                    }
                    else
                    {
                        m_Data.BorderColorEndPort = "OrangeRed";
                    }
                }
                else
                {
                    m_Data.BorderColorEndPort = "OrangeRed";
                }
            }
            checkDiscoverState();
        }

        //skipProcess
        public void SkipAuthenticate(object sender, EventArgs e)
        {
            CheckBox checkBox = sender as CheckBox;
            if (null != checkBox)
            {
                // Keeps DeviceList and the data object in step, because checkDiscoverState reads
                // the flag from m_Data while other code reads it from DeviceList.
                if (false != checkBox.IsChecked)
                {
                    DeviceList.SkipLogin = true;
                    m_Data.SkipLogin = true;
                }
                else
                {
                    DeviceList.SkipLogin = false;
                    m_Data.SkipLogin = false;
                }
                checkDiscoverState();
            }
        }
        public void SkipInit(object sender, EventArgs e)
        {
            CheckBox checkBox = sender as CheckBox;
            if (null != checkBox)
            {
                if (false != checkBox.IsChecked)
                {
                    DeviceList.SkipInitialize = true;
                    m_Data.SkipInitialize = true;
                }
                else
                {
                    DeviceList.SkipInitialize = false;
                    m_Data.SkipInitialize = false;
                }
                checkDiscoverState();
            }
        }
        /// <summary>
        /// The sender's control name picks the field, and any TextBox not named LoginUser or
        /// LoginPassword is taken as the password confirmation.
        /// </summary>
        public void ConfirmPwdChanged(object sender, EventArgs e)
        {
            TextBox textBox = sender as TextBox;
            if (null != textBox)
            {
                if (textBox.Name == "LoginUser")
                {
                    m_Data.LoginUserName = textBox.Text;
                }
                else if(textBox.Name == "LoginPassword")
                {
                    m_Data.LoginPassword = textBox.Text;
                }
                else
                {
                    m_Data.ConfirmPassWord = textBox.Text;
                }
            }
            // Validation also runs when the sender is not a TextBox, in which case nothing changes
            // but the button state is recomputed.
            checkDiscoverState();
        }
        /// <summary>
        /// check if enable commit button
        /// </summary>
        private bool checkDiscoverState()
        {
            // Login credentials are required only while login is not skipped.
            if(false == m_Data.SkipLogin)
            {
                if(string.IsNullOrEmpty(m_Data.LoginUserName)|| string.IsNullOrEmpty(m_Data.LoginPassword))
                {
                    //set false
                    curView.Discover.IsEnabled = false;
                    return false;
                }
            }
            if(false == m_Data.SkipInitialize)
            {
                // IsNullOrEmpty is tested before Equals, so Equals is never called on a null
                // initialization password; the password and its confirmation must match exactly
                // and are compared case-sensitively.
                if(string.IsNullOrEmpty(m_Data.InitializeUser)||string.IsNullOrEmpty(m_Data.InitializePassWord)
                    || !m_Data.InitializePassWord.Equals(m_Data.ConfirmPassWord))
                {
                    //set false
                    curView.Discover.IsEnabled = false;
                    return false;
                }
            }
            // Start address and start port must be non-empty, and no tracked border may hold
            // "OrangeRed"; because the colour strings are compared literally, any other
            // invalid-marker value would not block Discover.
            if (string.IsNullOrEmpty(m_Data.StartIP) || string.IsNullOrEmpty(m_Data.StartPort)||("OrangeRed"== m_Data.BorderColorIp)|| ("OrangeRed" == m_Data.BorderColorEndIp)
                || ("OrangeRed" == m_Data.BorderColorPort)|| ("OrangeRed" == m_Data.BorderColorPort))
            {
                //set false
                curView.Discover.IsEnabled = false;
                return false;
            }
            curView.Discover.IsEnabled = true;
            return true;
        }

    }
}
