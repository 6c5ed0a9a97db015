/*
 * Looks up the localised label for an address type in the Common text source, using the key
 * "AddressType." followed by the enum value's name.
 */
using System;
using System.Globalization;
using Cirrious.CrossCore.Converters;
using Taxi.Mobile.Abstractions.Models;
using Privenex.Common.Entities;
using Privenex.Mvx.Common;

namespace Taxi.Mobile.Core.Converters
{
	public class AddressTypeConverter: MvxValueConverter<AddressType, string>
	{
		protected override string Convert (AddressType value, Type targetType, object parameter, CultureInfo culture)
		{
			return TextSource.Common.GetText("AddressType." + value);
		}
	}
}
