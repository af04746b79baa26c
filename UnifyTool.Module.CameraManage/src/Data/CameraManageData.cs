/*
 * Declares a data class whose only member is an empty parameterless constructor.
 */
namespace UnifyTool.Module.CameraManage.Data
{
    public class CameraManageData
    {
        public CameraManageData()
        {
        }
    }
}
