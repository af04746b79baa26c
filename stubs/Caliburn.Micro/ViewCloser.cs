// Replaces Caliburn.Micro 3.x for this project, because that package is not available.
using System.Collections.Generic;
using System.Windows;

namespace Caliburn.Micro
{
    /// <summary>
    /// Closes the window a screen's view is (or is hosted in). Kept apart from Screen: its body
    /// names WPF types and only runs when the screen has a view.
    /// </summary>
    internal static class ViewCloser
    {
        public static bool TryClose(IEnumerable<object> views, bool? dialogResult)
        {
            foreach (var view in views)
            {
                var window = view as Window ?? WindowManager.GetHostWindow(view);
                if (window == null)
                    continue;

                if (dialogResult.HasValue && WindowManager.IsDialog(window))
                    window.DialogResult = dialogResult;
                else
                    window.Close();
                return true;
            }

            return false;
        }
    }
}
