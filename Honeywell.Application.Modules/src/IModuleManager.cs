/*
 * Contract for registering module folders, then activating, deactivating and close-checking
 * modules.
 */
namespace Honeywell.Application.Modules
{
    public interface IModuleManager
    {
        void RegisterPath(string path, string pattern);
        void ActivateModules();
        void DeactivateModules();
        bool CanCloseModules();
    }
}
