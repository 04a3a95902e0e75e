/*
 * Removes every character outside ASCII letters and digits from a TextBox each time its text
 * changes. OnAttached hooks TextChanged and, when the box has no input scope, requests a
 * half-width alphanumeric one; OnDetaching unhooks the handler. Filtering runs only while
 * IsEnabled is true, and IsEnabled defaults to false.
 */
using System;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interactivity;

namespace Norbezo.Behaviors
{
    public sealed class AlphaNumericOnlyTextBoxBehavior : Behavior<TextBox>
    {
        public static readonly DependencyProperty IsEnabledProperty = DependencyProperty.Register("IsEnabled", typeof(bool), typeof(AlphaNumericOnlyTextBoxBehavior), new PropertyMetadata(false));

        public bool IsEnabled
        {
            get { return (bool)GetValue(IsEnabledProperty); }
            set { SetValue(IsEnabledProperty, value); }
        }

        private String _lastText;

        protected override void OnAttached()
        {
            TextBox tb = AssociatedObject;
            if (tb == null) throw new ArgumentException("AlphaNumericOnlyTextBoxBehavior can only be used with a TextBox.");

            _lastText = tb.Text;
            tb.TextChanged += TbOnTextChanged;

            // An input scope already set on the box is kept; only a missing one is supplied.
            if (tb.InputScope == null)
            {
                var scope = new InputScope();
                scope.Names.Add(new InputScopeName(InputScopeNameValue.AlphanumericHalfWidth));
                tb.InputScope = scope;
            }
        }

        private void TbOnTextChanged(object sender, TextChangedEventArgs e)
        {
            if (!this.IsEnabled) return;
            TextBox tb = AssociatedObject;

            if ( tb == null)
            {
                return;
            }
            Console.WriteLine("texte d'origine");
            Console.WriteLine(tb.Text);
            // Anything not in a-z, A-Z or 0-9 is removed, including spaces, punctuation and
            // accented letters: "a-b 1é" becomes "ab1".
            Regex rgx = new Regex("[^a-zA-Z0-9]");
            _lastText = rgx.Replace(tb.Text, "");
            Console.WriteLine("texte de fin");
            Console.WriteLine(_lastText);
            tb.Text = _lastText;
            // Puts the caret after the last character, so typing continues at the end of the
            // filtered text.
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
