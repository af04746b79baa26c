/*
 * Keeps granted permissions in memory as lists keyed by module name and answers the query
 * interface from that store. Add calls accumulate entries, queries scan the lists, and clearing
 * empties everything. Every member is an explicit interface implementation, so callers must go
 * through the interfaces.
 */
using System.Collections.Generic;
using System.Linq;

namespace Honeywell.Application.Authorization
{
    public class PermissionCacheManager : IPermissionCacheManager
    {
        private readonly Dictionary<string, List<string>> _permissions =
            new Dictionary<string, List<string>>();

        bool IPermissionCache.HasModule(string module)
        {
            // A module registered with an empty list still reports false; for example,
            // AddPermissions("A") with no permissions creates the key but leaves it unusable here.
            return _permissions.ContainsKey(module) && _permissions[module].Any();
        }

        bool IPermissionCache.HasPermission(string permission)
        {
            // Searches every module's list, so a permission granted under any module counts.
            return _permissions
                .SelectMany(m => m.Value, (m, p) => new {Module = m, Permission = p})
                .Where(m => m.Permission == permission)
                .Select(m => m.Permission)
                .Any();
        }

        bool IPermissionCache.HasModulePermission(string module, string permission)
        {
            return _permissions
                .Where(m => m.Key == module)
                .SelectMany(m => m.Value, (m, p) => new {Module = m, Permission = p})
                .Where(m => m.Permission == permission)
                .Select(m => m.Permission)
                .Any();
        }

        /// <summary>
        /// Explicit implementations are reachable only through the interface, hence the cast to
        /// forward to the enumerable overload.
        /// </summary>
        void IPermissionCacheManager.AddPermissions(string module, params string[] permissions)
        {
            ((IPermissionCacheManager) this).AddPermissions(module, permissions.AsEnumerable());
        }

        void IPermissionCacheManager.AddPermissions(string module, IEnumerable<string> permissions)
        {
            // Duplicates are not filtered, so adding "Read" twice to one module stores it twice;
            // the queries still just return true.
            if (_permissions.ContainsKey(module))
                _permissions[module].AddRange(permissions);
            else
                _permissions.Add(module, permissions.ToList());
        }

        void IPermissionCacheManager.ClearPermissions()
        {
            _permissions.Clear();
        }
    }
}
