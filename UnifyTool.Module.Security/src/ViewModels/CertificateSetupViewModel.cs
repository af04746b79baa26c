/*
 * Backs a dialog that manages one certificate authority record, kept as a name and a Base64 value
 * in ConfigDataHelper settings plus a CA.crt file in the working directory. OnLoaded reads the
 * stored name. GeneralSet and Import open child dialogs and, on OK, copy the name from SettingVals
 * into the view. Export writes the Base64 value or the CA.crt bytes to a path the user picks, and
 * Remove clears the settings and deletes CA.crt. SkipValidate wraps the static Onvif flag, so its
 * value is shared by every instance, and Save and Cancel close the dialog through DialogParent.
 */
using Caliburn.Micro;
using DeviceCLR;
using Honeywell.Application;
using Honeywell.Application.Core;
using Honeywell.Application.Interfaces;
using System;
using System.ComponentModel;
using System.IO;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using UnifyTool.Module.Security.Core;
using UnifyTool.Module.Security.Views;
using System.Diagnostics;
using UnifyTool.Module.BasicSetting.Log;
using UnifyTool.Module.BasicSetting.ViewModels;
using DialogResult = Honeywell.Application.DialogResult;

namespace UnifyTool.Module.Security.ViewModels
{
    [ViewModelAttribute]
    public class CertificateSetupViewModel:Caliburn.Micro.Screen, IDialogScreen, INotifyPropertyChanged
    {
        /// <summary>
        /// Assigned by the hosting dialog. SetDialogResult forwards to it, so Cancel and Save throw
        /// NullReferenceException if it was never set.
        /// </summary>
        public IDialogParentScreen DialogParent { get; set; }
        /// <summary>
        /// Overrides the base event so that OnPropertyChanged raises it directly for the bindings
        /// on this screen.
        /// </summary>
        public override event PropertyChangedEventHandler PropertyChanged;

        void OnPropertyChanged(string propertyName)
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
                OnPropertyChanged("CertificateName");
            }
        }

        /// <summary>
        /// Static, so the flag keeps its value across dialog instances and is shared by all of
        /// them. It starts as true.
        /// </summary>
        public static bool Onvif { get; set; } = true;
        /// <summary>
        /// Instance wrapper that lets XAML bind to the static Onvif flag. Setting it changes Onvif
        /// for every instance, but only this instance raises a change notice.
        /// </summary>
        public bool SkipValidate
        {
            get { return Onvif; }
            set
            {
                Onvif = value;
                OnPropertyChanged("SkipValidate");
            }
        }
        
        /// <summary>
        /// Holds the default Visibility value, Visible, until OnLoaded or ChOneData assigns Hidden.
        /// </summary>
        private Visibility visibilityComputer;
        public Visibility VisibilityComputer
        {
            get { return visibilityComputer; }
            set
            {
                 visibilityComputer = value;
                OnPropertyChanged("VisibilityComputer");
            }
        }


        /// <summary>
        /// Cached in OnLoaded. GeneralSet, Import and Remove write to its CertificateName text box,
        /// so OnLoaded must run before them or virew is null.
        /// </summary>
        private CertificateSetupView virew;

        public CertificateSetupViewModel()
        {

        }
        protected override void OnViewLoaded(object view)
        {
            base.OnViewLoaded(view);
        }
        protected override void OnViewReady(object view)
        {
            base.OnViewReady(view);
        }
        public void OnLoaded()
        {
            virew = GetView() as CertificateSetupView;
            try
            {
                ConfigDataHelper.GetSettings();
                CertificateName = ConfigDataHelper.SettingVals["SecurityNameKey"];
                VisibilityComputer = Visibility.Hidden;
            }
            catch { }
        }
        public void SetDialogResult(DialogResult result)
        {
            DialogParent.SetDialogResult(result);
        }
        
        /// <summary>
        /// Opens GenerateCAViewModel and waits for it. On OK it reads the name from SettingVals
        /// without calling GetSettings, so the new name appears only if SettingVals already holds
        /// it when the child dialog closes.
        /// </summary>
        public void GeneralSet(object sender, EventArgs e)
        {
            IDialogManager dialogManager = IoC.Get<IDialogManager>();

            string res = LogInterface.GetDynamicResByKey("CertificateSetupRes");

            // Reading Result blocks this thread until the dialog task completes.
            DialogResult r1 = dialogManager.ShowCustomDialog<GenerateCAViewModel>(res).Result;
            if (r1.Equals(DialogResult.OK))
            {
                CertificateName = ConfigDataHelper.SettingVals["SecurityNameKey"];
                // Sets the text box as well as the bound property, so the view updates even
                // without the binding.
                virew.CertificateName.Text = CertificateName;
            }
        }

        /// <summary>
        /// Same flow as GeneralSet, using the import dialog in place of the generate dialog.
        /// </summary>
        public void Import(object sender, EventArgs e)
        {
            IDialogManager dialogManager = IoC.Get<IDialogManager>();

            string res = LogInterface.GetDynamicResByKey("CertificateAuthorityRes");
            DialogResult r1 = dialogManager.ShowCustomDialog<ImportCAViewModel>(res).Result;
            if (r1.Equals(DialogResult.OK))
            {
                CertificateName = ConfigDataHelper.SettingVals["SecurityNameKey"];
                virew.CertificateName.Text = CertificateName;            
            }
        }

        /// <summary>
        /// Opens CA.crt from the working directory with whatever program the shell associates with
        /// .crt files. It returns silently when no name is stored or the file is missing.
        /// </summary>
        public void ShowDetail(object sender, EventArgs e)
        {
            if (string.IsNullOrEmpty(CertificateName))
            {
                return;
            }
            // The path is the current directory plus CA.crt. Export reads this same path and
            // Remove deletes it.
            string fileName = string.Format("{0}\\{1}.crt", Directory.GetCurrentDirectory(), "CA");
            if (!File.Exists(fileName))  return;
            Process.Start(fileName);
        }

        /// <summary>
        /// Exports in the format that ExportCAViewModel exposes through its static FileType after
        /// returning OK. The value "PKCS" writes the decoded SecurityValueKey bytes; any other
        /// value copies the bytes of CA.crt.
        /// </summary>
        public void Export(object sender, EventArgs e)
        {
            if (string.IsNullOrEmpty(CertificateName))
            {
                return;
            }
            IDialogManager dialogManager = IoC.Get<IDialogManager>();

            string res = LogInterface.GetDynamicResByKey("CertificateAuthorityRes");

            DialogResult r1 = dialogManager.ShowCustomDialog<ExportCAViewModel>(res).Result;
            if (r1.Equals(DialogResult.OK))
            {
                string type = ExportCAViewModel.FileType;
                // Reloads the settings so the export uses the current stored values. A null table
                // ends the export without a message.
                ConfigDataHelper.GetSettings();
                string fname = string.Empty;
                if (ConfigDataHelper.SettingVals == null) return;
                if (type == "PKCS")
                {
                    SaveFileDialog save = new SaveFileDialog
                    {
                        DefaultExt = ".pfx",
                        AddExtension = true,
                        Filter = "PKCS File(*.pfx; *.p12)|*.pfx; *.p12",
                        FilterIndex = 2,
                        InitialDirectory = Directory.GetCurrentDirectory()
                    };
                    System.Windows.Forms.DialogResult rst = save.ShowDialog();
                    // Cancel or an empty path ends the export before anything is written.
                    if (rst.Equals(System.Windows.Forms.DialogResult.Cancel)) return;
                    if (string.IsNullOrWhiteSpace(save.FileName)) return;
                    // Convert.FromBase64String throws FormatException if the stored value is not
                    // valid Base64, and nothing here catches it.
                    byte[] certificateStream = Convert.FromBase64String(ConfigDataHelper.SettingVals["SecurityValueKey"]);
                    fname = save.FileName;

                    // The existing file must be deleted first because FileMode.CreateNew throws
                    // IOException when the target already exists.
                    if (File.Exists(fname))
                    {
                        File.Delete(fname);
                    }

                    FileStream fs = new FileStream(fname, FileMode.CreateNew);
                    BinaryWriter sw = new BinaryWriter(fs);
                    sw.Write(certificateStream, 0, certificateStream.Length);
                    sw.Close();
                    fs.Close();
                }
                else
                {
                    SaveFileDialog save = new SaveFileDialog
                    {
                        DefaultExt = ".crt",
                        AddExtension = true,
                        Filter = "CRT File (*.crt)|*.crt",
                        FilterIndex = 2,
                        InitialDirectory = Directory.GetCurrentDirectory(),                   
                    };
                    
                    System.Windows.Forms.DialogResult rst = save.ShowDialog();
                    if (rst.Equals(System.Windows.Forms.DialogResult.Cancel)) return;
                    if (string.IsNullOrWhiteSpace(save.FileName)) return;

                    // Reads all of CA.crt. File.ReadAllBytes throws FileNotFoundException if the
                    // file is gone, because only the name is checked before this point.
                    byte[] certificateStream = File.ReadAllBytes(string.Format("{0}\\{1}.crt", Directory.GetCurrentDirectory(), "CA"));
                    fname = save.FileName;

                    if (File.Exists(fname))
                    {
                        File.Delete(fname);
                    }

                    FileStream fs = new FileStream(fname, FileMode.CreateNew);
                    BinaryWriter sw = new BinaryWriter(fs);
                    sw.Write(certificateStream, 0, certificateStream.Length);


                    sw.Close();
                    fs.Close();
                }
            }
        }

        /// <summary>
        /// After the user confirms, this clears both stored values, reloads the settings to refresh
        /// the displayed name, and deletes CA.crt. An exception inside the try, such as a null
        /// virew, is swallowed and also skips the file deletion.
        /// </summary>
        public void Remove(object sender, EventArgs e)
        {
            if (string.IsNullOrEmpty(CertificateName))
            {
                return;
            }
            IDialogManager dialogManager = IoC.Get<IDialogManager>();
            string res = LogInterface.GetDynamicResByKey("RemoveCACertifcateRes");
            ReMessageBoxViewModel message = new ReMessageBoxViewModel() { MessageInfo= LogInterface.GetDynamicResByKey("RemoveCACertifcateRemainRes") };
            DialogResult r1 = dialogManager.ShowCustomDialog(res, message).Result;
            if (r1.Equals(DialogResult.OK))
            {
                // Runs before the try, so the settings are cleared even if the refresh below
                // fails.
                ConfigDataHelper.SaveSettings("","");
                try
                {
                    ConfigDataHelper.GetSettings();
                    CertificateName = ConfigDataHelper.SettingVals["SecurityNameKey"];
                    virew.CertificateName.Text = CertificateName;
                    string localPath = string.Format("{0}\\{1}.crt", Directory.GetCurrentDirectory(), "CA");
                    if (File.Exists(localPath))
                    {
                        File.Delete(localPath);
                    }
                }
                catch { }
            }
        }



        /// <summary>
        /// An unchecked box turns HTTPS verification on and shows the related control, and a
        /// checked box turns it off and hides it. IsChecked is a nullable bool, so the
        /// indeterminate state also takes the else branch. A sender that is not a CheckBox throws
        /// NullReferenceException.
        /// </summary>
        public void ChOneData(object sender, EventArgs e)
        {           
            if ((sender as System.Windows.Controls.CheckBox).IsChecked.Equals(false))
            {
                ONVIFDevice.SetHTTPSVerification(true);
                VisibilityComputer = Visibility.Visible;
            }
            else
            {
                ONVIFDevice.SetHTTPSVerification(false);
                VisibilityComputer = Visibility.Hidden;
            }
        }
        public void Cancel()
        {
            SetDialogResult(DialogResult.Cancel);
        }

        /// <summary>
        /// Adds a success entry to the system log and then closes the dialog with OK. It does not
        /// save any settings itself.
        /// </summary>
        public void Save()
        {           
            LogInterface.GetInstance().AddLogToSys(LogInterface.GetInstance().CERTIFICATE_AUTHORITY, LogInterface.GetInstance().RESULTE_SUCCESS, LogInterface.GetDynamicResByKey("CertificateSettingsSuccRes"));
            SetDialogResult(DialogResult.OK);
        }


    }

}
