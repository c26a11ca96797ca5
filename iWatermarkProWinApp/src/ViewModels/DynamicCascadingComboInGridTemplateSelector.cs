/*
 * Picks a data template by resource key: the item's DisplayAs text plus "Template", e.g.
 * "DatePicker" gives "DatePickerTemplate". A null container or item yields null.
 */
using System.Windows;
using System.Windows.Controls;

namespace iWatermarkProWinApp.ViewModels
{
	public class DynamicCascadingComboInGridTemplateSelector : DataTemplateSelector
	{
		public override DataTemplate SelectTemplate(object item, DependencyObject container)
		{
			FrameworkElement element = container as FrameworkElement;
			if (element != null && item != null)
			{
				IPTCModel iptcItem = item as IPTCModel;

				return (DataTemplate)element.FindResource(iptcItem.DisplayAs + "Template");
			}

			return null;
		}
	}
}
