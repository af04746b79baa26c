using UnifyTool.Module.BasicSetting.Core;
using Xunit;

namespace UnifyTool.Tests
{
    /// <summary>
    /// The Basic Setup page reaches the navigation menu through its module (002 BasicSettingModule).
    /// </summary>
    public class BasicSettingModuleTests
    {
        [Fact]
        public void ModuleRegistersTheBasicSetupScreenAsMenu0002()
        {
            var menu = new RecordingMenuService();

            new BasicSettingModule(menu).Activate();

            Assert.Equal(new[] { "BasicSettingViewModel 0002 Basic Setup Basic Setup BasicIcon" }, menu.Items);
            Assert.Equal(102, menu.MenuItems[0].Index);
        }
    }
}
