/*
 * Draws a progress ring as a clockwise arc from the top of the control. The arc covers a share of
 * the full circle given by Value, which runs from 0 to 100. The static constructor registers Value
 * with coercion, and it gives the inherited stroke, fill and thickness new defaults for this type.
 * DefiningGeometry turns the coerced Value into an arc path sized to the render size. A separate
 * converter formats a double as a percent label.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;

namespace Norbezo.UiElements.ProgressBar
{
    public class CircularProgress : Shape
    {
        private static FrameworkPropertyMetadata valueMetadata;

        public static readonly DependencyProperty ValueProperty;
        
        static CircularProgress()
        {
            // Marked AffectsRender, so setting Value requests a new render. CoerceValue clamps
            // every value before it is stored.
            valueMetadata = new FrameworkPropertyMetadata(0.0d, FrameworkPropertyMetadataOptions.AffectsRender, null, CoerceValue);
            ValueProperty = DependencyProperty.Register("Value", typeof(double), typeof(CircularProgress), valueMetadata);

            // The brush is frozen because it is one shared default for every instance of the type.
            Brush strokeBrush = new SolidColorBrush(Color.FromArgb(255, 6, 176, 37));
            strokeBrush.Freeze();
            StrokeProperty.OverrideMetadata(typeof(CircularProgress), new FrameworkPropertyMetadata(strokeBrush));
            FillProperty.OverrideMetadata(typeof(CircularProgress), new FrameworkPropertyMetadata(Brushes.Transparent));
            StrokeThicknessProperty.OverrideMetadata(typeof(CircularProgress), new FrameworkPropertyMetadata(10.0d));
        }

        public double Value
        {
            get => (double)GetValue(ValueProperty);
            set => SetValue(ValueProperty, value);
        }

        private static Object CoerceValue(DependencyObject depObj, Object baseVal)
        {
            // Clamps to 0 through 99.999, so 150 becomes 99.999 and -5 becomes 0. At exactly 100
            // the end angle would be -270, which lands on the start point, so the arc would have
            // no length.
            return Math.Max(Math.Min((double)baseVal, 99.999d), 0.0d);
        }

        protected override Geometry DefiningGeometry
        {
            get
            {
                double startAngle = 90d;
                // The angle is measured counter-clockwise from the right. A Value of 25 gives an
                // end angle of 0 (the right middle), and 75 gives -180.
                double endAngle = 90d - ((Value / 100) * 360.0d);

                // The stroke is centred on the path, so the radius shrinks by half the thickness
                // on each side to keep the ring inside the control. Math.Max stops a negative size
                // when the control is smaller than the stroke.
                double width = Math.Max(0, this.RenderSize.Width - this.StrokeThickness);
                double height = Math.Max(0, this.RenderSize.Height - this.StrokeThickness);

                double startPointX = (width / 2) * Math.Cos(startAngle * Math.PI / 180);
                double startPointY = (height / 2) * Math.Sin(startAngle * Math.PI / 180);

                double endPointX = (width / 2) * Math.Cos(endAngle * Math.PI / 180);
                double endPointY = (height / 2) * Math.Sin(endAngle * Math.PI / 180);

                StreamGeometry geom = new StreamGeometry();

                using (StreamGeometryContext context = geom.Open())
                {
                    // Screen Y grows downward, so the sine offset is subtracted from the centre.
                    // An angle of 90 therefore puts the start at the top centre.
                    context.BeginFigure(
                        new Point((this.RenderSize.Width / 2) + startPointX, (this.RenderSize.Height / 2) - startPointY),
                        true,
                        false);
                    
                    // Above half a turn the long way round is needed. Value 75 gives 90 - (-180) =
                    // 270, so this is true, while 25 gives 90, so it is false.
                    bool isLargeArc = ((startAngle - endAngle) > 180.0d);
                    context.ArcTo(
                        new Point((this.RenderSize.Width / 2) + endPointX, (this.RenderSize.Height / 2) - endPointY),
                        new Size(width / 2, height / 2),
                        0.0d, // rotation angle
                        isLargeArc,
                        SweepDirection.Clockwise,
                        true,
                        false);
                }

                return geom;
            }
        }
    }

    public class DoubleToPctConverter : System.Windows.Data.IValueConverter
    {
        /// <summary>
        /// Unboxes the value as a double, so any other type fails the cast. It formats with the
        /// thread's current culture rather than the culture argument, and 25 becomes "25%".
        /// </summary>
        public object Convert(object value, Type targetType,
            object parameter, System.Globalization.CultureInfo culture)
        {
            double doubleValue = (double)value;

            return string.Format("{0}%", doubleValue);
        }

        public object ConvertBack(object value, Type targetType,
            object parameter, System.Globalization.CultureInfo culture)
        {
            // Conversion works in one direction only, so a two-way binding through this converter
            // throws when the target changes.
            throw new NotSupportedException();
        }
    }
}
