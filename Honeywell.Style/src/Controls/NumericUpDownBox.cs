using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Honeywell.Style.Controls
{
    /// <summary>
    /// Text box limited to whole numbers and clamped between Minimum and Maximum. Up and down
    /// buttons and the arrow keys step the value by 1.
    /// </summary>
    [TemplatePart(Name = PART_ButtonUp, Type = typeof(Button))]
    [TemplatePart(Name = PART_ButtonDown, Type = typeof(Button))]
    public class NumericUpDownBox : TextBox
    {
        /// <summary>
        /// Part for up arrow
        /// </summary>
        private const string PART_ButtonUp = "PART_ButtonUp";
        
        /// <summary>
        /// Part for down arrow
        /// </summary>
        private const string PART_ButtonDown = "PART_ButtonDown";

        /// <summary>
        /// DP for minimum number when clicking down
        /// </summary>
        public static readonly DependencyProperty MinimumProperty =
            DependencyProperty.Register("Minimum", typeof(int), typeof(NumericUpDownBox),
                                        new UIPropertyMetadata(null));

        /// <summary>
        /// DP for maximum number when clicking up
        /// </summary>
        public static readonly DependencyProperty MaximumProperty =
            DependencyProperty.Register("Maximum", typeof(int), typeof(NumericUpDownBox),
                                        new UIPropertyMetadata(null));      

        /// <summary>
        /// The button fields are kept so handlers can be detached when the template is applied
        /// again.
        /// </summary>
        private Button _buttonUp;
        private Button _buttonDown;

        /// <summary>
        /// CLR Minimum property
        /// </summary>
        public int Minimum
        {
            get => (int)GetValue(MinimumProperty);
            set => SetValue(MinimumProperty, value);
        }

        /// <summary>
        /// CLR Maximum property
        /// </summary>
        public int Maximum
        {
            get => (int)GetValue(MaximumProperty);
            set => SetValue(MaximumProperty, value);
        }

        /// <inheritdoc />
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // Detach before looking up the new part, so a re-applied template does not step twice
            // per click.
            if (_buttonUp != null)
            {
                _buttonUp.Click -= ButtonUpClicked;
            }

            _buttonUp = GetTemplateChild(PART_ButtonUp) as Button;

            if (_buttonUp != null)
            {
                _buttonUp.Click += ButtonUpClicked;
            }
            
            if (_buttonDown != null)
            {
                _buttonDown.Click -= ButtonDownClicked;
            }

            _buttonDown = GetTemplateChild(PART_ButtonDown) as Button;

            if (_buttonDown != null)
            {
                _buttonDown.Click += ButtonDownClicked;
            }
        }

        /// <inheritdoc />
        protected override void OnPreviewTextInput(TextCompositionEventArgs e)
        {
            // Only the first character of each composition is checked. Non-digit input, including
            // a minus sign, is blocked. Pasted text does not go through this check.
            if (!char.IsDigit(e.Text[0]))
            {
                e.Handled = true;
            }
            base.OnPreviewTextInput(e);
        }

        /// <inheritdoc />
        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            // The arrow keys step the value and are marked handled, so the caret does not move.
            if (e.Key == Key.Up)
            {
                Increment();
                e.Handled = true;
            }
            else if (e.Key == Key.Down)
            {
                e.Handled = true;
                Decrement();
            }
            base.OnPreviewKeyDown(e);
        }

        /// <summary>
        /// When the control loses keyboard focus
        /// </summary>
        /// <param name="e">Event Args</param>
        protected override void OnLostKeyboardFocus(KeyboardFocusChangedEventArgs e)
        {
            base.OnLostKeyboardFocus(e);

            // Typed text is clamped only when focus leaves. Text that does not parse is left as
            // typed.
            if (int.TryParse(Text, out int val))
            {
                SetValue(val);
            }
        }

        /// <summary>
        /// Starts the decrement escape
        /// </summary>
        /// <param name="sender">Func sender</param>
        /// <param name="e">Event Args</param>
        private void ButtonDownClicked(object sender, RoutedEventArgs e)
        {
            Decrement();
        }
        
        /// <summary>
        /// Starts the increment escape
        /// </summary>
        /// <param name="sender">Func sender</param>
        /// <param name="e">Event Args</param>
        private void ButtonUpClicked(object sender, RoutedEventArgs e)
        {
            Increment();
        }

        /// <summary>
        /// Increments number up
        /// </summary>
        private void Increment()
        {
            // Text that does not parse, such as empty text, makes the step do nothing.
            if (int.TryParse(Text, out int val))
            {
                // Adding 1 to int.MaxValue wraps to int.MinValue before clamping. SetValue then
                // raises it to Minimum.
                SetValue(val + 1);
            }
        }

        /// <summary>
        /// Decrements number down
        /// </summary>
        private void Decrement()
        {
            if (int.TryParse(Text, out int val))
            {
                SetValue(val - 1);
            }
        }

        /// <summary>
        /// Sets the text value
        /// </summary>
        /// <param name="newValue">New value</param>
        private void SetValue(int newValue)
        {
            // Maximum is checked first, so if Minimum is greater than Maximum, Minimum wins. For
            // example, with Minimum 10, Maximum 5 and value 7, the result is 10.
            if (newValue > Maximum)
            {
                newValue = Maximum;
            }

            if (newValue < Minimum)
            {
                newValue = Minimum;
            }

            // The value is written back as invariant digits, and this also moves the caret to the
            // start of the text.
            Text = $"{newValue}";                  
        }
    }
}
