/*
 * Lets the user pick which device-report columns to keep, then either writes them to a CSV file or
 * copies them to the clipboard as tab-separated text. The caller fills the static
 * DataProcessingType and devices before the view loads, and OnViewLoaded hands the type to the
 * ColumnSelectionData bound to the view. DataProcessing turns the device list into a DataTable by
 * reflection and drops each unchecked column. It then produces the output and logs one detail per
 * device matched in DeviceList.devList by MAC. Finally it closes the dialog through DialogParent,
 * and both outputs take their header text from DeviceValsDefault.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using Caliburn.Micro;
using Honeywell.Application;
using Honeywell.Application.Core;
using Honeywell.Application.Interfaces;
using UnifyTool.Module.BasicSetting.Data;
using UnifyTool.Module.BasicSetting.Log;
using UnifyTool.Module.Report.Data;
using UnifyTool.Module.Report.Views;
using System.ComponentModel;
using System.Windows;
using System.IO;
using System.Threading.Tasks;

namespace UnifyTool.Module.Report.ViewModels
{
    [ViewModel]
    public class ColumnSelectionViewModel : Screen, IDialogScreen, INotifyPropertyChanged
    {
        private ColumnSelectionView virew;

        /// <summary>
        /// Static, so it must be set before the view loads, because OnViewLoaded copies it.
        /// DataProcessing acts on "Export" or "Copy"; any other value produces no output and just
        /// closes with OK.
        /// </summary>
        public static string DataProcessingType;

        /// <summary>
        /// Shared statically with the caller; DataProcessing both converts these entries into table
        /// rows and walks them again to build log details.
        /// </summary>
        public static List<DeviceReport> devices;

        /// <summary>
        /// Holds the checkbox flags (SetIP, SetName and so on) plus the processing type, and
        /// becomes the DataContext of the view's ColumnSelection element.
        /// </summary>
        ColumnSelectionData m_ColumnSelectionData = new ColumnSelectionData();

        public IDialogParentScreen DialogParent { get; set; }

        public ColumnSelectionViewModel()
        {

        }

        protected override void OnViewLoaded(object view)
        {
            base.OnViewLoaded(view);

            // The cast to ColumnSelectionView is what gives access to its named ColumnSelection
            // element.
            virew = GetView() as ColumnSelectionView;

            m_ColumnSelectionData.DataProcessingType = DataProcessingType;

            virew.ColumnSelection.DataContext = m_ColumnSelectionData;


        }

        public void SetDialogResult(DialogResult result)
        {
            DialogParent.SetDialogResult(result);
        }

        public void DataProcessing(object sender, EventArgs e)
        {
            // Columns are named after DeviceReport properties, in their reflected order. The
            // removals below depend on those exact names, because Remove throws for a column the
            // table lacks.
            DataTable dt = ListToDataTable(devices);

            // Each unchecked option removes its column, and the columns that remain keep their
            // original order in both outputs.
            if (!m_ColumnSelectionData.SetIP)
            {
                dt.Columns.Remove("IpAddr");
            }

            if (!m_ColumnSelectionData.SetName)
            {
                dt.Columns.Remove("HostName");
            }

            if (!m_ColumnSelectionData.SetLicense)
            {
                dt.Columns.Remove("VAlicenseStatus");
            }

            if (!m_ColumnSelectionData.SetMac)
            {
                dt.Columns.Remove("MacAddrUpper");
            }

            if (!m_ColumnSelectionData.SetModel)
            {
                dt.Columns.Remove("Model");
            }

            if (!m_ColumnSelectionData.SetOnvif)
            {
                dt.Columns.Remove("ONVIFText");
            }

            if (!m_ColumnSelectionData.SetStatus)
            {
                dt.Columns.Remove("Status");
            }

            if (!m_ColumnSelectionData.SetVersion)
            {
                dt.Columns.Remove("FirmwareVersion");
            }


            List<LogDetail> logDetails = new List<LogDetail>();
            logDetails = new List<LogDetail>();

            string strSuccess = LogInterface.GetInstance().RESULTE_SUCCESS;
            LogDetail sLogDetail;

            if (m_ColumnSelectionData.DataProcessingType == "Export")
            {
                Microsoft.Win32.SaveFileDialog openFileDialog = new Microsoft.Win32.SaveFileDialog();
                openFileDialog.DefaultExt = ".csv";
                openFileDialog.AddExtension = true;
                openFileDialog.Filter = "CSV File (*.csv)|*.csv";
                openFileDialog.FilterIndex = 2;
                openFileDialog.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);

                bool? chose = openFileDialog.ShowDialog();

                if (chose.Equals(DialogResult.Cancel))
                {
                    return;
                }

                if (string.IsNullOrWhiteSpace(openFileDialog.FileName))
                {
                    return;
                }

                // The CSV write runs as a task, but Wait blocks until it finishes. An exception
                // from the write arrives wrapped in AggregateException, and the method then
                // returns without logging or closing the dialog.
                Task task = new Task(() =>
                {
                    TableToCsv(dt, openFileDialog.FileName);
                });

                task.Start();


                try
                {
                    task.Wait();
                }
                catch (AggregateException)
                {
                    return;
                }

                // Report entries are matched to DeviceList.devList by upper-case MAC. An entry
                // with no match adds no log detail, yet the summary log is still written.
                foreach (DeviceReport item in devices)
                {
                    var dev = DeviceList.devList.FirstOrDefault(x => x.MacAddrUpper.Equals(item.MacAddrUpper));

                    if (dev != null)
                    {
                        sLogDetail = new LogDetail(dev, LogInterface.GetInstance().RESULTE_SUCCESS, "Exporting information succeeded.");
                        logDetails.Add(sLogDetail);
                    }
                }
                LogInterface.GetInstance().AddLogToSys(LogInterface.GetInstance().TASK_INFO_EXPORT_LICENSE_ACTIVATION_FILE, LogInterface.GetInstance().RESULTE_SUCCESS, LogInterface.GetDynamicResByKey("LogExportCSVSuccessRes"), logDetails);

                SetDialogResult(DialogResult.Cancel);
            }
            else if (m_ColumnSelectionData.DataProcessingType == "Copy")
            {
                // Builds tab-separated text: first a header line of display names looked up in
                // DeviceValsDefault, then one line per row. A column missing from the dictionary
                // gets an empty header, because TryGetValue yields null and concatenating null
                // adds nothing.
                string columnStr = string.Empty;
                int columnCount = dt.Columns.Count;
                for (int i = 0; i < columnCount; i++)
                {
                    string headerKey = dt.Columns[i].ToString();
                    string headerValue = string.Empty;
                    DeviceValsDefault.TryGetValue(headerKey, out headerValue);
                    columnStr += headerValue;
                    if (i < columnCount - 1)
                    {
                        columnStr += "	";
                    }
                }
                columnStr = columnStr + '\n';

                foreach (DataRow row in dt.Rows)
                {
                    for (int k = 0; k < columnCount; k++)
                    {
                        if (!Convert.IsDBNull(row[k]))
                        {
                            columnStr = columnStr + row[k].ToString();
                        }
                        else
                        {
                            // A null cell becomes one space, so each line still has one tab
                            // between every pair of columns.
                            columnStr = columnStr + " ";
                        }
                        if (k < columnCount - 1)
                        {
                            columnStr = columnStr + "	";
                        }
                    }
                    columnStr = columnStr + '\n';
                }

                Clipboard.SetDataObject(columnStr);

                foreach (DeviceReport item in devices)
                {
                    var dev = DeviceList.devList.FirstOrDefault(x => x.MacAddrUpper.Equals(item.MacAddrUpper));

                    if (dev != null)
                    {
                        sLogDetail = new LogDetail(dev, LogInterface.GetInstance().RESULTE_SUCCESS, LogInterface.GetDynamicResByKey("LogCopyInfoSuccessRes"));
                        logDetails.Add(sLogDetail);
                    }

                }
                LogInterface.GetInstance().AddLogToSys(LogInterface.GetInstance().TASK_INFO_EXPORT_LICENSE_ACTIVATION_FILE, strSuccess, LogInterface.GetDynamicResByKey("LogCopyClipboardSuccessRes"), logDetails);

            }

            SetDialogResult(DialogResult.OK);
        }

        public void Cancel()
        {
            SetDialogResult(DialogResult.Cancel);
        }

        /// <summary>
        /// Column types come from the first element's runtime type. Nullable&lt;T&gt; properties
        /// are unwrapped to T because DataColumn cannot take a Nullable type. An empty list gives a
        /// table with no columns and no rows. For three DeviceReport items, the result has three
        /// rows with one column per public property.
        /// </summary>
        public static DataTable ListToDataTable(IList list)
        {
            DataTable result = new DataTable();
            if (list.Count > 0)
            {
                System.Reflection.PropertyInfo[] propertys = list[0].GetType().GetProperties();

                foreach (System.Reflection.PropertyInfo pi in propertys)
                {
                    Type colType = pi.PropertyType;
                    if ((colType.IsGenericType) && (colType.GetGenericTypeDefinition()
                        == typeof(Nullable<>)))
                    {
                        colType = colType.GetGenericArguments()[0];
                    }
                    result.Columns.Add(pi.Name, colType);
                }

                for (int row_index = 0; row_index < list.Count; row_index++)
                {
                    ArrayList tempList = new ArrayList();
                    foreach (System.Reflection.PropertyInfo pi in propertys)
                    {
                        object obj = pi.GetValue(list[row_index], null);
                        tempList.Add(obj);
                    }
                    object[] array = tempList.ToArray();
                    // Passing true to LoadDataRow accepts the changes, so each loaded row ends in
                    // the Unchanged state.
                    result.LoadDataRow(array, true);
                }
            }
            return result;
        }

        /// <summary>
        /// Writes a header line of display names, then one comma-separated line per row, without
        /// quoting or escaping values. A null cell is written as two double-quote characters, which
        /// reads as an empty quoted field.
        /// </summary>
        public void TableToCsv(DataTable dt, string fileName)
        {
            if (dt.Columns.Count < 0)
            {
                return;
            }
            System.IO.FileInfo fInfo = new FileInfo(fileName);
            string strPath = fInfo.DirectoryName;
            string strFile = fInfo.Name;

            // Rebuilds the full path from the directory and file name taken from FileInfo, using a
            // backslash separator.
            string path = strPath + "\\" + strFile;
            if (!Directory.Exists(strPath))
            {
                Directory.CreateDirectory(strPath);
            }
            System.IO.FileStream fs;
            // An existing file is deleted first so that FileMode.CreateNew, which fails if the
            // file exists, can always create it fresh.
            if (!System.IO.File.Exists(path))
            {
                fs = new System.IO.FileStream(path, System.IO.FileMode.CreateNew, System.IO.FileAccess.ReadWrite);
            }
            else
            {
                System.IO.File.Delete(path);
                fs = new System.IO.FileStream(path, System.IO.FileMode.CreateNew, System.IO.FileAccess.ReadWrite);
            }
            // Encoding.UTF8 makes the writer emit a byte-order mark at the start of the file.
            System.IO.StreamWriter sw = new System.IO.StreamWriter(fs, System.Text.Encoding.UTF8);

            int colCount = dt.Columns.Count;

            for (int i = 0; i < colCount; i++)
            {
                string headerKey = dt.Columns[i].ToString();
                string headerValue = string.Empty;
                DeviceValsDefault.TryGetValue(headerKey, out headerValue);
                sw.Write(headerValue);
                if (i < colCount - 1)
                {
                    sw.Write(",");
                }
            }

            sw.Write(sw.NewLine);

            foreach (DataRow row in dt.Rows)
            {
                for (int i = 0; i < colCount; i++)
                {
                    if (!Convert.IsDBNull(row[i]))
                    {
                        sw.Write(row[i].ToString());
                    }
                    else
                    {
                        sw.Write("\"\"");
                    }
                    if (i < colCount - 1)
                    {
                        sw.Write(",");
                    }
                }
                sw.Write(sw.NewLine);

            }
            // Flushing before closing pushes buffered text to the stream, and closing the writer
            // also closes fs.
            sw.Flush();
            sw.Close();
            fs.Close();
        }

        /// <summary>
        /// Maps DataTable column names, which are DeviceReport property names, to the header text
        /// used by both the CSV and clipboard outputs.
        /// </summary>
        public static Dictionary<string, string> DeviceValsDefault = new Dictionary<string, string>
        {
            { "HostName", "NAME"},
            { "Model", "MODEL"},
            { "IpAddr", "IP ADDRESS" },
            { "MacAddrUpper", "MAC ADDRESS" },
            { "FirmwareVersion", "FIRMWARE"},
            { "ONVIFText", "ONVIF PROTOCOL"},
            { "VAlicenseStatus", "VALICENSESTATUS"},
            { "Status", "STATUS"},
        };



    }
}
