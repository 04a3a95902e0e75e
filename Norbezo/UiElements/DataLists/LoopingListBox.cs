/*
 * A ListBox whose items are laid out by a LoopPanel and scrolled by changing that panel's Offset
 * through touch or mouse manipulation. Once loaded, a background-priority pass after layout finds
 * the LoopPanel in the template, copies Orientation and Velocity onto it, wires its manipulation
 * events and sets its starting offset. Each drag moves Offset by the pan distance divided by
 * Velocity. When a gesture ends, a short move selects the item under the touch point, and a longer
 * one picks a nearby index and animates to it through ScrollToIndex. _isManipulating blocks
 * gesture handling while that animation runs, and _doNotRaiseSelectionChanged keeps a selection
 * made by the scroll from starting a second scroll.
 */
using System;
using Norbezo.Utils;
using System.Windows;
using System.Windows.Media;
using System.Windows.Input;
using System.Windows.Threading;
using Norbezo.Extensions;
using Norbezo.UiElements.Panels;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace Norbezo.UiElements.DataLists
{
	/// <summary>
	/// A ListBox with a list of items that can be infinitely looped via panning via the mouse or touch gestures.
	/// </summary>
	public class LoopingListBox : ListBox
	{
		/// <summary>
		/// AddOwner gives this control the same property identities LoopPanel uses, which is why
		/// OffsetProperty can be animated directly on the panel further down.
		/// </summary>
		public static readonly DependencyProperty OffsetProperty = LoopPanel.OffsetProperty.AddOwner(typeof(LoopingListBox));
		/// <summary>
		/// Item i rests at panel Offset OriginOffset + i; with the default 0.5, index 3 rests at
		/// 3.5.
		/// </summary>
		public static readonly DependencyProperty OriginOffsetProperty = DependencyProperty.Register("OriginOffset", typeof(double), typeof(LoopingListBox), new PropertyMetadata(0.5));
		public static readonly DependencyProperty OrientationProperty = LoopPanel.OrientationProperty.AddOwner(typeof(LoopingListBox));
		public static readonly DependencyProperty RelativeOffsetProperty = LoopPanel.RelativeOffsetProperty.AddOwner(typeof(LoopingListBox));
		public static readonly DependencyProperty CenterOnItemProperty = DependencyProperty.Register("CenterOnItem", typeof(bool), typeof(LoopingListBox), new PropertyMetadata(true));
		/// <summary>
		/// Pan distance is divided by this value, so with 400 a drag of 200 units moves Offset by
		/// half an item.
		/// </summary>
		public static readonly DependencyProperty VelocityProperty = DependencyProperty.Register("Velocity", typeof(int), typeof(LoopingListBox), new PropertyMetadata(400));
		public static readonly DependencyProperty DefaultSelectedIndexProperty = DependencyProperty.Register("DefaultSelectedIndex", typeof(int), typeof(LoopingListBox), new PropertyMetadata(-1));
		public static readonly DependencyProperty CanScrollProperty = DependencyProperty.Register("CanScroll", typeof(bool), typeof(LoopingListBox), new PropertyMetadata(true));

		/// <summary>
		/// Cumulative translation of the current gesture along the scrolling axis, including
		/// vertical ones; below 10 at completion the gesture counts as a tap, and it is reset to 0
		/// afterwards.
		/// </summary>
		private double _deltaX;
		/// <summary>
		/// True while ScrollToIndex is moving Offset; all four manipulation handlers return early
		/// while it is set.
		/// </summary>
		private bool _isManipulating;
		private DoubleAnimation _currentAnimation;
		/// <summary>
		/// One-shot flag: skips the single SelectionChanged that ScrollToIndex raises when it sets
		/// SelectedIndex itself.
		/// </summary>
		private bool _doNotRaiseSelectionChanged;

		public LoopingListBox()
		{
			// Unlike ItemsList, this style leaves IsManipulationEnabled off on the containers; the
			// panel gets it in OnLayoutUpdated instead.
			var itemContainerStyle = new Style(typeof(ItemPresenter));
			var presenter = new FrameworkElementFactory(typeof(ContentPresenter));
			presenter.SetValue(HorizontalAlignmentProperty, new TemplateBindingExtension(HorizontalContentAlignmentProperty));
			presenter.SetValue(VerticalAlignmentProperty, new TemplateBindingExtension(VerticalContentAlignmentProperty));
			presenter.SetValue(SnapsToDevicePixelsProperty, new TemplateBindingExtension(SnapsToDevicePixelsProperty));
			itemContainerStyle.Setters.Add(new Setter { Property = TemplateProperty, Value = new ControlTemplate(typeof(ItemPresenter)) { VisualTree = presenter } });

			ItemContainerStyle = itemContainerStyle;

			FrameworkElementFactory listStackFactory = new FrameworkElementFactory(typeof(LoopPanel));
			listStackFactory.SetValue(BackgroundProperty, Brushes.Transparent);

			ItemsPanel = new ItemsPanelTemplate { VisualTree = listStackFactory };

			// Scrolling is done only through the panel's Offset, so the ScrollViewer's bars are
			// switched off.
			SetValue(ScrollViewer.HorizontalScrollBarVisibilityProperty, ScrollBarVisibility.Disabled);
			SetValue(ScrollViewer.VerticalScrollBarVisibilityProperty, ScrollBarVisibility.Disabled);

			// Handlers are attached on Loaded and removed on Unloaded, and LoopPanel is cleared,
			// so a control that is loaded again looks up and wires its panel anew.
			Loaded += (sender, args) => {
				LayoutUpdated += OnLayoutUpdated;
				SelectionChanged += OnSelectionChanged;
			};

			Unloaded += (sender, args) => {
				LayoutUpdated -= OnLayoutUpdated;
				SelectionChanged -= OnSelectionChanged;

				if (LoopPanel != null) {
					LoopPanel.ManipulationInertiaStarting -= LoopPanel_OnManipulationInertiaStarting;
					LoopPanel.ManipulationDelta -= LoopPanel_OnManipulationDelta;
					LoopPanel.ManipulationStarting -= LoopPanel_OnManipulationStarting;
					LoopPanel.ManipulationCompleted -= LoopPanel_OnManipulationCompleted;
				}

				LoopPanel = null;
			};
		}

		public event EventHandler LoopPanelManipulationDelta;
		public event EventHandler LoopPanelManipulationComplete;

		private void OnLayoutUpdated(object sender, EventArgs eventArgs)
		{
			// Deferred to Background priority so the lookup runs after pending layout work.
			// LayoutUpdated keeps firing this until the panel is found, and then it unsubscribes.
			Dispatcher.BeginInvoke(DispatcherPriority.Background, new Action(() =>
			{
				if (LoopPanel == null) {
					LoopPanel = UI.GetChildOfType<LoopPanel>(this);
					if (LoopPanel != null) {
						LoopPanel.Orientation = Orientation;
						LoopPanel.Velocity = Velocity;
						LoopPanel.IsManipulationEnabled = true;
						LoopPanel.ManipulationInertiaStarting += LoopPanel_OnManipulationInertiaStarting;
						LoopPanel.ManipulationDelta += LoopPanel_OnManipulationDelta;
						LoopPanel.ManipulationStarting += LoopPanel_OnManipulationStarting;
						LoopPanel.ManipulationCompleted += LoopPanel_OnManipulationCompleted;
						// Starting at OriginOffset puts index 0 in its resting position.
						LoopPanel.Offset = OriginOffset;
						LayoutUpdated -= OnLayoutUpdated;

						var scrollViewer = UI.GetChildOfType<ScrollViewer>(this);
						if (scrollViewer != null) {
							// The ScrollViewer's own panning is turned off so touch input drives
							// the panel's manipulation events.
							scrollViewer.CanContentScroll = false;
							scrollViewer.PanningMode = PanningMode.None;
						}
					}
				} else {
					LayoutUpdated -= OnLayoutUpdated;
				}

				// Runs on every pass, but fills in DefaultSelectedIndex only while nothing is
				// selected.
				if (SelectedIndex < 0) {
					SelectedIndex = DefaultSelectedIndex;
				}
			}));
		}

		/// <summary>
		/// Animates the offset of the loop panel
		/// </summary>
		/// <param name="goDown"></param>
		public void AnimateLoopPanel(DoubleAnimation goDown)
		{
			// Before the panel has been found this does nothing.
			if (LoopPanel != null) {
				LoopPanel.BeginAnimation(LoopPanel.OffsetProperty, goDown);
			}
		}

		private void OnSelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			if (_doNotRaiseSelectionChanged) {
				_doNotRaiseSelectionChanged = false;
				return;
			}

			// Deferred so that the scroll starts after the selection change has been processed. It
			// passes false because SelectedIndex already holds the new item.
			Dispatcher.BeginInvoke(DispatcherPriority.Background, new Action(() =>
			{
				if (CenterOnItem && (e.AddedItems.Count > 0)) {
					ScrollToIndex(ItemContainerGenerator.Items.IndexOf(e.AddedItems[0]), false);
				}
			}));
		}

		public void LoopPanel_OnManipulationStarting(object sender, ManipulationStartingEventArgs e)
		{
			if (!CanScroll || _isManipulating) {
				return;
			}

			// Manipulation positions are reported relative to the parent element. Offset is then
			// reduced modulo the child count and keeps its sign, so with 5 children 12.5 becomes
			// 2.5 and -6.5 becomes -1.5. Math.Max stops an empty panel from dividing by zero.
			e.ManipulationContainer = Parent as IInputElement;
			LoopPanel.Offset %= Math.Max(LoopPanel.Children.Count, 1);
		}

		public void LoopPanel_OnManipulationInertiaStarting(object sender, ManipulationInertiaStartingEventArgs e)
		{
			if (!CanScroll || _isManipulating) {
				return;
			}

			// Inertia decelerations are given per millisecond squared; larger values stop a flick
			// sooner.
			e.TranslationBehavior.DesiredDeceleration = 4.8 * 1e-3;
			e.RotationBehavior.DesiredDeceleration = 0.72 * 1e-3;
		}

		public void LoopPanel_OnManipulationDelta(object sender, ManipulationDeltaEventArgs e)
		{
			if (!CanScroll || _isManipulating) {
				return;
			}

			// A single step larger than 2000 horizontally or 1200 vertically ends the gesture
			// without moving the list.
			if ((Math.Abs(e.DeltaManipulation.Translation.X) > 2000) || (Math.Abs(e.DeltaManipulation.Translation.Y) > 1200)) {
				e.Complete();
				return;
			}

			// Only motion that is mostly along the orientation axis scrolls; otherwise the delta
			// is left unhandled and no LoopPanelManipulationDelta is raised. Horizontally, a step
			// of X = -80 with Velocity 400 adds 0.2 to Offset, so dragging left increases it.
			switch (Orientation) {
				case Orientation.Horizontal:
					if (Math.Abs(e.DeltaManipulation.Translation.X) > Math.Abs(e.DeltaManipulation.Translation.Y)) {
						LoopPanel.Offset -= e.DeltaManipulation.Translation.X / LoopPanel.Velocity;
						_deltaX = e.CumulativeManipulation.Translation.X;
						e.Handled = true;
					} else {
						return;
					}
					break;
				case Orientation.Vertical:
					if (Math.Abs(e.DeltaManipulation.Translation.X) < Math.Abs(e.DeltaManipulation.Translation.Y)) {
						LoopPanel.Offset -= e.DeltaManipulation.Translation.Y / LoopPanel.Velocity;
						_deltaX = e.CumulativeManipulation.Translation.Y;
						e.Handled = true;
					} else {
						return;
					}
					break;
			}

			if (LoopPanelManipulationDelta != null) {
				LoopPanelManipulationDelta.Invoke(this, new EventArgs());
			}
		}

		public void LoopPanel_OnManipulationCompleted(object sender, ManipulationCompletedEventArgs e)
		{
			if (!CanScroll || _isManipulating || (LoopPanel == null)) {
				return;
			}

			if (Math.Abs(_deltaX) < 10) {
				// The origin is in the manipulation container's coordinates, set to the parent when the
				// manipulation started; the hit test takes this list's own.
				var origin = (e.ManipulationContainer as UIElement)?.TranslatePoint(e.ManipulationOrigin, this) ?? e.ManipulationOrigin;
				// If an item is matched here the method returns at once, so _deltaX is not reset,
				// Offset is not reduced and LoopPanelManipulationComplete is not raised for that
				// tap.
				var hit = InputHitTest(origin) as DependencyObject;
				// Items holds the items whether they come from ItemsSource or were added directly.
				foreach (object item in Items) {
					var container = ItemContainerGenerator.ContainerFromItem(item);
					if ((hit != null) && (Equals(UI.GetChildOfType(container, hit.GetType()), hit))) {
						SelectedItem = item;
						return;
					}
				}
			} else {
				// Offset has to pass a third of an item beyond the selected position before a
				// different index is chosen. With SelectedIndex 2 and OriginOffset 0.5, an Offset
				// of 3.0 gives realOffset 2.5 > 2.33 and Math.Round(3.0) = 3. An Offset of 2.7
				// gives 2.2, which keeps index 2.
				const double FUZZY = 0.33;

				var chosenIndex = SelectedIndex;
				var realOffset = LoopPanel.Offset - OriginOffset;
				if (realOffset > (chosenIndex + FUZZY)) {
					chosenIndex = (int)Math.Round(realOffset + 0.5);
				} else if (realOffset < (chosenIndex - FUZZY)) {
					chosenIndex = (int)Math.Round(realOffset - 0.5);
				}

				// Negative indices are wrapped: with 5 items, -2 becomes 3; an empty list counts as one.
				while (chosenIndex < 0) {
					chosenIndex += Math.Max(LoopPanel.Children.Count, 1);
				}

				chosenIndex %= Math.Max(LoopPanel.Children.Count, 1);

				if (CenterOnItem) {
					// Only a changed index updates SelectedIndex, through ScrollToIndex.
					ScrollToIndex(chosenIndex, (chosenIndex != SelectedIndex));
				}
			}

			_deltaX = 0;
			// Keeps Offset from growing without bound over many gestures; the remainder keeps its
			// sign.
			LoopPanel.Offset %= Math.Max(LoopPanel.Children.Count, 1);

			if (LoopPanelManipulationComplete != null) {
				LoopPanelManipulationComplete.Invoke(this, new EventArgs());
			}
		}

		/// <summary>
		/// A is the direct distance to the target and B the distance the other way around the loop;
		/// the shorter one is taken. With 5 children, Offset 4.5, OriginOffset 0.5 and index 0: A =
		/// 4.0 and B = 4.5 - 5 - 0.5 = -1.0, so dist = -1.0. The animation runs to 5.5, one step
		/// forward, and completion then sets 0.5.
		/// </summary>
		private void ScrollToIndex(int index, bool setSelectedIndex)
		{
			if (LoopPanel == null) {
				return;
			}

			_isManipulating = true;

			double N = LoopPanel.Children.Count;
			double Vc = LoopPanel.Offset;
			double Vi = OriginOffset + index;
			double A = Vc - Vi;
			double B = Math.Max(Vc, Vi) - N - Math.Min(Vi, Vc);
			var dist = Math.Abs(A) < Math.Abs(B) ? A : Math.Sign(Vc - Vi) * B;

			// FillBehavior.Stop drops the animated value when it ends, which is why Completed
			// writes the final Offset as a local value.
			var animation = new DoubleAnimation(LoopPanel.Offset, LoopPanel.Offset - dist, TimeSpan.FromSeconds(0.5), FillBehavior.Stop) {
				EasingFunction = new QuinticEase { EasingMode = EasingMode.EaseOut }
			};

			if (setSelectedIndex) {
				// The flag is set before SelectedIndex so the handler it triggers returns without
				// starting another scroll.
				_doNotRaiseSelectionChanged = true;
				SelectedIndex = index;
			}

			// A very long distance either way is not animated; the offset jumps straight to the target.
			if (Math.Abs(dist) > (LoopPanel.Children.Count * 2)) {
				_isManipulating = false;
				if (LoopPanel != null) {
					LoopPanel.Offset = OriginOffset + index;
				}

				return;
			}

			animation.Completed += (a, b) =>
			{
				_currentAnimation = null;
				_isManipulating = false;
				if (LoopPanel != null) {
					LoopPanel.Offset = OriginOffset + index;
				}
			};

			// Any animation left by an earlier call is removed before this one starts from the
			// Offset read above.
			if (_currentAnimation != null) {
				LoopPanel.BeginAnimation(OffsetProperty, null);
			}

			_currentAnimation = animation;
			LoopPanel.BeginAnimation(OffsetProperty, animation);
		}

		/// <summary>
		/// Translates the <see cref="LoopPanel.Offset"/>
		/// </summary>
		/// <param name="offset">The offset to translate by</param>
		/// <param name="duration">The duration of the translation animation</param>
		/// <param name="repeatBehavior">The <see cref="RepeatBehavior"/> of the translation</param>
		public void Translate(int offset, double duration, RepeatBehavior repeatBehavior)
		{
			if (LoopPanel != null) {
				// HoldEnd keeps the end value after the last repeat. The step is subtracted from
				// Offset, so a positive offset moves the list the same way as a leftward or upward
				// drag.
				var animation = new DoubleAnimation(LoopPanel.Offset, LoopPanel.Offset - offset, TimeSpan.FromSeconds(duration), FillBehavior.HoldEnd) {
					RepeatBehavior = repeatBehavior
				};

				LoopPanel.BeginAnimation(OffsetProperty, animation);
			}
		}

		/// <summary>
		/// Stops the current <see cref="LoopPanel.Offset"/> translation
		/// </summary>
		public void StopTranslate()
		{
			if (LoopPanel != null) {
				// The animated value is read before the animation is removed and then written back
				// as a local value, so the panel stays where it stopped instead of returning to
				// its base value.
				var offset = LoopPanel.Offset;
				LoopPanel.BeginAnimation(OffsetProperty, null);
				LoopPanel.Offset = offset;
			}
		}

		protected InputDevice CapturedDevice { get; set; }

		protected override bool IsItemItsOwnContainerOverride(object item)
		{
			return item is ItemPresenter;
		}

		protected override DependencyObject GetContainerForItemOverride()
		{
			return new ItemPresenter();
		}

		/// <summary>
		/// The current offset of this <see cref="LoopingListBox"/>
		/// </summary>
		public double Offset
		{
			get { return (double)GetValue(OffsetProperty); }
			set { SetValue(OffsetProperty, value); }
		}

		/// <summary>
		/// The current offset of the <see cref="LoopPanel"/>
		/// </summary>
		public double LoopPanelOffset
		{
			// Before the panel is found, reads and writes go to this control's own Offset, a
			// separate value that nothing here copies onto the panel.
			get { return (LoopPanel != null) ? LoopPanel.Offset : Offset; }
			set { if (LoopPanel != null) { LoopPanel.Offset = value; } else { Offset = value; } }
		}

		/// <summary>
		/// Custom <see cref="Offset"/> for formatting a custom selected index
		/// </summary>
		public double OriginOffset
		{
			get { return (double)GetValue(OriginOffsetProperty); }
			set { SetValue(OriginOffsetProperty, value); }
		}

		/// <summary>
		/// The <see cref="System.Windows.Controls.Orientation"/> of infinite looping for this <see cref="LoopingListBox"/>
		/// </summary>
		public Orientation Orientation
		{
			get { return (Orientation)GetValue(OrientationProperty); }
			set { SetValue(OrientationProperty, value); }
		}

		/// <summary>
		/// The relative offset from the <see cref="Offset"/>
		/// </summary>
		public double RelativeOffset
		{
			get { return (double)GetValue(RelativeOffsetProperty); }
			set { SetValue(RelativeOffsetProperty, value); }
		}

		/// <summary>
		/// Whether or not to center when the user finishes scrolling
		/// </summary>
		public bool CenterOnItem
		{
			get { return (bool)GetValue(CenterOnItemProperty); }
			set { SetValue(CenterOnItemProperty, value); }
		}

		/// <summary>
		/// How fast the list scrolls when the user pans
		/// </summary>
		public int Velocity
		{
			get { return (int)GetValue(VelocityProperty); }
			set { SetValue(VelocityProperty, value); }
		}

		/// <summary>
		/// The initial <see cref="System.Windows.Controls.Primitives.Selector.SelectedIndex"/> of this <see cref="LoopingListBox"/>
		/// </summary>
		public int DefaultSelectedIndex
		{
			get { return (int)GetValue(DefaultSelectedIndexProperty); }
			set { SetValue(DefaultSelectedIndexProperty, value); }
		}

		/// <summary>
		/// Whether or not user you can scroll this <see cref="LoopingListBox"/>
		/// </summary>
		public bool CanScroll
		{
			get { return (bool)GetValue(CanScrollProperty); }
			set { SetValue(CanScrollProperty, value); }
		}

		/// <summary>
		/// Null until the first layout pass finds the panel, and null again after unloading, which
		/// is why the public methods check it.
		/// </summary>
		protected LoopPanel LoopPanel { get; private set; }
	}
}
