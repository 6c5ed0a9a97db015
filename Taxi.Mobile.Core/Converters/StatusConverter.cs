/*
 * Turns a status id into its localised Common text, using the key "StatusId." followed by the id.
 */
using System;
using Cirrious.CrossCore.Converters;
using Cirrious.MvvmCross.Converters;
using System.Globalization;
using Privenex.Mvx.Common;

namespace Taxi.Mobile.Core.Converters
{
	public class StatusConverter: MvxValueConverter<string, string>
	{
		protected override string Convert (string value, Type targetType, object parameter, CultureInfo culture)
		{
			return TextSource.Common.GetText("StatusId." + value);
		}
	}
}
