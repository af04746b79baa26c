using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace Honeywell.Application.Events
{
    /// <summary>
    /// Sets the shell's background image and how it is placed.
    /// </summary>
    public class SetBackgroundImageEvent : UiEvent
    {
        public BitmapImage Image { get; set; }
        public VerticalAlignment VerticalAlignment { get; set; }
        public HorizontalAlignment HorizontalAlignment { get; set; }
        public Stretch Stretch { get; set; }
    }
}
