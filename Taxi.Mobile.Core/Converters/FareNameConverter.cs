/*
 * Returns the localised Common text for a fare, looked up under the key "Fare." plus the given
 * name.
 */
using System;
using Cirrious.CrossCore.Converters;
using Cirrious.MvvmCross.Converters;
using System.Globalization;
using Privenex.Mvx.Common;

namespace Taxi.Mobile.Core.Converters
{
	public class FareNameConverter: MvxValueConverter<string, string>
	{
		protected override string Convert (string value, Type targetType, object parameter, CultureInfo culture)
		{
			return TextSource.Common.GetText("Fare." + value);
		}
	}
}
