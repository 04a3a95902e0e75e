using System;
using System.Windows;
using System.Windows.Controls;

namespace Norbezo.UiElements.Panels
{
	/// <summary>
	/// A panel that lays its children out in one endless row along <see cref="Orientation"/>,
	/// scrolled by <see cref="Offset"/>; the row wraps round so children fill both sides of the
	/// point that <see cref="RelativeOffset"/> places.
	/// </summary>
	public class LoopPanel : Panel
	{
		public static readonly DependencyProperty OffsetProperty = DependencyProperty.Register("Offset", typeof(double), typeof(LoopPanel), new FrameworkPropertyMetadata(0d, FrameworkPropertyMetadataOptions.AffectsArrange));
		public static readonly DependencyProperty OrientationProperty = DependencyProperty.Register("Orientation", typeof(Orientation), typeof(LoopPanel), new FrameworkPropertyMetadata(Orientation.Vertical, FrameworkPropertyMetadataOptions.AffectsMeasure));
		public static readonly DependencyProperty RelativeOffsetProperty = DependencyProperty.Register("RelativeOffset", typeof(double), typeof(LoopPanel), new FrameworkPropertyMetadata(0.5, FrameworkPropertyMetadataOptions.AffectsArrange));

		/// <summary>
		/// The largest child's desired length along the row, found by the last measure.
		/// </summary>
		private double _itemLength;

		/// <summary>
		/// The point of the row, in item units, that stands at <see cref="RelativeOffset"/>: 0 is the
		/// leading edge of child 0, 2.5 the middle of child 2.
		/// </summary>
		public double Offset
		{
			get { return (double)GetValue(OffsetProperty); }
			set { SetValue(OffsetProperty, value); }
		}

		public Orientation Orientation
		{
			get { return (Orientation)GetValue(OrientationProperty); }
			set { SetValue(OrientationProperty, value); }
		}

		/// <summary>
		/// Where <see cref="Offset"/> sits, as a fraction of the panel's length; 0.5 is the middle.
		/// </summary>
		public double RelativeOffset
		{
			get { return (double)GetValue(RelativeOffsetProperty); }
			set { SetValue(RelativeOffsetProperty, value); }
		}

		/// <summary>
		/// Pixels of pan that move the row by one item.
		/// </summary>
		public int Velocity { get; set; }

		protected override Size MeasureOverride(Size availableSize)
		{
			bool vertical = Orientation == Orientation.Vertical;
			var childConstraint = vertical ? new Size(availableSize.Width, double.PositiveInfinity) : new Size(double.PositiveInfinity, availableSize.Height);
			double breadth = 0;
			_itemLength = 0;

			foreach (UIElement child in InternalChildren) {
				child.Measure(childConstraint);
				_itemLength = Math.Max(_itemLength, vertical ? child.DesiredSize.Height : child.DesiredSize.Width);
				breadth = Math.Max(breadth, vertical ? child.DesiredSize.Width : child.DesiredSize.Height);
			}

			// The row asks for its whole length, but never more than it is given: it loops instead of
			// growing.
			double length = Math.Min(_itemLength * InternalChildren.Count, vertical ? availableSize.Height : availableSize.Width);
			return vertical ? new Size(breadth, length) : new Size(length, breadth);
		}

		protected override Size ArrangeOverride(Size finalSize)
		{
			bool vertical = Orientation == Orientation.Vertical;
			double rowLength = _itemLength * InternalChildren.Count;
			double anchor = RelativeOffset * (vertical ? finalSize.Height : finalSize.Width);

			for (int i = 0; i < InternalChildren.Count; i++) {
				// Distance of the child's leading edge from the anchor, brought modulo the row into
				// [-rowLength / 2, rowLength / 2). Example: 5 items of 40 px with Offset 0.5 put item 4
				// at 140 - 200 = -60 from the anchor. Children of no length all stand at the anchor.
				double position = (i - Offset) * _itemLength;
				if (rowLength > 0) {
					position -= rowLength * Math.Floor((position + (rowLength / 2)) / rowLength);
				}

				InternalChildren[i].Arrange(vertical
					? new Rect(0, anchor + position, finalSize.Width, _itemLength)
					: new Rect(anchor + position, 0, _itemLength, finalSize.Height));
			}

			return finalSize;
		}
	}
}
