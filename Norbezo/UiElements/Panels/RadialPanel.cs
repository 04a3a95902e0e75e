using System;
using System.Windows;
using System.Windows.Controls;

namespace Norbezo.UiElements.Panels
{
	/// <summary>
	/// A panel that arranges all of it's children in a circle.
	/// </summary>
	public class RadialPanel : Panel
	{
		protected override Size MeasureOverride(Size availableSize)
		{
			// we want each of our children to be as large as they need
			// so we'll Measure them with an infinite size.
			foreach (UIElement child in Children) {
				child.Measure(new Size(Double.PositiveInfinity, Double.PositiveInfinity));
			}

			// Returns the size of an empty panel, so the panel asks for no space of its own and
			// fills whatever its parent gives it.
			return base.MeasureOverride(availableSize);
		}

		protected override Size ArrangeOverride(Size finalSize)
		{
			if (Children.Count == 0) {
				return finalSize;
			}

			//calculate the center of the finalSize area
			Double angle = 0;
			// Even spacing in radians; with 4 children each step is 90 degrees, starting at angle
			// 0, which is the right-hand side.
			Double incrementAngle = ((360.0 / Children.Count) * (Math.PI / 180.0));
			// Dividing by 2.4 instead of 2 keeps the circle inside the area, leaving room for the
			// children's own size.
			Double radiusX = finalSize.Width / 2.4;
			Double radiusY = finalSize.Height / 2.4;
			foreach (UIElement child in Children) {
				// Y is negated because screen Y grows downward, so increasing angles go
				// counter-clockwise.
				var offsetLocation = new Point(Math.Cos(angle) * radiusX, -Math.Sin(angle) * radiusY);
				// Subtracting half the desired size centres each child on its point on the ellipse
				// instead of placing its top-left corner there.
				var centeredLocation = new Point((finalSize.Width / 2) + offsetLocation.X - (child.DesiredSize.Width / 2), (finalSize.Height / 2) + offsetLocation.Y - (child.DesiredSize.Height / 2));
				child.Arrange(new Rect(centeredLocation.X, centeredLocation.Y, child.DesiredSize.Width, child.DesiredSize.Height));
				angle += incrementAngle;
			}

			return finalSize;
		}
	}
}
