/*
 * Holds one device's row in a task log as plain string properties: name, model, IP and MAC
 * address, a result status, an extra info field and a description. The Device-based constructor
 * fills the identity fields from the device, or with empty strings when the device is null, and
 * copies status and description as given.
 */
using DeviceCLR;
using UnifyTool.Module.BasicSetting.Data;

namespace UnifyTool.Module.BasicSetting.Log
{
    /// <summary>
    /// 任务日志中单个设备的详细信息
    /// </summary>
    public class LogDetail
    {
        private string strName;

        private string strModel;

        private string strIpaddr;

        private string strMacaddr;

        private string strprocstatus;

        /// <summary>
        /// Neither constructor sets this field, so it stays null unless it is assigned through
        /// StrprocInfo.
        /// </summary>
        private string strprocInfo;

        private string strDescription;

        public LogDetail()
        {
        }

        /// <summary>
        /// 根据设备生成详细信息
        /// </summary>
        /// <param name="dvc">设备</param>
        /// <param name="status">结果 使用Success or Failed</param>
        /// <param name="desc">描述</param>
        public LogDetail(Device dvc, string status, string desc)
        {
            // A null device still gives a usable row: the name, model and address fields become
            // empty strings rather than null.
            if (dvc != null)
            {
                StrName = dvc.HostName;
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
            // Status and description are stored as passed, whether or not a device was given.
            strprocstatus = status;
            strDescription = desc;
        }

        public string StrName
        {
            get { return strName; }
            set { strName = value; }
        }

        public string StrModel
        {
            get { return strModel; }
            set { strModel = value; }
        }

        public string StrIpaddr
        {
            get { return strIpaddr; }
            set { strIpaddr = value; }
        }

        public string StrMacaddr
        {
            get { return strMacaddr; }
            set { strMacaddr = value; }
        }

        public string Strprocstatus
        {
            get { return strprocstatus; }
            set { strprocstatus = value; }
        }

        public string StrprocInfo
        {
            get { return strprocInfo; }
            set { strprocInfo = value; }
        }

        public string StrDescription
        {
            get { return strDescription; }
            set { strDescription = value; }
        }
    }
}
