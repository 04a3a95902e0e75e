/*
 * A ListBox whose item containers are ItemPresenter instances with a bare ContentPresenter
 * template and touch manipulation switched on, so ItemPresenter's tap handling can run. After each
 * selection change it raises the selected containers above their siblings in the items panel.
 */
using Norbezo.Extensions;
using System.Windows;
using System.Windows.Controls;

namespace Norbezo.UiElements.DataLists
{
	public class ItemsList : ListBox
	{
		public ItemsList()
		{
			Style itemContainerStyle = new Style(typeof(ItemPresenter));
			var presenter = new FrameworkElementFactory(typeof(ContentPresenter));
			presenter.SetValue(FrameworkElement.HorizontalAlignmentProperty, new TemplateBindingExtension(HorizontalContentAlignmentProperty));
			presenter.SetValue(FrameworkElement.VerticalAlignmentProperty, new TemplateBindingExtension(VerticalContentAlignmentProperty));
			presenter.SetValue(SnapsToDevicePixelsProperty, new TemplateBindingExtension(SnapsToDevicePixelsProperty));
			// IsManipulationEnabled must be true on each container for
			// ItemPresenter.OnManipulationCompleted to receive the touch gestures it turns into
			// presses.
			itemContainerStyle.Setters.Add(new Setter { Property = IsManipulationEnabledProperty, Value = true });
			itemContainerStyle.Setters.Add(new Setter { Property = TemplateProperty, Value = new ControlTemplate(typeof(ItemPresenter)) { VisualTree = presenter } });

			ItemContainerStyle = itemContainerStyle;
		}

		protected override void OnSelectionChanged(SelectionChangedEventArgs e)
		{
			base.OnSelectionChanged(e);

			// ContainerFromItem returns null for items that have no generated container yet, so
			// those are skipped; selected containers get Z-index 99 and all others 0.
			foreach (var item in Items) {
				var listItem = ItemContainerGenerator.ContainerFromItem(item) as ItemPresenter;
				if (listItem != null) {
					Panel.SetZIndex(listItem, listItem.IsSelected ? 99 : 0);
				}
			}
		}

		protected override bool IsItemItsOwnContainerOverride(object item)
		{
			return item is ItemPresenter;
		}

		protected override DependencyObject GetContainerForItemOverride()
		{
			return new ItemPresenter();
		}
	}
}
