/*
 * A ProgressBar subclass that adds font size and font colour properties, and asks WPF to look up a
 * default style keyed by its own type instead of the base ProgressBar style.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Norbezo.UiElements.ProgressBar
{
    public class DymProgressBar : System.Windows.Controls.ProgressBar
    {
        /// <summary>
        /// The C# name FontSize hides the inherited Control.FontSize, so setting it in code on this
        /// type writes this separate property. Its default is 32.
        /// </summary>
        public static readonly DependencyProperty FontSizeProperty =
            DependencyProperty.Register(nameof(FontSize), typeof(double), typeof(DymProgressBar), new PropertyMetadata(32.0d));

        public static readonly DependencyProperty FontColorProperty =
            DependencyProperty.Register(nameof(FontColor), typeof(Brush), typeof(DymProgressBar), new PropertyMetadata(Brushes.DarkGray));
        
        public double FontSize
        {
            get => (double)GetValue(FontSizeProperty);
            set => SetValue(FontSizeProperty, value);
        }
        public Brush FontColor
        {
            get => (Brush)GetValue(FontColorProperty);
            set => SetValue(FontColorProperty, value);
        }

        static DymProgressBar()
        {
            // Without this override the control would keep the base ProgressBar template.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(DymProgressBar), new FrameworkPropertyMetadata(typeof(DymProgressBar)));
        }
    }
}
