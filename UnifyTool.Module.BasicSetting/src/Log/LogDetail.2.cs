/*
 * Holds one log entry for a device. The entry is built from a device's host name, model, IP
 * address and MacAddrUpper value, plus a caller-supplied status and description. Each value is
 * exposed through a plain get/set property that reads and writes its backing field directly.
 */
using System;
using System.Runtime.CompilerServices;
using System.Windows.Controls;
using Device = Honeywell.Vertical.Application.Comm.Device;

namespace UnifyTool.Module.BasicSetting.Log
{
    public class LogDetail
    {
        #region Private Variables

        private String strName;
        private String strModel;
        private String strIpaddr;
        private String strMacaddr;
        private String strprocstatus;
        /// <summary>
        /// Neither constructor sets this field, so it stays null until StrprocInfo is assigned.
        /// </summary>
        private String strprocInfo;
        private String strDescription;
        #endregion

        #region Public Properties
        /// <summary>
        /// to load log detail
        /// </summary>
        public LogDetail()
        {
        }

        /// <summary>
        /// When the device is null, the four device fields become empty strings rather than null.
        /// Status and description are stored exactly as passed, null included.
        /// </summary>
        public LogDetail(Device dvc, String status, string desc)
        {
            if (dvc != null)
            {
                // Assigning through the StrName setter has the same effect as writing strName
                // directly, as the other lines here do.
                this.StrName = dvc.HostName;
                strModel = dvc.Model;
                strIpaddr = dvc.IpAddr;
                strMacaddr = dvc.MacAddrUpper;
            }
            else
            {
                StrName = "";
                strModel = "";
                strIpaddr = "";
                strMacaddr = "";
            }

            strprocstatus = status;
            strDescription = desc;
        }

        /// <summary>
        /// Setters do no validation, so any field, including those filled from the device, can
        /// later be overwritten with null.
        /// </summary>
        public String StrName
        {
            get { return strName; }
            set { strName = value; }
        }

        public String StrModel
        {
            get { return strModel; }
            set { strModel = value; }
        }

        public String StrIpaddr
        {
            get { return strIpaddr; }
            set { strIpaddr = value; }
        }

        public String StrMacaddr
        {
            get { return strMacaddr; }
            set { strMacaddr = value; }
        }

        public String Strprocstatus
        {
            get { return strprocstatus; }
            set { strprocstatus = value; }
        }

        public String StrprocInfo
        {
            get { return strprocInfo; }
            set { strprocInfo = value; }
        }

        public String StrDescription
        {
            get { return strDescription; }
            set { strDescription = value; }
        }
        #endregion
    }
}
