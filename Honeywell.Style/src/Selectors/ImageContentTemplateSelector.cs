using System.Windows;
using System.Windows.Controls;

namespace Honeywell.Style.Selectors
{
    /// <summary>
    /// For templating out icons within the dock control for context menus
    /// </summary>
    public class ImageContentTemplateSelector : DataTemplateSelector
    {
        /// <inheritdoc />
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            // Only non-blank string items select a template. Any other item gets null, which falls
            // back to the default content presentation.
            if (string.IsNullOrWhiteSpace(item as string))
            {
                return null;
            }

            try
            {
                // FindResource throws when the key is missing. Catching it turns an unknown key
                // into null instead of a failure during template selection.
                return Application.Current.FindResource(item.ToString()) as DataTemplate;
            }
            catch (System.Exception)
            {

                return null;
            }
        }
    }
}
