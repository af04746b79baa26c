/*
 * A TextBox that adds a Hint string and a HintColor brush as dependency properties and uses the
 * default style keyed to its own type. The class only stores the two values; nothing in it draws
 * them.
 */
namespace Honeywell.Style.Controls
{
	using System.Windows;
	using System.Windows.Controls;
	using System.Windows.Media;

	public class WatermarkTextBox : TextBox
	{
		#region Fields

		public static readonly DependencyProperty HintProperty;
		public static readonly DependencyProperty HintColorProperty;

		#endregion Fields

		#region Properties

		public string Hint
		{
			get
			{ return (string)this.GetValue(HintProperty); }
			set
			{ this.SetValue(HintProperty, value); }
		}

		public Brush HintColor
		{ get { return (Brush)this.GetValue(HintColorProperty); }
			set
			{ this.SetValue(HintColorProperty, value); }
		}

		#endregion Properties

		#region Methods

		/// <summary>
		/// Both properties start as null and have no change callback. Overriding the style key
		/// makes a Style keyed by WatermarkTextBox apply instead of the TextBox one.
		/// </summary>
		static WatermarkTextBox()
		{
			HintProperty = DependencyProperty.Register("Hint", typeof(string),
				typeof(WatermarkTextBox), new UIPropertyMetadata(null));

			HintColorProperty = DependencyProperty.Register("HintColor", typeof(Brush),
			   typeof(WatermarkTextBox), new UIPropertyMetadata(null));

			DefaultStyleKeyProperty.OverrideMetadata(typeof(WatermarkTextBox),
				new FrameworkPropertyMetadata(typeof(WatermarkTextBox)));
		}

		#endregion Methods
	}
}
