/*
 * Shows a number as a progress bar (BackProgress) and offers a text box (NumInput) to edit it.
 * Value, Minimum and Maximum are not stored here; they are read and written straight through to
 * the progress bar. A mouse press shows the text box loaded with Value. Enter or loss of focus
 * parses the text into Value and hides the box, Escape hides it without committing, and the mouse
 * wheel steps the uncommitted text by one. ValueChanged reports old and new values only when the
 * stored value changes.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace Zenbedex.Calvolor.WPF.UI
{
    /// <summary>
    /// Both values are as stored by the progress bar, so NewValue may differ from what was
    /// assigned.
    /// </summary>
    public class ValueChangeEventArgs : EventArgs
    {
        public double OldValue;
        public double NewValue;
        
        public ValueChangeEventArgs(double oldValue, double newValue)
        {
            OldValue = oldValue;
            NewValue = newValue;
        }
    }

    [DefaultProperty("Value"), DefaultEvent("ValueChanged")]
    public partial class ProgressNumberBox : UserControl
    {
        public delegate void ValueChangeEventHandler(object sender, ValueChangeEventArgs e);

        #region Private Events Handler
        /// <summary>
        /// Backing delegate for ValueChanged; OnValueChanged invokes it.
        /// </summary>
        private ValueChangeEventHandler ValueChangeEvent;
        public event ValueChangeEventHandler ValueChanged
        {
            add { ValueChangeEvent += value; }
            remove { ValueChangeEvent -= value; }
        }
        #endregion

        #region Contruct
        public ProgressNumberBox()
        {
            InitializeComponent();
        }
        #endregion

        #region Exposed Controls Property
        /// <summary>
        /// Forwards to the progress bar's Foreground brush.
        /// </summary>
        [Category("Appearance")]
        [Browsable(true)]
        public System.Windows.Media.Brush ProgressBrush
        {
            get { return BackProgress.Foreground; }
            set { BackProgress.Foreground = value; }
        }

        /// <summary>
        /// The DefaultValue attribute only informs designers and serialization; the starting value
        /// comes from the ProgressBar itself.
        /// </summary>
        [DefaultValue(100)]
        [Category("Behavior")]
        [Bindable(true)]
        [Browsable(true)]
        public double Maximum
        {
            get { return BackProgress.Maximum; }
            set { BackProgress.Maximum = value; }
        }

        [DefaultValue(0)]
        [Bindable(true)]
        [Category("Behavior")]
        [Browsable(true)]
        public double Minimum
        {
            get { return BackProgress.Minimum; }
            set { BackProgress.Minimum = value; }
        }

        [DefaultValue(0)]
        [Bindable(true)]
        [Category("Behavior")]
        [Browsable(true)]
        public double Value
        {
            get { return BackProgress.Value; }
            set
            {
                // Equal values raise nothing. The ProgressBar coerces the stored value into
                // Minimum..Maximum, so the coerced value is reported, and only when it changed.
                if (BackProgress.Value != value)
                {
                    double oldVal = BackProgress.Value;
                    BackProgress.Value = value;
                    if (BackProgress.Value != oldVal) OnValueChanged(oldVal, BackProgress.Value);
                }
            }
        }

        #endregion

        #region Event Issuer
        /// <summary>
        /// Raises nothing until the control is initialized or when there is no subscriber.
        /// Subclasses can override it to react before or instead of subscribers.
        /// </summary>
        protected virtual void OnValueChanged(double oldValue, double newValue)
        {
            if (ValueChangeEvent != null && this.IsInitialized)
                ValueChangeEvent(this, new ValueChangeEventArgs(oldValue, newValue));
        }
        #endregion

        #region Control Events
        private void UserControl_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Making the box visible triggers NumInput_IsVisibleChanged, which loads the current
            // Value into it before it takes focus.
            NumInput.Visibility = Visibility.Visible;
            NumInput.Focus();
        }

        private void NumInput_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // The text is reloaded from Value on every show, which discards text that did not
            // parse.
            if (e.NewValue.Equals(true))
                NumInput.Text = Value.ToString();
        }

        private void NumInput_LostFocus(object sender, RoutedEventArgs e)
        {
            try { Value = Convert.ToDouble(NumInput.Text); }
            catch { }
            NumInput.Visibility = Visibility.Hidden;
        }

        private void NumInput_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            // get current value and save to temporary variable
            double curVal;
            // Works only on the text, not on Value, so the change waits for Enter or loss of
            // focus; unparseable text ignores the wheel. Each notch steps by 1 whatever its delta,
            // and a step that would leave the range is dropped. Example: Maximum 100 with text
            // 99.5 stays at 99.5 because 100.5 would exceed it.
            if (!double.TryParse(NumInput.Text, out curVal)) return;

            if (e.Delta > 0) // increment value
            {
                if (curVal + 1 > Maximum) return;
                else curVal++;
            }
            else if (e.Delta < 0) // decrement value
            {
                if (curVal - 1 < Minimum) return;
                else curVal--;
            }

            // set temporary value to display
            NumInput.Text = curVal.ToString();
        }

        private void NumInput_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Return))
            {
                // Commits the same way NumInput_LostFocus does. If LostFocus later commits the
                // same text again, Value sees an equal value and raises nothing. Marking the key
                // handled stops further processing of Enter.
                try { Value = Convert.ToDouble(NumInput.Text); }
                catch { }
                NumInput.Visibility = Visibility.Hidden;
                e.Handled = true;
            }
            else if (e.Key.Equals(Key.Escape))
            {
                // Hides without committing the typed text: it is put back to Value first, since
                // NumInput_LostFocus commits the text whenever the box later loses focus.
                NumInput.Text = Value.ToString();
                NumInput.Visibility = Visibility.Hidden;
                e.Handled = true;
            }
        }

        private void NumInput_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            // Only single-character input is filtered; multi-character compositions pass
            // unchecked.
            if (e.Text.Length == 1)
            {
                char key = Convert.ToChar(e.Text);

                // Nothing may be typed in front of an existing leading minus. Example: with text
                // -5 and the caret at 0, typing 3 would give 3-5, so it is rejected.
                if (NumInput.SelectionStart == 0 && NumInput.SelectionLength == 0
                    && NumInput.Text.Length > 0 && NumInput.Text.Substring(0, 1).Equals("-"))
                {
                    e.Handled = true;
                    return;
                }

                // char.IsNumber also accepts numeric characters outside 0 to 9. Any other
                // character, including a decimal separator, is rejected, except a minus typed at
                // the start; a minus replacing a selection that begins at 0 is allowed.
                if (!char.IsNumber(key))
                {
                    if (key.Equals('-') && NumInput.SelectionStart == 0) return;
                    else e.Handled = true;
                }
            }
        }
        #endregion
    }
}
