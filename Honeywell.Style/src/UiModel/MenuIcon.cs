/*
 * Icon models for menus that share a Visible flag: font glyphs coloured by a named brush, a
 * recoloured copy of a font icon, icons named by a resource key, and icons drawn by a view model
 * resolved from the IoC container. Guarded setters raise change notifications only when the value
 * changes.
 */
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Media;
using Caliburn.Micro;

namespace Honeywell.Style.UiModel
{
    public class MenuIcon : PropertyChangedBase
    {
        private bool _visible;

        public bool Visible
        {
            get { return _visible; }
            set
            {
                if (value == _visible) return;
                _visible = value;
                NotifyOfPropertyChange(()=>Visible);
            }
        }
    }

    public class FontIcon : MenuIcon
    {
        private string _iconValue;
        private string _fontNameStyle;

        public string IconValue
        {
            get { return _iconValue; }
            set
            {
                if (value == _iconValue) return;
                _iconValue = value;
                NotifyOfPropertyChange(() => IconValue);
            }
        }

        public string FontNameStyle
        {
            get { return _fontNameStyle; }
            set
            {
                if (value == _fontNameStyle) return;
                _fontNameStyle = value;
                NotifyOfPropertyChange(()=>FontNameStyle);
            }
        }

        /// <summary>
        /// Looked up on every read; FindResource throws when the key is missing, and the as cast
        /// yields null for a resource that is not a brush. Changing ForegroundName raises no
        /// notification for this property.
        /// </summary>
        public System.Windows.Media.Brush Foreground => System.Windows.Application.Current.FindResource(ForegroundName) as Brush;
        public double Size { get; set; } = 26;
        public string ForegroundName { get; set; } = "TextBrush";

    }

    public class ColorFontIcon : FontIcon
    {
        /// <summary>
        /// Copies glyph, font and size but not Visible, which keeps its default false.
        /// </summary>
        public ColorFontIcon (FontIcon icon, string brushName)
        {
            IconValue = icon.IconValue;
            FontNameStyle = icon.FontNameStyle;
            Size = icon.Size;
            ForegroundName = brushName;
        }
    }

    public class ResourceIcon : MenuIcon
    {
        private string _resourceName;

        public ResourceIcon(string resource)
        {
            // Goes through the setter, so a non-null name raises a notification during
            // construction.
            ResourceName = resource;
        }

        public string ResourceName
        {
            get { return _resourceName; }
            set
            {
                if (value == _resourceName) return;
                _resourceName = value;
                NotifyOfPropertyChange(()=>ResourceName);
            }
        }
    }


    public class CustomIcon : MenuIcon
    {
        private Screen _iconScreen;

        public Screen IconScreen
        {
            get { return _iconScreen; }
            set
            {
                // The static Equals handles null on either side.
                if (Equals(value, _iconScreen))
                    return;
                _iconScreen = value;
                NotifyOfPropertyChange(() => IconScreen);
            }
        }

        public static CustomIcon Create<T>()
        {
            // The as cast leaves IconScreen null when T resolves to something that is not a
            // Screen.
            return new CustomIcon { IconScreen = IoC.Get<T>() as Screen };
        }
    }
}
