/*
 * Keeps a TextBox's text parseable as a whole number, or as a decimal when AllowDecimal is set, by
 * reverting any edit that fails to parse. OnAttached records the starting text, hooks TextChanged
 * and requests a numeric input scope if none is set. The handler either accepts the new text into
 * _lastText or restores the old text, and OnDetaching unhooks it.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interactivity;

namespace Norbezo.Behaviors
{
    public sealed class DigitOnlyTextBoxBehavior : Behavior<TextBox>
    {
        public static readonly DependencyProperty AllowDecimalProperty = DependencyProperty.Register("AllowDecimal", typeof(bool), typeof(DigitOnlyTextBoxBehavior), new PropertyMetadata(false));
        public static readonly DependencyProperty IsEnabledProperty = DependencyProperty.Register("IsEnabled", typeof(bool), typeof(DigitOnlyTextBoxBehavior), new PropertyMetadata(false));

        public bool AllowDecimal
        {
            get { return (bool)GetValue(AllowDecimalProperty); }
            set { SetValue(AllowDecimalProperty, value); }
        }

        public bool IsEnabled
        {
            get { return (bool)GetValue(IsEnabledProperty); }
            set { SetValue(IsEnabledProperty, value); }
        }

        /// <summary>
        /// Holds the last accepted text, which is restored when an edit is rejected; while
        /// IsEnabled is false it is not updated, so a later rejection restores the text from before
        /// that time.
        /// </summary>
        private String _lastText;

        protected override void OnAttached()
        {
            TextBox tb = AssociatedObject;
            if (tb == null) throw new ArgumentException("DigitOnlyTextBoxBehavior can only be used with a TextBox.");

            _lastText = tb.Text;
            tb.TextChanged += TbOnTextChanged;

            if (tb.InputScope == null)
            {
                var scope = new InputScope();
                scope.Names.Add(new InputScopeName(InputScopeNameValue.Number));
                tb.InputScope = scope;
            }
        }

        private void TbOnTextChanged(object sender, TextChangedEventArgs e)
        {
            if (!this.IsEnabled) return;
            TextBox tb = AssociatedObject;

            if (tb == null)
            {
                return;
            }

            if (this.AllowDecimal)
            {
                // Empty text is accepted so the box can be cleared; double.TryParse follows the
                // current culture, which decides which decimal and group separators pass.
                if (string.IsNullOrEmpty(tb.Text) || double.TryParse(tb.Text, out double res))
                {
                    _lastText = tb.Text;
                    return;
                }
            }
            else
            {
                // Long parsing allows a sign and surrounding spaces, but a lone "-" fails and is
                // reverted, as is a number beyond the range of long, such as twenty nines.
                if (string.IsNullOrEmpty(tb.Text) || long.TryParse(tb.Text, out long res))
                {
                    _lastText = tb.Text;
                    return;
                }
            }

            // Reached only on a failed parse: for example, typing "a" after "12" fails and puts
            // "12" back.
            tb.Text = _lastText;
            tb.SelectionStart = tb.Text.Length;
        }

        protected override void OnDetaching()
        {
            TextBox tb = AssociatedObject;
            if (tb != null)
            {
                tb.TextChanged -= TbOnTextChanged;
            }

            base.OnDetaching();
        }
    }
}
