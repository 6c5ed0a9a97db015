/*
 * Picks the localised order header by a boolean; bool.ToString yields the keys
 * "OrderHeaderName.IsFinalStatus.True" and "OrderHeaderName.IsFinalStatus.False".
 */
using System;
using Cirrious.CrossCore.Converters;
using Cirrious.MvvmCross.Converters;
using System.Globalization;
using Privenex.Mvx.Common;

namespace Taxi.Mobile.Core.Converters
{
	public class OrderHeaderConverter: MvxValueConverter<bool, string>
	{
		protected override string Convert (bool value, Type targetType, object parameter, CultureInfo culture)
		{
			return TextSource.Common.GetText ("OrderHeaderName.IsFinalStatus." + value);
		}
	}
}
