/*
 * Builds a dialog that lists selected devices whose license packages are not all valid, and lets
 * the user pick packages for export. When the view loads, FilterAllDevice reads the shared device
 * list under Discover.lockObj and keeps devices that pass several checks: logged in, same subnet,
 * and any type, status, IP-range or text filters that are on. For each kept device it adds a
 * DataTable row with one status column and one "_Tag" map column per package, and it adds matching
 * checkbox template columns to the grid in code. Checking a box adds that package's map line to a
 * shared StringBuilder and counts it per device. ExportFile writes those lines to a CSV file, logs
 * the counts and closes the dialog.
 */
using Caliburn.Micro;
using DeviceCLR;
using Honeywell.Application;
using Honeywell.Application.Core;
using Honeywell.Application.Helper;
using Honeywell.Application.Interfaces;
using Honeywell.Application.Services;
using Honeywell.Style.Interfaces;
using Honeywell.Style.UiModel;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Media.TextFormatting;
using UnifyTool.Module.BasicSetting;
using UnifyTool.Module.BasicSetting.Data;
using UnifyTool.Module.BasicSetting.Log;
using UnifyTool.Module.Configuration.Views;
using UnifyTool.Module.Maintenance;
using UnifyTool.Module.Maintenance.ViewModels;
using UnifyTool.Module.Maintenance.Views;

namespace UnifyTool.Module.Configuration.ViewModels
{
    [ViewModel]
    public class ExportLicenseViewModel : Screen, IDialogScreen, ITabHeader
    {

        /// <summary>
        /// Invalid, valid, Eval, Free and Expired are raw package Status values that GetMapInfo
        /// switches on, and the match is case-sensitive. Activated, Not activated and N/A are the
        /// display texts that the cell checkbox triggers compare against.
        /// </summary>
        public const string InvalidConst = "Invalid";
        public const string ValidConst = "valid";
        public const string ExpiredConst = "Expired";
        public const string FreeConst = "Free";
        public const string ActiveConst = "Activated";
        public const string NotActiveConst = "Not activated";
        public const string EvalConst = "Eval";
        public const string NotAvailConst = "N/A";

        #region Parameter
        /// <summary>
        /// Backs both IsHoney and NIsHoney, so two opposite bindings always share one flag.
        /// FilterAllDevice compares it with each device's IsCydalia when IsFilterType is on.
        /// </summary>
        private bool _isHoney = true;
        /// <summary>
        /// Backs IsOnline and IsNOnline. When IsFilterStatus is on, FilterAllDevice compares it
        /// with each device's Status.
        /// </summary>
        private bool _isOnline = true;
        private bool _isFilterType = false;
        private bool _isFilterStatus = false;
        private bool _isIpStatus = false;
        private bool _isLogin = false;
        /// <summary>
        /// While this stays true, FilterAllDevice skips its login comparison inside the status
        /// filter, because the condition needs !selectOnlineStatus.
        /// </summary>
        private bool selectOnlineStatus = true;
        /// <summary>
        /// Inclusive IP bounds, used only when IsIPStatus is on. FilterAllDevice ignores a bound
        /// that does not parse as an address.
        /// </summary>
        private string _strIpStart = "";
        private string _strIpEnd = "";
        private int _devStatus = 1;
        /// <summary>
        /// Set in OnViewLoaded. Every grid operation in FilterAllDevice, AddStaticColumns and
        /// ChOneData dereferences it, so those methods need the view to be loaded first.
        /// </summary>
        public ExportLicenseView basview;
        private List<Device> _ListDevices;
        /// <summary>
        /// Collects the CSV data lines, one AppendLine per checked package, for the life of this
        /// view model. ExportFile writes its whole content.
        /// </summary>
        private StringBuilder strBldr = new StringBuilder();

        private string ConfgHeader0 = "";

        /// <summary>
        /// Log entries that ExportFile fills, one per device in ExportLicenses, and then passes to
        /// the system log.
        /// </summary>
        private List<LogDetail> lld;

        /// <summary>
        /// Counts, per device found in DeviceList.devList, how many package lines ChOneData has
        /// added to strBldr. It is created in OnViewLoaded.
        /// </summary>
        private Dictionary<Device, int> ExportLicenses;

        /// <summary>
        /// Matched against upper-cased device fields with a case-sensitive IndexOf, so letters in
        /// FindText only match when FindText is itself upper case.
        /// </summary>
        public string FindText { get; set; }

        public bool IsHoney
        {
            get { return _isHoney; }
            set { _isHoney = value; }
        }

        /// <summary>
        /// The inverted view of _isHoney: setting NIsHoney to true sets IsHoney to false.
        /// </summary>
        public bool NIsHoney
        {
            get { return !_isHoney; }
            set { _isHoney = !value; }
        }

        public bool IsOnline
        {
            get { return _isOnline; }
            set { _isOnline = value; }
        }

        public bool IsNOnline
        {
            get { return !_isOnline; }
            set { _isOnline = !value; }
        }

        public bool IsLogin
        {
            get { return _isLogin; }
            set { _isLogin = value; }
        }

        /// <summary>
        /// Overwritten by FilterAllDevice with each device's package array as it goes. After a pass
        /// it holds the packages of the last device it reached.
        /// </summary>
        public VAPackage[] VAPackage { get; set; }

        public bool IsNLogin
        {
            get { return !_isLogin; }
            set { _isLogin = !value; }
        }

        public int IsDtStatus
        {
            get { return _devStatus; }
            set
            {
                _devStatus = value;
                OnPropertyChanged("DtStatus");
            }
        }

        public bool IsIPStatus
        {
            get { return _isIpStatus; }
            set
            {
                _isIpStatus = value;
                OnPropertyChanged("IsIPStatus");
            }
        }

        public string StrIpStart
        {
            get { return _strIpStart; }
            set { _strIpStart = value; }

        }

        public string StrIpEnd
        {
            get { return _strIpEnd; }
            set { _strIpEnd = value; }

        }

        /// <summary>
        /// Raises PropertyChanged only when the value actually changes. IsFilterStatus raises it on
        /// every set.
        /// </summary>
        public bool IsFilterType

        {
            get { return _isFilterType; }
            set
            {
                if (value == _isFilterType)
                {
                    return;
                }
                _isFilterType = value;
                OnPropertyChanged("IsFilterType");
            }
        }

        public bool IsFilterStatus
        {
            get { return _isFilterStatus; }
            set
            {
                _isFilterStatus = value;
                OnPropertyChanged("IsFilterStatus");
            }
        }


        /// <summary>
        /// Declares a new event that hides the base Screen's PropertyChanged. OnPropertyChanged
        /// raises only this one, so subscribers to the base notifications see none of these
        /// changes.
        /// </summary>
        public override event PropertyChangedEventHandler PropertyChanged;
        private  void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null) handler(this, new PropertyChangedEventArgs(propertyName));
        }

        public List<Device> ListDevices
        {
            get { return _ListDevices; }
            set
            {
                _ListDevices = value;
                OnPropertyChanged("ListDevices");
            }
        }


        #endregion Parameter

        #region ITabHeader
        public TabHeaderList TabHeaders { get; set; }
        /// <summary>
        /// Intentionally has no body; tab selection has no effect in this dialog.
        /// </summary>
        public void SelectTab(TabHeader header)
        {
        }
        #endregion

        #region IDialogScreen
        public IDialogParentScreen DialogParent { get; set; }

        /// <summary>
        /// Forwards to DialogParent, which the hosting code must assign before Cancel or ExportFile
        /// run.
        /// </summary>
        public void SetDialogResult(DialogResult result)
        {
            DialogParent.SetDialogResult(result);
        }
        #endregion

        public ExportLicenseViewModel()
        {

        }


        /// <summary>
        /// The grid is built first, and only then are ExportLicenses and lld created. Both must
        /// exist before the user checks a box or exports, because ChOneData and ExportFile use
        /// them.
        /// </summary>
        protected override void OnViewLoaded(object view)
        {
            base.OnViewLoaded(view);
            basview = view as ExportLicenseView;
       
            FilterAllDevice();

            ExportLicenses = new Dictionary<Device, int>();
            lld = new List<LogDetail>();
        }

        /// <summary>
        /// Re-renders the grid items. Any exception from the refresh is discarded.
        /// </summary>
        private void RefreshDataGrid()
        {
            try
            {
                basview.libResult.Items.Refresh();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Rebuilds the grid source from scratch: a new DataTable is built on each call. Grid
        /// columns, however, are only added when their header is missing, so columns from earlier
        /// calls stay in place.
        /// </summary>
        public void FilterAllDevice()
        {

            int selectedDevice = 0;
            IPAddress startAddress;
            IPAddress endAddress;
            List<Device> devList = new List<Device>();

            DataTable dt = null;

            // Held for the whole scan so that discovery code taking the same lock cannot change
            // DeviceList.devList while it is being iterated.
            lock (Discover.lockObj)
            {
                dt = new DataTable();
                foreach (Device data in DeviceList.devList)
                {
                    // Devices that are not logged in are skipped without touching their selection
                    // flags.
                    if (!data.Logined)
                    {
                        continue;
                    }

                    // Devices on another subnet also lose their IsSelected flag, so they do not
                    // stay selected while hidden.
                    if (!data.IsSameSubnet)
                    {
                        if (data.IsSelected)
                        {
                            data.IsSelected = false;
                        }
                        continue;
                    }

                    // The type filter keeps only devices whose IsCydalia equals IsHoney. Rejected
                    // devices lose their motion selection.
                    if (IsFilterType && (data.IsCydalia != IsHoney))
                    {
                        if (data.IsMotionSelected)
                        {
                            data.IsMotionSelected = false;
                        }
                        continue;
                    }

                    if (IsFilterStatus)
                    {
                        // Under the status filter, a device's Status must equal IsOnline to stay.
                        if (data.Status != IsOnline)
                        {
                            if (data.IsMotionSelected)
                            {
                                data.IsMotionSelected = false;
                            }
                            continue;
                        }
                        if (!selectOnlineStatus && data.Logined != IsLogin)
                        {
                            if (data.IsMotionSelected)
                            {
                                data.IsMotionSelected = false;
                            }
                            continue;
                        }
                    }

                    if (IsIPStatus)
                    {
                        uint deviceAddressInt32 = BitConverter.ToUInt32(IPAddress.Parse(data.IpAddr).GetAddressBytes().Reverse().ToArray(), 0);
                        if (IPAddress.TryParse(StrIpStart, out startAddress))
                        {
                            uint startAddressInt32 = BitConverter.ToUInt32(startAddress.GetAddressBytes().Reverse().ToArray(), 0);
                            if (deviceAddressInt32 < startAddressInt32)
                            {
                                if (data.IsMotionSelected)
                                {
                                    data.IsMotionSelected = false;
                                }
                                continue;
                            }
                        }
                        if (IPAddress.TryParse(StrIpEnd, out endAddress))
                        {
                            uint endAddressInt32 = BitConverter.ToUInt32(endAddress.GetAddressBytes().Reverse().ToArray(), 0);
                            if (deviceAddressInt32 > endAddressInt32)
                            {
                                if (data.IsMotionSelected)
                                {
                                    data.IsMotionSelected = false;
                                }
                                continue;
                            }
                        }
                    }


                    // The device is kept when any one of host name, model, IP, MAC or firmware
                    // version contains FindText after upper-casing. An empty or null FindText
                    // turns this filter off.
                    if ((FindText != null) && (FindText.Length > 0))
                    {
                        bool bFoundFlag = false;

                        if ((data.HostName != null) && (data.HostName.ToUpper().IndexOf(FindText) > -1))
                        {
                            bFoundFlag = true;
                        }
                        if ((data.Model != null) && (data.Model.ToUpper().IndexOf(FindText) > -1))
                        {
                            bFoundFlag = true;
                        }
                        if ((data.IpAddr != null) && (data.IpAddr.ToUpper().IndexOf(FindText) > -1))
                        {
                            bFoundFlag = true;
                        }
                        if ((data.MacAddr != null) && (data.MacAddr.ToUpper().IndexOf(FindText) > -1))
                        {
                            bFoundFlag = true;
                        }
                        if ((data.FirmwareVersion != null) && (data.FirmwareVersion.ToUpper().IndexOf(FindText) > -1))
                        {
                            bFoundFlag = true;
                        }
                        if (!bFoundFlag)
                        {
                            if (data.IsSelected)
                            {
                                data.IsSelected = false;
                            }
                            continue;
                        }
                    }

                    // Builds a working copy of the device. Only its IsMotionSelected and
                    // IsLicenseFullyActivated values are read below; rows are filled from data.
                    Device device = new Device();
                    device.ID = data.ID;
                    device.Model = data.Model;
                    device.IsCydalia = data.IsCydalia;
                    device.IpAddr = data.IpAddr;
                    device.MacAddr = data.MacAddr;
                    device.Version = data.Version;
                    device.Status = data.Status;
                    device.LoginName = data.LoginName;
                    device.LoginPSWD = data.LoginPSWD;
                    device.Logined = data.Logined;
                    device.HostName = data.HostName;
                    device.FirmwareVersion = data.FirmwareVersion;
                    device.ProgressStatus = data.ProgressStatus;
                    device.ProgressValue = data.ProgressValue;
                    device.ProgressStart = data.ProgressStart;
                    device.IsMotionSelected = data.IsMotionSelected;

                    VAPackage = data.VAPackage;
                    if (VAPackage != null)
                    {
                        device.VAPackage = VAPackage;

                        // A device counts as fully activated only when every package Status equals
                        // "valid". For example, with 3 packages of which 2 are valid, 2 != 3 gives
                        // false, and the device gets a row. An empty package array gives 0 == 0,
                        // so it counts as true and is left out.
                        var activeLic = VAPackage.ToList().Where(s => s.Status.Equals(ValidConst));
                        if (activeLic != null)
                        {
                            device.IsLicenseFullyActivated = activeLic.Count() == VAPackage.ToList().Count() ? true : false;
                        }
                        else
                        {
                            device.IsLicenseFullyActivated = null;
                        }

                    }
                    else
                        device.IsLicenseFullyActivated = null;

                    // A row is added only for motion-selected devices that have packages and are
                    // not fully activated. Devices with a null package array get null and are left
                    // out.
                    if (true == device.IsMotionSelected)
                    {
                        if ((device.IsLicenseFullyActivated != null) && (device.IsLicenseFullyActivated.Value == false))
                        {
                            selectedDevice++;
                            // The three fixed columns are added before any package column on the
                            // first qualifying device. That keeps them at positions 0, 1 and 2,
                            // which dr[0..2], the fill loop's start at 3 and ChOneData's dtRow[2]
                            // rely on.
                            if (VAPackage != null)
                            {
                                //Position 0
                                if (!dt.Columns.Contains("HOSTNAME"))
                                {
                                    dt.Columns.Add("HOSTNAME");
                                }

                                //Position 1
                                if (!dt.Columns.Contains("IPADDRESS"))
                                {
                                    dt.Columns.Add("IPADDRESS");
                                }

                                //Position 2
                                if (!dt.Columns.Contains("MACADDRESSUPPER"))
                                {
                                    dt.Columns.Add("MACADDRESSUPPER");
                                }

                                // Adds the three fixed grid columns, once for the whole life of
                                // the grid.
                                AddStaticColumns();
   
                                //Get the instance pane package uniqueList
                                List<string> vaUniqueList = new List<string>();

                                foreach (VAPackage item in VAPackage)
                                {
                                    //new column and datagrid 

                                    string columnName = item.Name.Trim().Replace(" ", string.Empty);

                                    if (!vaUniqueList.Contains(columnName))
                                    {
                                        vaUniqueList.Add(columnName);
                                    }

                                    if (!dt.Columns.Contains(columnName))
                                    {
                                        dt.Columns.Add(columnName);
                                    }

                                    // A grid column is created only for a header not seen yet.
                                    // Devices with the same package names reuse the column, and a
                                    // package seen on any device gets a column even if other rows
                                    // lack it.
                                    if (!basview.libResult.Columns.Any(s => s.Header.Equals(columnName)))
                                    {
                                        //new data grid
                                        DataGridTemplateColumn dataGridCmbToc = new DataGridTemplateColumn();
                                        dataGridCmbToc.Header = columnName;
                                        dataGridCmbToc.Width = 200;
                                        dataGridCmbToc.CanUserResize = false;
                                        dataGridCmbToc.SortDirection = System.ComponentModel.ListSortDirection.Ascending;

                                        DataTemplate cellTemplate = new DataTemplate();
                                        FrameworkElementFactory factory = new FrameworkElementFactory(typeof(StackPanel));
                                        factory.SetValue(StackPanel.OrientationProperty, Orientation.Horizontal);


                                        // new check box 
                                        FrameworkElementFactory chkIsChecked = new FrameworkElementFactory(typeof(CheckBox));

                                        //check is checked
                                        chkIsChecked.SetBinding(CheckBox.IsCheckedProperty, new System.Windows.Data.Binding("IsChecked"));
                                        // The Checked handler is added with handledEventsToo set
                                        // to true, so ChOneData runs even when the event was
                                        // already marked handled. The Tag carries the untrimmed
                                        // package name, which ChOneData searches for in the row.
                                        RoutedEventHandler routedEventHandler = new RoutedEventHandler(ChOneData);
                                        chkIsChecked.AddHandler(CheckBox.CheckedEvent, routedEventHandler, true);
                                        chkIsChecked.SetValue(CheckBox.TagProperty, item.Name);



                                        // The triggers compare the cell's display text. Activated
                                        // and N/A disable the checkbox, and Not activated enables
                                        // it on a white background. Free, Expired or empty text
                                        // match no trigger, so the checkbox keeps its default
                                        // enabled state.
                                        Style chkIsCheckedStype = new Style(typeof(CheckBox));

                                        //if it is activated, disable the check box.
                                        DataTrigger trigger1 = new DataTrigger
                                        {
                                            Binding = new System.Windows.Data.Binding(columnName),
                                            Value = ActiveConst,
                                        };
                                        trigger1.Setters.Add(new Setter(CheckBox.IsEnabledProperty, false));

                                        //if it is not activated, enable the check box.
                                        DataTrigger trigger2 = new DataTrigger
                                        {
                                            Binding = new System.Windows.Data.Binding(columnName),
                                            Value = NotActiveConst,
                                        };
                                        trigger2.Setters.Add(new Setter(CheckBox.IsEnabledProperty, true));
                                        trigger2.Setters.Add(new Setter(CheckBox.BackgroundProperty, Brushes.White));

                                        //if there is no license, the check box disable it
                                        DataTrigger trigger3 = new DataTrigger
                                        {
                                            Binding = new System.Windows.Data.Binding(columnName),
                                            Value = NotAvailConst,
                                        };
                                        trigger3.Setters.Add(new Setter(CheckBox.IsEnabledProperty, false));

                                        //append all of triggers into style
                                        chkIsCheckedStype.Triggers.Add(trigger1);
                                        chkIsCheckedStype.Triggers.Add(trigger2);
                                        chkIsCheckedStype.Triggers.Add(trigger3);

                                        //check the property's style
                                        chkIsChecked.SetValue(CheckBox.StyleProperty, chkIsCheckedStype);

                                        //append 
                                        factory.AppendChild(chkIsChecked);

                                        // Next to the checkbox, a TextBlock shows the same status
                                        // text that the triggers read.
                                        FrameworkElementFactory factoryText = new FrameworkElementFactory(typeof(TextBlock));
                                        factoryText.SetBinding(TextBlock.TextProperty, new System.Windows.Data.Binding(columnName));
                                        factory.AppendChild(factoryText);

                                        cellTemplate.VisualTree = factory;
                                        dataGridCmbToc.CellTemplate = cellTemplate;

                                        basview.libResult.Columns.Add(dataGridCmbToc);
                                    }
                                }


                                //add map _Tag column into dt
                                foreach (string code in vaUniqueList)
                                {
                                    // Each package gets a "<column>_Tag" column that holds its CSV
                                    // map line. Only status columns get a grid column here.
                                    if (!dt.Columns.Contains(code + "_Tag"))
                                    {
                                        dt.Columns.Add(code + "_Tag");
                                    }
                                }

                                DataRow dr = dt.NewRow();

                                dr[0] = data.HostName;
                                dr[1] = data.IpAddr;
                                dr[2] = data.MacAddrUpper;

                                //initial map_tag data
                                foreach (var item in VAPackage)
                                {
                                    var col = item.Name.Trim().Replace(" ", string.Empty);
                                  
                                    var colTag = col + "_Tag";

                                    // The status cell holds the display text from GetMapInfo. The
                                    // tag cell holds "MAC,GUID,Name," with an empty last field,
                                    // which lines up with the four-field header ExportFile writes,
                                    // leaving License blank.
                                    dr[col] = GetMapInfo(item.Status); //相关的信息
                                    dr[colTag] = string.Join(",", new string[] { data.MacAddrUpper, item.GUID, item.Name, string.Empty });
                                }

                                dt.Rows.Add(dr);



                            }
                        }
                    }
                }


                // Fills every empty package or tag cell with N/A, covering packages a row's device
                // lacks and statuses GetMapInfo maps to an empty string. A cell never set is
                // DBNull, whose ToString is empty, so it is caught as well. Columns 0 to 2 are
                // skipped.
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    for (int j = 3; j < dt.Columns.Count; j++) //dt.Col[0] = HOSTNAME, dt.Col[1] = IPADDRESS   dt.Col[2] = MACADDRESSUPPER
                    {
                        DataRow dtRow = dt.Rows[i];
                        string columnName = dt.Columns[j].ColumnName;

                        if (string.IsNullOrEmpty(dtRow[columnName].ToString()))
                        {
                            dtRow[columnName] = NotAvailConst;
                        }
                    }
                }

                // The grid binds to the table's default view. The column bindings read the
                // DataRowView by column name.
                basview.libResult.ItemsSource = dt.DefaultView;
            }
            ListDevices = devList;
        }

        /// <summary>
        /// Runs when a package checkbox is checked. It finds the map line for the checkbox's
        /// package in the grid's selected row and adds it to strBldr, or removes it there, keeping
        /// the per-device count in ExportLicenses.
        /// </summary>
        public void ChOneData(object sender, EventArgs e)
        {
            CheckBox chkData = sender as CheckBox;

            string strMap = string.Empty;
            // Reads the row from the grid's SelectedItem, not from the checkbox's own data
            // context. Position 2 holds the upper-case MAC, which is used to find the live device
            // in DeviceList.devList.
            object[] dtRow = ((DataRowView)basview.libResult.SelectedItem).Row.ItemArray;
            Device theDevice =DeviceList.devList.First(s => s.MacAddrUpper == dtRow[2].ToString());



            if (dtRow != null)
            {


                // Scans the cells in column order and takes the first whose text contains the
                // package name from Tag. For a package column's map entry, that is its
                // "MAC,GUID,Name," string.
                foreach (object item in dtRow)
                {
                    if (item.ToString().Contains(chkData.Tag.ToString()))
                    {
                        strMap = item.ToString();
                        break;
                    }
                }
            }



            if (chkData.Tag == null)
            {
                return;
            }

            // True adds the line; false or null takes the default branch and removes it.
            switch (chkData.IsChecked)
            {
                case true:

                    //Add
                    if (!strBldr.ToString().Contains(strMap))
                    {
                        strBldr.AppendLine(strMap);

                        // The count goes up for each package line added for the device. ExportFile
                        // writes this number into the log.
                        int count = 1;
                        if (ExportLicenses.TryGetValue(theDevice, out count))
                        {
                            count++;

                            ExportLicenses[theDevice] = count;
                        }
                        else
                        {
                            ExportLicenses.Add(theDevice, 1);
                        }
                    }
                    break;
                default:

                    //remove
                    if (strBldr.ToString().Contains(strMap))
                    {
                        // Replacing the text with an empty string leaves the line break that
                        // AppendLine added, so an empty line stays in the buffer.
                        strBldr.Replace(strMap, string.Empty);
                    }

                    break;
            }
        }


        /// <summary>
        /// Adds the HOSTNAME, IPADDRESS and MACADDRESSUPPER columns, each only if no column with
        /// that header exists. Each one gets a header template showing its name and a 16-pixel sort
        /// icon, and a cell template bound to the DataTable column of the same name.
        /// </summary>
        private void AddStaticColumns()
        {
            if (!basview.libResult.Columns.Any(s => s.Header.Equals("HOSTNAME")))
            {
                DataGridTemplateColumn dataPosColumn = new DataGridTemplateColumn();
                dataPosColumn.Header = "HOSTNAME";
              
                dataPosColumn.Width = 200;
                dataPosColumn.CanUserResize = false;
                dataPosColumn.SortDirection = System.ComponentModel.ListSortDirection.Ascending;
                // Template columns have no default sort path, so SortMemberPath names the
                // DataTable column to sort on.
                dataPosColumn.SortMemberPath = "HOSTNAME";

                DataTemplate cellHeaderTemplate = new DataTemplate();
                FrameworkElementFactory factory = new FrameworkElementFactory(typeof(StackPanel));
                factory.SetValue(StackPanel.OrientationProperty, Orientation.Horizontal);
                FrameworkElementFactory factoryText = new FrameworkElementFactory(typeof(TextBlock));
                factoryText.SetValue(TextBlock.TextProperty, "HOSTNAME");
                factoryText.SetValue(TextBlock.TextTrimmingProperty, TextTrimming.CharacterEllipsis);
                factoryText.SetValue(TextBlock.HorizontalAlignmentProperty, HorizontalAlignment.Center);
                factory.AppendChild(factoryText);

                double size = 16;
                // Loads the sort icon from the Configuration assembly's Resource folder through a
                // pack URI.
                BitmapImage image = new BitmapImage(new Uri("pack://application:,,,/UnifyTool.Module.Configuration;component/Resource/Sort_None@1x.png"));
                FrameworkElementFactory factoryImg = new FrameworkElementFactory(typeof(Image));
                factoryImg.SetValue(Image.SourceProperty, image);
                factoryImg.SetValue(Image.WidthProperty, size);
                factoryImg.SetValue(Image.HeightProperty, size);
                factoryImg.SetValue(Image.MarginProperty, new Thickness(20, 0, 5, 0));
                factory.AppendChild(factoryImg);

                cellHeaderTemplate.VisualTree = factory;
                FrameworkElementFactory factoryGrid = new FrameworkElementFactory(typeof(Grid));
                FrameworkElementFactory textblock = new FrameworkElementFactory(typeof(TextBlock));

                //set binding (hostname)
                textblock.SetBinding(TextBlock.TextProperty, new System.Windows.Data.Binding("HOSTNAME"));

                factoryGrid.AppendChild(textblock);
                DataTemplate cellTemplate = new DataTemplate();
                cellTemplate.VisualTree = factoryGrid;

                dataPosColumn.HeaderTemplate = cellHeaderTemplate;
                dataPosColumn.CellTemplate = cellTemplate;

                basview.libResult.Columns.Add(dataPosColumn);
            }


            if (!basview.libResult.Columns.Any(s => s.Header.Equals("IPADDRESS")))
            {
                DataGridTemplateColumn dataSerialColumn = new DataGridTemplateColumn();
                dataSerialColumn.Header = "IPADDRESS";
                dataSerialColumn.Width = 200;
                dataSerialColumn.CanUserResize = false;
                dataSerialColumn.SortDirection = System.ComponentModel.ListSortDirection.Ascending;
                dataSerialColumn.SortMemberPath = "IPADDRESS";

                DataTemplate cellHeaderTemplate = new DataTemplate();
                FrameworkElementFactory factory = new FrameworkElementFactory(typeof(StackPanel));
                factory.SetValue(StackPanel.OrientationProperty, Orientation.Horizontal);
                FrameworkElementFactory factoryText = new FrameworkElementFactory(typeof(TextBlock));
                factoryText.SetValue(TextBlock.TextProperty, "IPADDRESS");
                factoryText.SetValue(TextBlock.TextTrimmingProperty, TextTrimming.CharacterEllipsis);
                factoryText.SetValue(TextBlock.HorizontalAlignmentProperty, HorizontalAlignment.Center);
                factory.AppendChild(factoryText);
                double size = 16;
                BitmapImage image = new BitmapImage(new Uri("pack://application:,,,/UnifyTool.Module.Configuration;component/Resource/Sort_None@1x.png"));
                FrameworkElementFactory factoryImg = new FrameworkElementFactory(typeof(Image));
                factoryImg.SetValue(Image.SourceProperty, image);
                factoryImg.SetValue(Image.WidthProperty, size);
                factoryImg.SetValue(Image.HeightProperty, size);
                factoryImg.SetValue(Image.MarginProperty, new Thickness(20, 0, 5, 0));
                factory.AppendChild(factoryImg);
                cellHeaderTemplate.VisualTree = factory;
                FrameworkElementFactory factoryGrid = new FrameworkElementFactory(typeof(Grid));

                FrameworkElementFactory textblock = new FrameworkElementFactory(typeof(TextBlock));

                textblock.SetBinding(TextBlock.TextProperty, new System.Windows.Data.Binding("IPADDRESS"));

                factoryGrid.AppendChild(textblock);
                DataTemplate cellTemplate = new DataTemplate();
                cellTemplate.VisualTree = factoryGrid;
                dataSerialColumn.HeaderTemplate = cellHeaderTemplate;
                dataSerialColumn.CellTemplate = cellTemplate;

                basview.libResult.Columns.Add(dataSerialColumn);
            }

            // Unlike the other two columns, this one leaves CanUserResize at its default.
            if (!basview.libResult.Columns.Any(s => s.Header.Equals("MACADDRESSUPPER")))
            {
                DataGridTemplateColumn dataSerial1Column = new DataGridTemplateColumn();
                dataSerial1Column.Header = "MACADDRESSUPPER";
                dataSerial1Column.Width = 200;
                dataSerial1Column.SortDirection = System.ComponentModel.ListSortDirection.Ascending;
                dataSerial1Column.SortMemberPath = "MACADDRESSUPPER";

                DataTemplate cellHeaderTemplate = new DataTemplate();
                FrameworkElementFactory factory = new FrameworkElementFactory(typeof(StackPanel));
                factory.SetValue(StackPanel.OrientationProperty, Orientation.Horizontal);
                FrameworkElementFactory factoryText = new FrameworkElementFactory(typeof(TextBlock));
                factoryText.SetValue(TextBlock.TextProperty, "MACADDRESSUPPER");
                factoryText.SetValue(TextBlock.TextTrimmingProperty, TextTrimming.CharacterEllipsis);
                factoryText.SetValue(TextBlock.HorizontalAlignmentProperty, HorizontalAlignment.Center);
                factory.AppendChild(factoryText);
                double size = 16;
                BitmapImage image = new BitmapImage(new Uri("pack://application:,,,/UnifyTool.Module.Configuration;component/Resource/Sort_None@1x.png"));
                FrameworkElementFactory factoryImg = new FrameworkElementFactory(typeof(Image));
                factoryImg.SetValue(Image.SourceProperty, image);
                factoryImg.SetValue(Image.WidthProperty, size);
                factoryImg.SetValue(Image.HeightProperty, size);
                factoryImg.SetValue(Image.MarginProperty, new Thickness(20, 0, 5, 0));
                factory.AppendChild(factoryImg);
                cellHeaderTemplate.VisualTree = factory;
                FrameworkElementFactory factoryGrid = new FrameworkElementFactory(typeof(Grid));

                FrameworkElementFactory textblock = new FrameworkElementFactory(typeof(TextBlock));

                textblock.SetBinding(TextBlock.TextProperty, new System.Windows.Data.Binding("MACADDRESSUPPER"));

                factoryGrid.AppendChild(textblock);
                DataTemplate cellTemplate = new DataTemplate();
                cellTemplate.VisualTree = factoryGrid;
                dataSerial1Column.HeaderTemplate = cellHeaderTemplate;
                dataSerial1Column.CellTemplate = cellTemplate;

                basview.libResult.Columns.Add(dataSerial1Column);
            }
        }

        /// <summary>
        /// Maps a raw package Status to the text shown in its grid cell. For example, "valid"
        /// becomes Activated, "Invalid" and "Eval" become Not activated, and Free and Expired stay
        /// as they are. Any other value, including a different case such as "Valid", returns an
        /// empty string, which FilterAllDevice then shows as N/A.
        /// </summary>
        public string GetMapInfo(string mapData)
        {
            string sMAPStatus = string.Empty;
            switch (mapData)
            {
                case ValidConst:
                    sMAPStatus = ActiveConst;
                    break;
                case InvalidConst:
                case EvalConst:
                    sMAPStatus = NotActiveConst;
                    break;
                case FreeConst:
                    sMAPStatus = FreeConst;
                    break;
                case ExpiredConst:
                    sMAPStatus = ExpiredConst;
                    break;

            }

            return sMAPStatus;
        }

        /// <summary>
        /// Closes the dialog through DialogParent.
        /// </summary>
        public void Cancel()
        {
            SetDialogResult(DialogResult.Cancel);
        }



        #region wait code


        /// <summary>
        /// Shared flag between ExportFile and the wait methods. Each wait loop runs only while it
        /// is true, and clearing it ends them at their next check.
        /// </summary>
        public bool bWait { get; set; }

        /// <summary>
        /// Shows a busy indicator counting down from nDelay. Each pass waits one second, sets bWait
        /// to false once nCount reaches nDelay, and then shows the remaining count. With nDelay 30
        /// and bWait left true, it shows 30 down to 0 over 31 seconds. Because it is async void,
        /// the caller continues at the first await.
        /// </summary>
        public async void WaitScanAsyncSecond(int nDelay)
        {
            int nCount = 0;
            using (BusyScreenIndicator busy = new BusyScreenIndicator(this, ""))
            {

                while (bWait)
                {
                    await Task.Delay(TimeSpan.FromSeconds(1));

                    if (nCount >= nDelay)
                        bWait = false;

                    string strText = $"{nDelay - nCount}";
                    busy.UpdateStatus(strText);

                    nCount++;
                }
            }

            ScanBlock();
        }
 

        /// <summary>
        /// Starts WaitScanBlockAsync only when bWait is false. That method in turn returns at once
        /// unless bWait is true, so from WaitScanAsyncSecond's end, with bWait false, no second
        /// indicator appears.
        /// </summary>
        public void ScanBlock()
        {
            if (bWait)
                return;

            WaitScanBlockAsync();
        }

        /// <summary>
        /// Keeps a busy indicator open, checking every two seconds, until bWait is cleared.
        /// </summary>
        public async void WaitScanBlockAsync()
        {
            if (!bWait)
                return;
            using (BusyScreenIndicator busy = new BusyScreenIndicator(this, ""))
            {

                while (bWait)
                {
                    await Task.Delay(TimeSpan.FromSeconds(2));

                }
            }
        }
        #endregion wait code

        /// <summary>
        /// Asks for a CSV path and writes the header plus all lines collected in strBldr. It then
        /// adds one success log detail per device with its package count, writes a single
        /// export-license task log entry and closes the dialog.
        /// </summary>
        public void ExportFile()
        {
            System.Windows.Forms.SaveFileDialog saveDlg = new System.Windows.Forms.SaveFileDialog();

            saveDlg.Filter = "CSV File (*.csv)|*.csv";
            saveDlg.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);

            // Cancelling the dialog leaves the collected lines and counts untouched, so a later
            // export still has them.
            if (saveDlg.ShowDialog().Equals(System.Windows.Forms.DialogResult.Cancel))
            {
                return;
            }

            // bWait must be set before the call so the countdown loop starts. The call returns at
            // its first await, and the writing below then runs on this thread while the indicator
            // is shown.
            bWait = true;
            WaitScanAsyncSecond(30);

            // Returning here leaves bWait set, so the countdown runs until it reaches zero on its
            // own.
            if (string.IsNullOrWhiteSpace(saveDlg.FileName))
            {
                return;
            }

            // File.CreateText creates the file or overwrites an existing one, using UTF-8.
            using (StreamWriter sw = File.CreateText(saveDlg.FileName))
            {
                //add header
                sw.WriteLine(string.Join(",", new string[] { "MAC", "PackageID", "PackageName", "License" }));

                // The patterns are escaped backslashes, so they match the literal two-character
                // text "\n" rather than line breaks. The real breaks from AppendLine stay, and
                // WriteLine adds one more at the end.
                sw.WriteLine(strBldr.ToString().Replace("\\n\\n", string.Empty).Replace("\\r\\n",string.Empty));
 
                // Clearing the flag ends the countdown at its next one-second check, which closes
                // the busy indicator.
                bWait = false;
            }

            //write log 

            foreach (KeyValuePair<Device, int> kvp in ExportLicenses)
            {
                // The resource text is used as a format string with the device's count as its
                // single argument.
                LogDetail logDetail = new LogDetail(kvp.Key, LogInterface.GetInstance().RESULTE_SUCCESS, string.Format(LogInterface.GetDynamicResByKey("LogExportedCSVRes1"), kvp.Value));
                lld.Add(logDetail);
            }

            // Writes one entry for the export task, carrying all per-device details gathered in
            // lld.
            LogInterface.GetInstance().AddLogToSys(LogInterface.GetInstance().TASK_INFO_EXPORT_LICENSE_ACTIVATION_FILE, LogInterface.GetDynamicResByKey("LogActivateCSVRes"), LogInterface.GetDynamicResByKey("LogExportedSuccessRes"), lld);

            // Closes the dialog with Cancel as the result even after a successful export.
            SetDialogResult(DialogResult.Cancel);
        }

    }
}
