/*
 * Chooses a display template for an IPTCModel item: DisplayAs "DatePicker" gets
 * "TextBlockDateTemplate" and any other value gets "TextBlockTemplate", both found through
 * FindResource from the container. A null container or item yields null.
 */
using System.Windows;
using System.Windows.Controls;

namespace iWatermarkProWinApp.ViewModels
{
	/// <summary>
	/// DynamicGridColumnDisplayTemplateSelector class
	/// </summary>
	/// <seealso cref="System.Windows.Controls.DataTemplateSelector" />
	public class DynamicGridColumnDisplayTemplateSelector : DataTemplateSelector
	{
		public override DataTemplate SelectTemplate(object item, DependencyObject container)
		{
			FrameworkElement element = container as FrameworkElement;
			if (element != null && item != null)
			{
				if ((item as IPTCModel).DisplayAs == "DatePicker")
					return (DataTemplate)element.FindResource("TextBlockDateTemplate");
				else
					return (DataTemplate)element.FindResource("TextBlockTemplate");
			}

			return null;
		}
	}
}
