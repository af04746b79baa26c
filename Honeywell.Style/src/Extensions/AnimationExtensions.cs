/*
 * Adds an attached boolean property. Once it is set to true on an element, the element's next
 * Loaded event copies its measured ActualHeight into Height, then removes the handler.
 */
using System.Windows;

namespace Honeywell.Style.Extensions
{
    public class AnimationExtensions
    {
        public static readonly DependencyProperty HeightFollowsActualProperty =
            DependencyProperty.RegisterAttached("HeightFollowsActual",
            typeof(bool),
            typeof(AnimationExtensions),
            new FrameworkPropertyMetadata(false, OnHeightFollowsActualChanged));

        public static bool GetHeightFollowsActual(DependencyObject d)
        {
            return (bool)d.GetValue(HeightFollowsActualProperty);
        }

        public static void SetHeightFollowsActual(DependencyObject d, bool value)
        {
            d.SetValue(HeightFollowsActualProperty, value);
        }

        private static void OnHeightFollowsActualChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if ((bool)e.NewValue)
            {
                var element = (FrameworkElement)d;
                // The variable is declared first and assigned after, so that the lambda can refer
                // to itself and unsubscribe.
                RoutedEventHandler onLoadedHandler = null;

                // Example: if the element lays out 120 units tall, Height becomes 120, turning the
                // measured size into an explicit value.
                onLoadedHandler = (b, c) =>
                {
                    element.Height = element.ActualHeight;

                    element.Loaded -= onLoadedHandler;
                };

                // Setting the property to false attaches nothing and detaches nothing. Setting it
                // to true twice before Loaded attaches two handlers, and both write the same
                // height. A target that is not a FrameworkElement makes the cast above throw.
                element.Loaded += onLoadedHandler;
            }
        }
    }

}
