using System.Windows;

namespace Honeywell.Application.Interfaces
{
    /// <summary>
    /// Keeps child windows placed over their owner window while they are bound.
    /// </summary>
    public interface IWindowsPositionManager
    {
        void BindChildView(object viewModel, Window window);

        void RemoveChildView(object viewModel, Window window);
    }
}
