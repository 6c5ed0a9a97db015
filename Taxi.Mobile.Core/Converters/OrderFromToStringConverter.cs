/*
 * Three binding converters that turn an order into display text: its From address, its To address,
 * and its start date and time.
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
	public class OrderFromToStringConverter : MvxValueConverter<Order, string>
	{
		protected override string Convert (Order value, Type targetType, object parameter, CultureInfo culture)
		{
			// Unlike AddressToStringConverter, this passes a whitespace-only details string
			// through; only a null or empty one gives an empty result.
			if(value == null || value.From == null || string.IsNullOrEmpty(value.From.ToDetailsString()))
			{
				return string.Empty;
			}
			return value.From.ToDetailsString();
		}
	}

	public class OrderToToStringConverter: MvxValueConverter<Order, string>
	{
		protected override string Convert (Order value, Type targetType, object parameter, CultureInfo culture)
		{
			if(value == null || value.To == null || string.IsNullOrEmpty(value.To.ToDetailsString()))
			{
				return string.Empty;
			}
			return value.To.ToDetailsString();
		}
	}

	public class OrderDateToStringConverter: MvxValueConverter<Order, string>
	{
		protected override string Convert (Order value, Type targetType, object parameter, CultureInfo culture)
		{
			// Urgent orders and orders with no start time show nothing, since they have no
			// scheduled time to display.
			if(value == null || value.IsUrgent || !value.StartDateTime.HasValue)
			{
				return string.Empty;
			}

			if (parameter == null) {
				return value.StartDateTime.Value.ToString ();
			}

			// The parameter is a .NET date format string: for example, "HH:mm" on a 14:05 start
			// gives "14:05". Without a parameter, the current culture's default format is used.
			return value.StartDateTime.Value.ToString (parameter.ToString ());
		}
	}

}
