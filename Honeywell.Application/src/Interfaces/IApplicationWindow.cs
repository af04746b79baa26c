using System.Windows;
using System.Windows.Media;

namespace Honeywell.Application.Interfaces
{
    /// <summary>
    /// Window actions of the shell's caption bar.
    /// </summary>
    public interface IApplicationWindow
    {
        void Maximize();

        void Minimize();

        Point StartDragMove();

        void SetIcon(ImageSource icon);
    }
}
