/*
 * Edits a time of day as text in the fixed form hh:mm:ss and mirrors it in the Timespan dependency
 * property. Typed characters pass through a MaskedTextProvider and are parsed back by
 * ValidateTime. The Timespan setter reformats the text, so text and value update each other until
 * they agree. A templated popup holds three list boxes, each showing five values centred on the
 * current hour, minute or second. Picking an item or turning the wheel rebuilds that list around
 * the new value and writes it into Timespan. Wheel and popup edits change nothing unless the
 * matching list-box part exists.
 */
namespace Honeywell.Style.Controls
{
    using System;
    using System.ComponentModel;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using System.Windows.Input;

    /// <summary>
    /// Each part is looked up by name in OnApplyTemplate and may be missing; a missing part leaves
    /// its field null.
    /// </summary>
    [TemplatePart(Name = PART_Popup, Type = typeof(System.Windows.Controls.Primitives.Popup))]
    [TemplatePart(Name = PART_HourListItems, Type = typeof(System.Windows.Controls.ListBox))]
    [TemplatePart(Name = PART_MinutesListItems, Type = typeof(System.Windows.Controls.ListBox))]
    [TemplatePart(Name = PART_SecListItems, Type = typeof(System.Windows.Controls.ListBox))]
    public class TimePicker : TextBox
    {
        private const string PART_Popup = "PART_Popup";
        private const string PART_HourListItems = "PART_HourListItems";
        private const string PART_MinutesListItems = "PART_MinutesListItems";
        private const string PART_SecListItems = "PART_SecListItems";

        /// <summary>
        /// Two-way by default, so a binding on Timespan receives edits made in the control.
        /// Bindings set the value without going through the CLR setter, so OnTimespanChanged sends
        /// the new value back through that setter to refresh Text.
        /// </summary>
        public static readonly DependencyProperty TimespanProperty = DependencyProperty.Register(
           "Timespan", typeof(TimeSpan), typeof(TimePicker),
           new FrameworkPropertyMetadata(Zero, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnTimespanChanged));
        /// <summary>
        /// Only read, and set to false, in this class. While it is false the mouse wheel edits the
        /// text directly; while it is true wheel input goes to the base TextBox.
        /// </summary>
        public static readonly DependencyProperty IsOpenProperty = DependencyProperty.Register(
          "IsOpen", typeof(bool), typeof(TimePicker), new UIPropertyMetadata(null));
        private static readonly TimeSpan Zero = new TimeSpan(0, 0, 0);

        private Popup _popup;
        private ListBox _hourListBox;
        private ListBox _minuteListBox;
        private ListBox _secondListBox;

        /// <summary>
        /// The mask character 0 requires a digit, so digits can only land at indexes 0, 1, 3, 4, 6
        /// and 7, with the separators between them.
        /// </summary>
        private MaskedTextProvider _provider = new MaskedTextProvider("00:00:00");

        /// <summary>
        /// Paste and Cut are reported as unavailable and marked handled, so a clipboard string
        /// cannot replace the fixed hh:mm:ss layout in one step.
        /// </summary>
        public TimePicker()
        {
            this.CommandBindings.Add(new CommandBinding(ApplicationCommands.Paste, null, CancelCommand));
            this.CommandBindings.Add(new CommandBinding(ApplicationCommands.Cut, null, CancelCommand));
        }

        public TimeSpan Timespan
        {
            get
            {
                return (TimeSpan)GetValue(TimespanProperty);
            }
            set
            {
                SetValue(TimespanProperty, value);
                // Text is assigned only when it differs, which ends the loop with OnTextChanged. A
                // new Text is parsed back into the same value, and its formatted form then
                // matches. Only the Hours, Minutes and Seconds components are used, so a value of
                // 26 hours formats as "02:00:00".
                string newValue = string.Format("{0:00}:{1:00}:{2:00}", value.Hours, value.Minutes, value.Seconds);
                if (!newValue.Equals(Text))
                    Text = newValue;
            }
        }
        public bool IsOpen
        {
            get { return (bool)GetValue(IsOpenProperty); }
            set { SetValue(IsOpenProperty, value); }
        }
        /// <summary>
        /// WPF does not raise this callback again when the same value is set, so calling the setter
        /// here only brings Text in line with the new value.
        /// </summary>
        private static void OnTimespanChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var timePicker = d as TimePicker;
            if (timePicker != null)
            {
                timePicker.Timespan = (TimeSpan)e.NewValue;
            }
        }
        private static void CancelCommand(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = false;
            e.Handled = true;
        }

        /// <summary>
        /// Handlers are detached from the previous template's parts before the new parts are looked
        /// up. Without this, reapplying a template would leave the old parts wired or attach a
        /// handler twice.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            if (_popup != null)
            {
                _popup.Opened -= Popup_Opened;
            }

            _popup = GetTemplateChild(PART_Popup) as Popup;
            if (_popup != null)
            {
                _popup.Opened += Popup_Opened;
            }

            if (_hourListBox != null)
            {
                _hourListBox.SelectionChanged -= HourChanged;
                _hourListBox.PreviewMouseWheel -= HourWheelUpdate;
            }

            _hourListBox = GetTemplateChild(PART_HourListItems) as ListBox;
            if (_hourListBox != null)
            {
                _hourListBox.SelectionChanged += HourChanged;
                _hourListBox.PreviewMouseWheel += HourWheelUpdate;
            }

            if (_minuteListBox != null)
            {
                _minuteListBox.SelectionChanged -= MinuteChanged;
                _minuteListBox.PreviewMouseWheel -= MinuteWheelUpdate;
            }

            _minuteListBox = GetTemplateChild(PART_MinutesListItems) as ListBox;
            if (_minuteListBox != null)
            {
                _minuteListBox.SelectionChanged += MinuteChanged;
                _minuteListBox.PreviewMouseWheel += MinuteWheelUpdate;
            }

            if (_secondListBox != null)
            {
                _secondListBox.SelectionChanged -= SecondChanged;
                _secondListBox.PreviewMouseWheel -= SecondWheelUpdate;
            }

            _secondListBox = GetTemplateChild(PART_SecListItems) as ListBox;
            if (_secondListBox != null)
            {
                _secondListBox.SelectionChanged += SecondChanged;
                _secondListBox.PreviewMouseWheel += SecondWheelUpdate;
            }
        }

        /// <summary>
        /// Works in overwrite mode: a typed digit replaces the character at the caret instead of
        /// being inserted. Marking the event handled suppresses the base TextBox insertion.
        /// </summary>
        protected override void OnPreviewTextInput(TextCompositionEventArgs e)
        {
            var caretIndex = SelectionStart;

            if (e.Text.Length == 1)
            {
                MaskedTextResultHint resultHint;
                _provider.VerifyChar(e.Text[0], caretIndex, out resultHint);

                // Any other hint, such as a letter at a digit position or a caret at the end,
                // leaves the provider as it was.
                if (resultHint == MaskedTextResultHint.Success)
                {
                    _provider.Replace(e.Text[0], caretIndex);
                }
                else if (resultHint == MaskedTextResultHint.NonEditPosition)
                {
                    // The caret is on a separator, so the character is tried at the next index.
                    // For example, typing 7 with the caret at 2 writes index 3 and leaves the
                    // caret at 4.
                    caretIndex++;
                    _provider.VerifyChar(e.Text[0], caretIndex, out resultHint);
                    if (resultHint == MaskedTextResultHint.Success)
                    {
                        _provider.Replace(e.Text[0], caretIndex);
                    }
                }
            }

            // The provider's text is written back and parsed at once, so Timespan reflects the
            // keystroke; a rejected character still moves the caret one place.
            Text = _provider.ToString();
            ValidateTime(Text);

            ForceCursor = true;
            CaretIndex = caretIndex + 1;
            e.Handled = true;
            base.OnPreviewTextInput(e);
        }

        protected override void OnTextChanged(TextChangedEventArgs e)
        {
            base.OnTextChanged(e);

            // Empty or whitespace text is replaced by zeros. That assignment runs this method
            // again, and the second pass does the sync and the parse.
            if (string.IsNullOrWhiteSpace(Text))
            {
                Text = "00:00:00";
            }
            // Rebuilds the provider from Text, so later keystrokes overwrite the current
            // characters, including text written by the Timespan setter or set from outside.
            SyncProvider();
            ValidateTime(Text);
        }

        protected override void OnPreviewMouseWheel(MouseWheelEventArgs e)
        {
            if (!IsOpen)
            {
                var delta = e.Delta > 0 ? 1 : -1;
                var idx = CaretIndex;
                // Caret indexes 0 to 3 step the hour, and 4 or more step the minute, so the wheel
                // over the seconds field also steps minutes. Each event moves the value by one,
                // whatever the size of Delta.
                if (idx > 3)
                {
                    UpdateMinuteCollection(this.Timespan.Minutes + delta);
                }
                else
                {
                    UpdateHourCollection(this.Timespan.Hours + delta);
                }
                e.Handled = true;
                ForceCursor = true;
                // Restores the caret, which the Text change caused by the update would otherwise
                // move.
                CaretIndex = idx;
            }
            else
            {
                base.OnPreviewMouseWheel(e);
            }
        }

        /// <summary>
        /// Turning the wheel over the minute list steps the minute by one in the direction of
        /// Delta; the second and hour handlers follow the same pattern.
        /// </summary>
        private void MinuteWheelUpdate(object sender, MouseWheelEventArgs e)
        {
            if (e.Delta > 0)
            {
                UpdateMinuteCollection(this.Timespan.Minutes + 1);
            }
            else
            {
                UpdateMinuteCollection(this.Timespan.Minutes - 1);
            }
        }

        private void MinuteChanged(object sender, SelectionChangedEventArgs e)
        {
            // SelectedValue is null while the list is cleared during a rebuild, so that
            // intermediate event is ignored.
            if (this._minuteListBox.SelectedValue != null)
            {
                int selectedMinute = (int)this._minuteListBox.SelectedValue;
                // When the selection was set by UpdateMinuteCollection itself, Timespan already
                // holds that minute, so the list is not rebuilt a second time.
                if (this.Timespan.Minutes != selectedMinute)
                {
                    UpdateMinuteCollection(selectedMinute);
                }
                ClosePopup();
            }
        }

        private void SecondWheelUpdate(object sender, MouseWheelEventArgs e)
        {
            if (e.Delta > 0)
            {
                UpdateSecondCollection(this.Timespan.Seconds + 1);
            }
            else
            {
                UpdateSecondCollection(this.Timespan.Seconds - 1);
            }
        }

        /// <summary>
        /// Same pattern as MinuteChanged, applied to the seconds list.
        /// </summary>
        private void SecondChanged(object sender, SelectionChangedEventArgs e)
        {
            if (this._secondListBox.SelectedValue != null)
            {
                int selectedSecond = (int)this._secondListBox.SelectedValue;
                if (this.Timespan.Seconds != selectedSecond)
                {
                    UpdateSecondCollection(selectedSecond);
                }
                ClosePopup();
            }
        }

        private void HourWheelUpdate(object sender, MouseWheelEventArgs e)
        {
            if (e.Delta > 0)
            {
                UpdateHourCollection(this.Timespan.Hours + 1);
            }
            else
            {
                UpdateHourCollection(this.Timespan.Hours - 1);
            }
        }

        /// <summary>
        /// Same pattern as MinuteChanged, applied to the hours list.
        /// </summary>
        private void HourChanged(object sender, SelectionChangedEventArgs e)
        {
            if (this._hourListBox.SelectedValue != null)
            {
                int selectedHour = (int)this._hourListBox.SelectedValue;
                if (this.Timespan.Hours != selectedHour)
                {
                    UpdateHourCollection(selectedHour);
                }
                ClosePopup();
            }
        }

        /// <summary>
        /// Rebuilds all three lists around the current value each time the popup opens, so they
        /// reflect edits made in the text while it was closed.
        /// </summary>
        private void Popup_Opened(object sender, EventArgs e)
        {
            UpdateHourCollection(this.Timespan.Hours);
            UpdateMinuteCollection(this.Timespan.Minutes);
            UpdateSecondCollection(this.Timespan.Seconds);
        }

        /// <summary>
        /// Focus returns to the text box, so typing can continue after a pick from a list.
        /// </summary>
        private void ClosePopup()
        {
            this.IsOpen = false;
            this.ReleaseMouseCapture();
            this.Focus();
        }

        private void SyncProvider()
        {
            // Clearing first removes characters of the previous text before each character of Text
            // is written at its own index.
            _provider.Clear();
            for (int i = 0; i < Text.Length; i++)
            {
                _provider.Replace(Text[i], i);
            }
        }

        /// <summary>
        /// Parses hh, mm and ss separately; a part that fails to parse counts as 0, and a missing
        /// part stays 0. A value above its range keeps the current component instead. With Timespan
        /// at 10:15:00, the text "25:30:00" yields 10:30:00, and the Timespan setter then rewrites
        /// the text to "10:30:00".
        /// </summary>
        private void ValidateTime(string value)
        {
            int hours = 0;
            int min = 0;
            int sec = 0;
            var components = value.Split(':');
            if (components.Length > 0)
            {
                int.TryParse(components[0], out hours);
                if (hours > 23)
                {
                    hours = this.Timespan.Hours;
                }
            }
            if (components.Length > 1)
            {
                int.TryParse(components[1], out min);
                if (min > 59)
                {
                    min = this.Timespan.Minutes;
                }
            }

            if (components.Length > 2)
            {
                int.TryParse(components[2], out sec);
                if (sec > 59)
                {
                    sec = this.Timespan.Seconds;
                }
            }
            Timespan = new TimeSpan(hours, min, sec);
        }

        /// <summary>
        /// Adding modulo first lets small negative values wrap: Modulo(-1, 24) is 23 and Modulo(25,
        /// 24) is 1.
        /// </summary>
        private int Modulo(int value, int modulo)
        {
            return (value + modulo) % modulo;
        }

        private void UpdateHourCollection(int hour)
        {
            if (_hourListBox == null) return;

            // Builds the five hours from hour-2 to hour+2, wrapped into 0..23, and the middle one
            // becomes the new hour. For example, hour -1 (the wheel turned down at 0) gives 21,
            // 22, 23, 0, 1 and sets the hour to 23.
            var items = Enumerable.Range(-2, 5).Select(h => Modulo(hour + h, 24)).ToList();
            _hourListBox.Items.Clear();
            items.ForEach(h => { _hourListBox.Items.Add(h); });
            // Timespan is set before the selection, so the SelectionChanged raised by the next
            // line finds the hour already equal and does not rebuild.
            Timespan = new TimeSpan(items[2], Timespan.Minutes, Timespan.Seconds);
            _hourListBox.SelectedValue = _hourListBox.Items[2];
        }

        private void UpdateMinuteCollection(int minute)
        {
            if (_minuteListBox == null) return;

            // Same scheme wrapped into 0..59. For example, minute 60 (the wheel turned up at 59)
            // gives 58, 59, 0, 1, 2 and sets the minute to 0.
            var items = Enumerable.Range(-2, 5).Select(m => Modulo(minute + m, 60)).ToList();
            _minuteListBox.Items.Clear();
            items.ForEach(m => { _minuteListBox.Items.Add(m); });
            Timespan = new TimeSpan(Timespan.Hours, items[2], Timespan.Seconds);
            _minuteListBox.SelectedValue = _minuteListBox.Items[2];
        }

        private void UpdateSecondCollection(int minute)
        {
            if (_secondListBox == null) return;

            // Same scheme as the minute list, but the middle value goes into the seconds
            // component.
            var items = Enumerable.Range(-2, 5).Select(m => Modulo(minute + m, 60)).ToList();
            _secondListBox.Items.Clear();
            items.ForEach(m => { _secondListBox.Items.Add(m); });
            Timespan = new TimeSpan(Timespan.Hours, Timespan.Minutes, items[2]);
            _secondListBox.SelectedValue = _secondListBox.Items[2];
        }
    }
}
