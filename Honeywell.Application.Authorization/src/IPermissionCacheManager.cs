/*
 * Extends the permission queries with operations that record permissions per module and reset
 * every recorded grant.
 */
using System.Collections.Generic;

namespace Honeywell.Application.Authorization
{
    public interface IPermissionCacheManager : IPermissionCache
    {
        void AddPermissions(string module, params string[] permissions);
        void AddPermissions(string module, IEnumerable<string> permissions);
        void ClearPermissions();
    }
}
