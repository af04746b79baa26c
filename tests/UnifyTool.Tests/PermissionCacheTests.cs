/*
 * Exercises PermissionCacheManager through its interface. A module counts as known only when it
 * was added with a right, and names are compared case-sensitively. ClearPermissions empties the
 * cache.
 */
using Honeywell.Application.Authorization;
using Xunit;

namespace UnifyTool.Tests
{
    public class PermissionCacheTests
    {
        [Fact]
        public void ModuleWithRightsIsKnownAndEmptyOneIsNot()
        {
            IPermissionCacheManager cache = new PermissionCacheManager();
            cache.AddPermissions("Camera", "View");
            cache.AddPermissions("Report");

            Assert.True(cache.HasModule("Camera"));
            Assert.False(cache.HasModule("Report"));
            Assert.True(cache.HasModulePermission("Camera", "View"));
            Assert.False(cache.HasModulePermission("Report", "View"));
            // HasPermission searches every module, so View is found without naming Camera.
            Assert.True(cache.HasPermission("View"));
            Assert.False(cache.HasPermission("view"));

            cache.ClearPermissions();
            Assert.False(cache.HasPermission("View"));
        }
    }
}
