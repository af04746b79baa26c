/*
 * Base class for modules: Activate and Deactivate do nothing unless overridden, and CanClose
 * allows closing unless a subclass returns false.
 */
namespace Honeywell.Application.Modules
{
    public class ApplicationModule
    {
        /// <summary>
        ///     觸發模組啟動時
        /// </summary>
        public virtual void Activate()
        {
        }

        /// <summary>
        ///     觸發模組停止時
        /// </summary>
        public virtual void Deactivate()
        {
        }

        public virtual bool CanClose()
        {
            return true;
        }
    }
}
