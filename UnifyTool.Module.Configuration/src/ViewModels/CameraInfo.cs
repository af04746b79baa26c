/*
 * Holds one camera name string, starting empty, behind a plain get and set property.
 */
namespace UnifyTool.Module.Configuration.ViewModels
{
    public class CameraInfo
    {
        public CameraInfo()
        {
        }
        string strName = "";
        public string StrName
        {
            get { return strName; }
            set { strName = value; }
        }
    }
}
