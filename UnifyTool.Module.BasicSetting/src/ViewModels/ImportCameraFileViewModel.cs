/*
 * Collects camera CSV files, either picked in a file dialog or dropped on the list, and checks
 * each one for a header row. On Next, it turns the rows of the valid files into discovered-device
 * entries and hands them to DeviceList.deviceItemList. The view's ListView items are the only
 * record of the chosen files. The add, drop and delete handlers all edit those items and then
 * refresh the shared ImportCameraFileData: the file count label, the Next button, the drop image
 * and the invalid-file warning. OnViewLoaded must run first, because every handler reads the view
 * reference it stores.
 */
using Honeywell.Application;
using Honeywell.Application.Core;
using Honeywell.Application.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

using System.Runtime.InteropServices;

using System.Windows;
using System.Windows.Input;
using System.Data;
using Microsoft.VisualBasic.FileIO;
using System.Linq.Expressions;
using System.Windows.Controls;
using System.Windows.Threading;
using System.Threading;
using Thread = System.Threading.Thread;
using UnifyTool.Module.BasicSetting.Log;
using UnifyTool.Module.BasicSetting.Views;
using UnifyTool.Module.BasicSetting.Data;

namespace UnifyTool.Module.BasicSetting.ViewModels
{
    [ViewModel]
    public class ImportCameraFileViewModel : Caliburn.Micro.Screen, IDialogScreen
    {
        public IDialogParentScreen DialogParent { get; set; }

        /// <summary>
        /// Devices read from CSV rows by GetCSVInfo, which Next then filters into
        /// DeviceList.deviceItemList. Rows are appended, so a second Next call adds to what an
        /// earlier call already read.
        /// </summary>
        public List<DiscoverCLR.DeviceItem> devList = new List<DiscoverCLR.DeviceItem>();
        ImportCameraFileView virew;
        /// <summary>
        /// View-bound state: label text, Next enablement, the drop hint and the invalid-file
        /// warning. OnViewLoaded makes it the DataContext of ColumnSelection.
        /// </summary>
        private ImportCameraFileData m_ImportCameraFileViewData = new ImportCameraFileData();
        public ImportCameraFileViewModel()
        {
            devList = new List<DiscoverCLR.DeviceItem>();
        }

        protected override void OnViewLoaded(object view)
        {
            base.OnViewLoaded(view);

            // Stored so the handlers can reach the ListView; the 'as' cast yields null if the view
            // is some other type.
            virew = this.GetView() as ImportCameraFileView;
            virew.ColumnSelection.DataContext = m_ImportCameraFileViewData;
        }

        public void SetDialogResult(DialogResult result)
        {
            DialogParent.SetDialogResult(result);
        }

        /// <summary>
        /// Hides the drop hint while the dropped files are processed. Each dropped path is added as
        /// a list item unless an item with the same file name is already listed.
        /// </summary>
        public void AddFilesToListView_DragAndDrop(object sender, System.Windows.DragEventArgs e)
        {
            m_ImportCameraFileViewData.DropImgVisible = Visibility.Collapsed;

            if (e.Data.GetDataPresent(System.Windows.DataFormats.FileDrop))
            {
                string[] files = (string[])e.Data.GetData(System.Windows.DataFormats.FileDrop);
                foreach (string filename in files)
                {
                    var listItem = new ListViewCollection()
                    {
                        FileName = System.IO.Path.GetFileName(filename),
                        FilePath = System.IO.Path.GetFullPath(filename),
                    };
                    // IsValidCSVFile returns true or null, so this stores true only when the
                    // header row was found; a file that cannot be read or parsed becomes false.
                    listItem.IsValidCSVFile = IsValidCSVFile(listItem.FilePath) == true;
                  
                    // Both branches add the item; the name check only matters once the list holds
                    // something. Only the file name is compared, not the path, so a same-named
                    // file from another folder is skipped.
                    if (virew.AddFilesToListView.Items.Count > 0)
                    {
                        if (virew.AddFilesToListView.Items.OfType<ListViewCollection>().Where(b => b.FileName.Equals(listItem.FileName)).Count() <= 0)
                        {
                            virew.AddFilesToListView.Items.Add(listItem);
                            m_ImportCameraFileViewData.SelectLabel = $"{virew.AddFilesToListView.Items.Count} Files total";
                        }
                    }
                    else
                    {
                        virew.AddFilesToListView.Items.Add(listItem);
                        m_ImportCameraFileViewData.SelectLabel = $"{virew.AddFilesToListView.Items.Count} Files total";
                    }
                }
            }
            // This handler only ever turns Next on; if nothing is listed, the drop hint comes
            // back.
            if (virew.AddFilesToListView.Items.Count > 0)
                m_ImportCameraFileViewData.NextEnable = true;
            else
                m_ImportCameraFileViewData.DropImgVisible = Visibility.Visible;

            // Recomputed after every change so the warning reflects the whole list, not just the
            // files just added.
            GetInvalidDevice();
        }

        /// <summary>
        /// Same flow as the drop handler, fed from a multi-select OpenFileDialog that filters to
        /// CSV by default. If the dialog is cancelled, FileNames is empty and no item is added.
        /// </summary>
        public void AddFiles(object sender, EventArgs e)
        {
            m_ImportCameraFileViewData.DropImgVisible = Visibility.Collapsed;
            System.Windows.Forms.OpenFileDialog dialog = new System.Windows.Forms.OpenFileDialog();
            dialog.Multiselect = true;
            dialog.Filter = "CSV File (*.csv)|*.csv|All files (*.*)|*.*";
            dialog.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            dialog.ShowDialog();

            foreach (string filename in dialog.FileNames)
            {
                var listItem = new ListViewCollection()
                {
                    FileName = System.IO.Path.GetFileName(filename),
                    FilePath = System.IO.Path.GetFullPath(filename),
                };
                listItem.IsValidCSVFile = IsValidCSVFile(listItem.FilePath) == true;

                if (virew.AddFilesToListView.Items.Count > 0)
                {
                    if (virew.AddFilesToListView.Items.OfType<ListViewCollection>().Where(b => b.FileName.Equals(listItem.FileName)).Count() <= 0)
                    {
                        virew.AddFilesToListView.Items.Add(listItem);
                        // After the loop, the tooltip resource holds the name of the last file
                        // added in this call.
                        virew.Resources["BasicSetToolTipText"] = listItem.FileName;
                        m_ImportCameraFileViewData.SelectLabel = $"{virew.AddFilesToListView.Items.Count} Files total";
                    }
                }
                else
                {
                    virew.AddFilesToListView.Items.Add(listItem);
                    virew.Resources["BasicSetToolTipText"] = listItem.FileName;
                    m_ImportCameraFileViewData.SelectLabel = $"{virew.AddFilesToListView.Items.Count} Files total";
                }
            }
            if (virew.AddFilesToListView.Items.Count > 0)
                m_ImportCameraFileViewData.NextEnable = true;
            else
                m_ImportCameraFileViewData.DropImgVisible = Visibility.Visible;

            GetInvalidDevice();
        }
        /// <summary>
        /// Removes the row whose control raised the event. The sender's DataContext is the
        /// ListViewCollection item that row was built from.
        /// </summary>
        public void DeleteListViewItem(object sender, RoutedEventArgs e)
        {
            var o = ((System.Windows.FrameworkElement)sender).DataContext;
            if (o != null)
            {
                int index = virew.AddFilesToListView.Items.IndexOf((ListViewCollection)o);
                virew.AddFilesToListView.Items.RemoveAt(index);
                m_ImportCameraFileViewData.SelectLabel = $"{virew.AddFilesToListView.Items.Count} Files total";
                // With the list empty, Next is disabled and the drop hint is shown again, the
                // reverse of what the add handlers do.
                if (virew.AddFilesToListView.Items.Count == 0)
                {
                    m_ImportCameraFileViewData.NextEnable = false;
                    m_ImportCameraFileViewData.DropImgVisible = Visibility.Visible;
                }
            }
            GetInvalidDevice();
        }

        /// <summary>
        /// Starts with the warning Hidden and shows it as soon as one listed file failed the header
        /// check; the loop stops at that first failure.
        /// </summary>
        private void GetInvalidDevice()
        { 
            this.m_ImportCameraFileViewData.InvalidDevice = Visibility.Hidden;
            foreach (var a in virew.AddFilesToListView.Items)
            {
                if (((ListViewCollection)a).IsValidCSVFile == false)
                {
                    this.m_ImportCameraFileViewData.InvalidDevice = Visibility.Visible;
                    break;
                }
            }
        }
        /// <summary>
        /// Returns true when some row that is not a comment (lines starting with # are skipped)
        /// contains the cells MODEL, IP ADDRESS and MAC ADDRESS. Otherwise it returns null,
        /// including when opening or parsing throws. It never returns false, so callers compare
        /// with == true.
        /// </summary>
        public bool? IsValidCSVFile(string csvPath)
        {
            bool? csvstatus = null;
            try
            {
                using (TextFieldParser textFieldParser = new TextFieldParser(csvPath))
                {
                    textFieldParser.CommentTokens = new string[1]
                    {
                        "#"
                    };
                    textFieldParser.SetDelimiters(",");
                    textFieldParser.HasFieldsEnclosedInQuotes = true;
                    while (!textFieldParser.EndOfData)
                    {
                        string[] fields = textFieldParser.ReadFields();
                        // Cells must match exactly and case-sensitively. A row "SN,MODEL,IP
                        // ADDRESS,MAC ADDRESS" passes, while "Model" would not match.
                        if (fields.Contains("MODEL") && fields.Contains("IP ADDRESS") && fields.Contains("MAC ADDRESS"))
                        {
                            csvstatus = true;
                            break;
                        }
                    }
                }
            }
            catch (Exception)
            {
                csvstatus = null;
            }
            return csvstatus;
        }
 
        public int CountLicense { get; set; }
        /// <summary>
        /// Turns each data row of a file into a DeviceItem. The first line is read and discarded as
        /// the header. Columns are then read by position: 1 is the model, 2 the IP and 3 the MAC. A
        /// row with fewer than four cells therefore throws IndexOutOfRangeException.
        /// </summary>
        public void GetCSVInfo(string csvPath, string fileName)
        {
            bool isRecord = false;
            using (TextFieldParser textFieldParser = new TextFieldParser(csvPath))
            {
                textFieldParser.CommentTokens = new string[]
                {
                    "#"
                };
                textFieldParser.SetDelimiters(",");
                textFieldParser.HasFieldsEnclosedInQuotes = true;
                textFieldParser.ReadLine();
                while (!textFieldParser.EndOfData)
                {
                    isRecord = true;
                    string[] fields = textFieldParser.ReadFields();
                    DiscoverCLR.DeviceItem deviceItem = new DiscoverCLR.DeviceItem
                    {
                        _model = fields[1].ToString(),
                        _Mac = fields[3].ToString().Replace("-", ""),
                        _IP = fields[2].ToString(),
                        _xAddr = string.Format("http://{0}/onvif/device_service", fields[2]),
                        _port = 0,
                        _IsHoneywell = true,
                        _IsSameSubnet = false,
                        _IsDhcp = false,
                        _IsFactoryDefault = false,
                    };
                    devList.Add(deviceItem);
                }
                if (textFieldParser.EndOfData && !isRecord)
                {
                    textFieldParser.ReadFields();
                }
            }
        }

        public void Cancel()
        {
            this.SetDialogResult(DialogResult.Cancel);
        }
        /// <summary>
        /// Disables Next while parsing and reads only files that passed the header check. It closes
        /// the dialog with OK if any device resulted; otherwise Next stays disabled.
        /// </summary>
        public void Next()
        {
            m_ImportCameraFileViewData.NextEnable = false;
            foreach (var a in virew.AddFilesToListView.Items)
            {
                if (((ListViewCollection)a).IsValidCSVFile == true)
                    GetCSVInfo(((ListViewCollection)a).FilePath, ((ListViewCollection)a).FileName);
            }

            // Keeps each device whose own index equals the index of the first entry with the same
            // IP, MAC and model. For entries A, B and A2, where A2 matches A, the lookups give 0,
            // 1 and 0. A and B are kept and A2 is dropped.
            var duplicates = devList.Where((x, i) => devList.FindIndex(z => z._IP == x._IP && z._Mac == x._Mac && z._model == x._model) == i);

            if (duplicates != null && duplicates.Count() > 0)
            {
                DeviceList.deviceItemList = duplicates.ToList();
                m_ImportCameraFileViewData.NextEnable = true;
                this.SetDialogResult(DialogResult.OK);
            }
            else
            {
                m_ImportCameraFileViewData.NextEnable = false;
            }
        }

        /// <summary>
        /// One row of the file list. This class sets only FileName, FilePath and IsValidCSVFile.
        /// </summary>
        public class ListViewCollection
        {
            public string FileName { get; set; }
            public string FilePath { get; set; }
            public bool IsValidCSVlicense { get; set; }
            public bool IsValidCSVFile { get; set; }
        }
    }
}
