namespace Honeywell.Application.Interfaces
{
    /// <summary>
    /// How the shell keeps the screens of the menu: a new one each time (Screen), one kept per
    /// item (Collection), created at registration (CollectionPreLoad), or only the active one
    /// (OneActive).
    /// </summary>
    public enum ConductorModel
    {
        Screen,
        Collection,
        CollectionPreLoad,
        OneActive
    }
}
