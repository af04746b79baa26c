/*
 * Declares read-only queries for whether a module or permission has been granted.
 */
namespace Honeywell.Application.Authorization
{
    public interface IPermissionCache
    {
        bool HasModule(string module);
        bool HasPermission(string permission);
        bool HasModulePermission(string module, string permission);
    }
}
