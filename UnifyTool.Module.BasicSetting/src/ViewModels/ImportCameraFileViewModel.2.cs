/*
 * Runs a dialog step that gathers CSV files from drag-and-drop or a file picker into the view's
 * list, and turns the valid ones into a deduplicated device list. A file counts as valid when any
 * row holds the exact fields MODEL, IP ADDRESS and MAC ADDRESS. The view model keeps a reference
 * to the loaded view and a data object bound to its ColumnSelection element, and every handler
 * updates both. Next parses each valid file into devList, drops repeats, publishes the result to
 * DeviceList.deviceItemList and closes the dialog with OK through DialogParent. The handlers
 * dereference the view, so they depend on OnViewLoaded having run.
 */
using Caliburn.Micro;
using DiscoverCLR;
using DeviceManager;
using UnifyTool.Module.BasicSetting.Data;
using Microsoft.VisualBasic.FileIO;
using System.Windows;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using UnifyTool.Module.BasicSetting.Views;
using System.Linq; 
using System.ComponentModel;
using System;
using Honeywell.Application.Interfaces;
using Honeywell.Application;
using Honeywell.Application.Core;
using Screen = Caliburn.Micro.Screen;
using DialogResult = Honeywell.Application.DialogResult;
using DragEventArgs = System.Windows.DragEventArgs;
using DataFormats = System.Windows.DataFormats;

namespace UnifyTool.Module.BasicSetting.ViewModels
{
    [ViewModel]
    public class ImportCameraFileViewModel : Screen, IDialogScreen, INotifyPropertyChanged
    {
        /// <summary>
        /// Stays null until OnViewLoaded assigns it.
        /// </summary>
        private ImportCameraFileView virew = null;
        /// <summary>
        /// Holds the file count label, the Next-enable flag, the drop image visibility and the
        /// invalid-file warning; OnViewLoaded makes it the DataContext of ColumnSelection.
        /// </summary>
        private ImportCameraFileData m_ImportCameraFileViewData = new ImportCameraFileData();
        public IDialogParentScreen DialogParent { get; set; }
        /// <summary>
        /// Collects DeviceItem entries from GetCSVInfo. Nothing in this class clears it, so each
        /// Next call appends again, and the filter in Next removes the repeats.
        /// </summary>
        public List<DeviceItem> devList = null;

        public ImportCameraFileViewModel()
        {
            devList = new List<DeviceItem>();
        }

        protected override void OnViewLoaded(object view)
        {
            base.OnViewLoaded(view);
            virew = this.GetView() as ImportCameraFileView;
            virew.ColumnSelection.DataContext = m_ImportCameraFileViewData;
        }

        public void SetDialogResult(DialogResult result)
        {
            // DialogParent must be set by the host before Cancel or Next runs.
            this.DialogParent.SetDialogResult(result);
        }

        public void AddFilesToListView_DragAndDrop(Object sender, DragEventArgs e)
        {
            // The drop image is hidden up front and shown again at the end only if the list is
            // still empty.
            m_ImportCameraFileViewData.DropImgVisible = Visibility.Collapsed;
            // Only file drops add rows, but the Next flag and the warning below are still
            // refreshed for any other drop.
            if (e.Data.GetDataPresent(System.Windows.DataFormats.FileDrop))
            {

                foreach (String file in ((String[])(e.Data.GetData(DataFormats.FileDrop))))
                {
                    ListViewCollection listItem = new ListViewCollection
                    {
                        FileName = Path.GetFileName(file),
                        FilePath = Path.GetFullPath(file),
                    };
                    // IsValidCSVFile returns true or null, and never false, so both "no matching
                    // header" and "read failed" become false here.
                    listItem.IsValidCSVFile = IsValidCSVFile(listItem.FilePath) == true;
                    if (virew.AddFilesToListView.Items.Count > 0)
                    {
                        // Duplicates are matched by file name only: if the list has C:\a\cams.csv,
                        // then D:\b\cams.csv is skipped. Both branches add a row in the same way.
                        if (virew.AddFilesToListView.Items.OfType<ListViewCollection>().Where(delegate (ListViewCollection b) { return b.FileName == listItem.FileName; }).Count() <=0)
                        {
                            virew.AddFilesToListView.Items.Add(listItem);
                            m_ImportCameraFileViewData.SelectLabel = string.Format("{0} Files total", virew.AddFilesToListView.Items.Count);
                        }
                    }
                    else
                    {
                        virew.AddFilesToListView.Items.Add(listItem);
                        m_ImportCameraFileViewData.SelectLabel = string.Format("{0} Files total", virew.AddFilesToListView.Items.Count);
                    }
                }
            }
            
            // This only turns Next on. Once the list is non-empty, the flag is not turned off
            // here.
            if (virew.AddFilesToListView.Items.Count > 0)
            {
                m_ImportCameraFileViewData.NextEnable = true;
            }
            else
            {
                m_ImportCameraFileViewData.DropImgVisible = Visibility.Visible;
            }
            GetInvalidDevice();
        }

        public void AddFiles(Object sender, EventArgs e)
        {
            m_ImportCameraFileViewData.DropImgVisible = Visibility.Collapsed;
            OpenFileDialog opfile = new OpenFileDialog()
            {
                Multiselect = true,
                Filter = "CSV File (*.csv)|*.csv|All files (*.*)|*.*",
                InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal)
        };
            // The picker's result is not checked. If the user cancels, FileNames is empty and the
            // loop adds nothing.
            opfile.ShowDialog();
            foreach (String file in opfile.FileNames)
            {

                ListViewCollection listItem = new ListViewCollection
                {
                    FileName = Path.GetFileName(file),
                    FilePath = Path.GetFullPath(file),
                };
                listItem.IsValidCSVFile = IsValidCSVFile(listItem.FilePath) == true;
                if (virew.AddFilesToListView.Items.Count > 0)
                {
                    if (virew.AddFilesToListView.Items.OfType<ListViewCollection>().Where(delegate (ListViewCollection b) { return b.FileName == listItem.FileName; }).Count() <= 0)
                    {
                        virew.AddFilesToListView.Items.Add(listItem);
                        // When several files are added, the tooltip resource ends up holding the
                        // name of the last one.
                        virew.Resources["BasicSetToolTipText"] = listItem.FileName;
                        m_ImportCameraFileViewData.SelectLabel = string.Format("{0} Files total", virew.AddFilesToListView.Items.Count);
                    }
                }
                else
                {
                    virew.AddFilesToListView.Items.Add(listItem);
                    virew.Resources["BasicSetToolTipText"] = listItem.FileName;
                    m_ImportCameraFileViewData.SelectLabel = string.Format("{0} Files total", virew.AddFilesToListView.Items.Count);
                }
            }
            
            if (virew.AddFilesToListView.Items.Count > 0)
            {
                m_ImportCameraFileViewData.NextEnable = true;
            }
            else
            {
                m_ImportCameraFileViewData.DropImgVisible = Visibility.Visible;
            }
            GetInvalidDevice();
        }

        public void DeleteListViewItem(Object sender, RoutedEventArgs e)
        {
            // The button's DataContext is the row it sits in.
            var rowItem = ((System.Windows.FrameworkElement)sender).DataContext;
            if (rowItem != null)
            {
                // rowItem must be a ListViewCollection that is already in the list for its index
                // to be found.
                int index = virew.AddFilesToListView.Items.IndexOf(rowItem as ListViewCollection);
                virew.AddFilesToListView.Items.RemoveAt(index);
                
                m_ImportCameraFileViewData.SelectLabel = string.Format("{0} Files total", virew.AddFilesToListView.Items.Count);
                // Next is disabled and the drop image shown only once the last row is removed.
                if (virew.AddFilesToListView.Items.Count == 0)
                {
                    m_ImportCameraFileViewData.NextEnable = false;
                    m_ImportCameraFileViewData.DropImgVisible = Visibility.Visible;
                }
            }
            GetInvalidDevice();
        }

        private void GetInvalidDevice()
        {
            // Hidden keeps the warning's layout space. The loop stops at the first invalid row, so
            // one bad file is enough to show it.
            m_ImportCameraFileViewData.InvalidDevice = Visibility.Hidden;
            foreach (ListViewCollection listItem in virew.AddFilesToListView.Items)
            {
                if (listItem.IsValidCSVFile == false)
                {
                    m_ImportCameraFileViewData.InvalidDevice = Visibility.Visible;
                    return;
                }
            }
        }

        /// <summary>
        /// Returns true as soon as any row, not only the first, contains all three column names as
        /// whole, case-sensitive fields. If the file ends without such a row, or opening or parsing
        /// throws, it returns null.
        /// </summary>
        public bool? IsValidCSVFile(string csvPath)
        {
            bool? ret = null;
            try
            {
                using (TextFieldParser parser = new TextFieldParser(csvPath))
                {
                    // Lines starting with # are skipped as comments.
                    parser.CommentTokens = new string[] { "#" };
                    parser.SetDelimiters(new string[] { "," });
                    parser.HasFieldsEnclosedInQuotes = true;
                    while (parser.EndOfData == false)
                    {
                        //一列一列讀取
                        string[] fields = parser.ReadFields();                   
                        if (fields.Contains("MODEL") && fields.Contains("IP ADDRESS") && fields.Contains("MAC ADDRESS"))
                        {
                            ret = true;
                            return ret;
                        }
                    }
                }
            }
            catch (Exception)
            {
                ret = null;
            }
            return ret;
        }
        public int CountLicense { get; set; }
        /// <summary>
        /// Adds one DeviceItem to devList for each data row after the first line. Fields are read
        /// by fixed position: index 1 is the model, 2 the IP and 3 the MAC. Each row needs at least
        /// four fields, or the indexing throws out of this method and out of Next.
        /// </summary>
        public void GetCSVInfo(string csvPath, string fileName)
        {
            bool needRead = false;
            using (TextFieldParser parser = new TextFieldParser(csvPath))
            {
                parser.CommentTokens = new string[] { "#" };
                parser.SetDelimiters(new string[] { "," });
                parser.HasFieldsEnclosedInQuotes = true;
                // This assumes the header is the first line, while IsValidCSVFile accepts the
                // header on any row.
                parser.ReadLine();     //排除掉標頭
                while (parser.EndOfData == false)
                {
                    needRead = true;
                    //一列一列讀取
                    string[] fields = parser.ReadFields();
                
                                    // Hyphens are stripped from the MAC, so "00-1A-2B" becomes
                                    // "001A2B". The ONVIF device-service address is built from the
                                    // IP alone, with port 0.
                                    DeviceItem devItem = new DeviceItem
                                    {
                                        _model = fields[1],
                                        _Mac = fields[3].Replace("-", ""),
                                        _IP = fields[2],
                                        _xAddr = string.Format("http://{0}/onvif/device_service", fields[2]),
                                        _port = 0,
                                        _IsHoneywell = true,
                                        _IsSameSubnet = false,
                                        _IsDhcp = false,
                                        _IsFactoryDefault = false
                                    };
                                    devList.Add(devItem);
                                }
                if (parser.EndOfData && needRead == false)
                {
                    //一列一列讀取
                    string[] fields = parser.ReadFields();
                }
            }      
        }

        public void Cancel()
        {
            // Closes the dialog as cancelled without touching devList or DeviceList.
            this.SetDialogResult(DialogResult.Cancel);
        }

        public void Next()
        {
            // Next stays disabled while the files are parsed, and is enabled again only on
            // success.
            m_ImportCameraFileViewData.NextEnable = false;
            foreach (ListViewCollection listItem in virew.AddFilesToListView.Items)
            {
                // Rows flagged invalid are never opened here, so GetCSVInfo sees only files that
                // passed the header check.
                if (listItem.IsValidCSVFile)
                {
                    GetCSVInfo(listItem.FilePath, listItem.FileName);
                }
            }
            // Keeps an item only if the first index with the same IP, MAC and model is its own.
            // For example, [A, B, A2], where A2 matches A on all three, becomes [A, B], in the
            // original order.
            IEnumerable<DeviceItem> devListNew =  devList.Where((x, i) => devList.FindIndex(z => z._IP == x._IP && z._Mac == x._Mac && z._model == x._model) == i);
            if (devListNew != null && devListNew.Count() > 0)
            {
                // Replaces the shared static device list before closing the dialog with OK.
                DeviceList.deviceItemList = devListNew.ToList();
                m_ImportCameraFileViewData.NextEnable = true;
                SetDialogResult(DialogResult.OK);
            }
            else
            {
                // With no devices parsed, the dialog stays open with Next disabled until the file
                // list changes.
                m_ImportCameraFileViewData.NextEnable = false;
            }
        }

        /// <summary>
        /// One row of the file list, holding the name that is shown and used for duplicate checks,
        /// the full path that is parsed, and the validity result.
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
