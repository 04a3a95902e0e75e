/*
 * Adds two width and height dependency properties, both defaulting to 0, to a spinner control
 * whose content comes from its XAML through InitializeComponent.
 */
using System.Windows;

namespace Norbezo.UiElements.Loaders
{
    public partial class CircleSpinner
    {
        /// <summary>
        /// Registered with no change callback or coercion, so a new value only has an effect
        /// through whatever binds to it.
        /// </summary>
        public static readonly DependencyProperty CurrentWidthProperty =
            DependencyProperty.Register(nameof(CurrentWidth), typeof(double), typeof(CircleSpinner), new PropertyMetadata(0d));

        public static readonly DependencyProperty CurrentHeightProperty =
            DependencyProperty.Register(nameof(CurrentHeight), typeof(double), typeof(CircleSpinner), new PropertyMetadata(0d));

        public double CurrentWidth
        {
            get => (double)GetValue(CurrentWidthProperty);
            set => SetValue(CurrentWidthProperty, value);
        }

        public double CurrentHeight
        {
            get => (double)GetValue(CurrentHeightProperty);
            set => SetValue(CurrentHeightProperty, value);
        }

        public CircleSpinner()
        {
            this.InitializeComponent();
        }
    }
}
