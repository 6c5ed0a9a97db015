/*
 * Binding converter that shows an address as its details string, or an empty string when the
 * address is null or its details are blank or whitespace.
 */
using System;
using System.Globalization;
using Cirrious.CrossCore.Converters;
using Cirrious.CrossCore.Localization;
using Cirrious.MvvmCross.Localization;
using Taxi.Mobile.Abstractions.Models;
using Privenex.Common.Entities;

namespace Taxi.Mobile.Core.Converters
{
	public class AddressToStringConverter: MvxValueConverter<Address, string>
	{
		protected override string Convert (Address value, Type targetType, object parameter, CultureInfo culture)
		{
			if(value == null || string.IsNullOrWhiteSpace(value.ToDetailsString()))
			{
				return string.Empty;
			}
			return value.ToDetailsString();
		}
	}
}
