/*
 * A ListBoxItem that selects on release rather than on press, and treats a completed tap-like
 * touch manipulation as a left-button press so touch can select an item too.
 */
using System.Windows.Input;
using System.Windows.Controls;
using Norbezo.Extensions;

namespace Norbezo.UiElements.DataLists
{
	public class ItemPresenter : ListBoxItem
	{
		protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
		{
			// do nothing
		}

		protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
		{
			// The press override above is empty, so the base press and release logic run back to
			// back here, when the button comes up.
			base.OnMouseLeftButtonDown(e);
			base.OnMouseLeftButtonUp(e);
		}

		protected override void OnManipulationCompleted(ManipulationCompletedEventArgs e)
		{
			// Only the millisecond part of the current time is used, a value from 0 to 999.
			var timestamp = new System.TimeSpan(System.DateTime.Now.Ticks).Milliseconds;

			var eventArgs = new MouseButtonEventArgs(Mouse.PrimaryDevice, timestamp, MouseButton.Left) {
				RoutedEvent = MouseLeftButtonDownEvent,
				Source = this
			};

			if (e.TotalManipulation.IsTap()) {
				base.OnMouseLeftButtonDown(eventArgs);
			}

			base.OnManipulationCompleted(e);
		}
	}
}
