/*
 * Inverts a boolean for bindings in both directions, so a view can bind to the opposite of a
 * view-model flag and write back correctly.
 */
using System;
using Cirrious.CrossCore.Converters;

namespace Privenex.Mvx.Common.Converters
{
	public class NotConverter : MvxValueConverter<bool,bool>
	{
		protected override bool Convert (bool value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			return !value;
		}

		protected override bool ConvertBack (bool value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			return !value;
		}
	}
}
