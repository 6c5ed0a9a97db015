/*
 * Formats the bound value with the binding parameter as a composite format string and traces each
 * call. Parameter "{0} km" with value 5 gives "5 km"; with no parameter, the result is null.
 */
using System;
using Cirrious.CrossCore.Converters;
using Cirrious.MvvmCross.Converters;
using System.Globalization;
using Cirrious.CrossCore.Platform;

namespace Taxi.Mobile.Core.Converters
{
	public class StringFormatConverter : MvxValueConverter
	{
		public override object Convert (object value, Type targetType, object parameter, CultureInfo culture)
		{
			MvxTrace.Trace ("format: value={0}, parameter={1}", value, parameter);

			if (parameter == null) {
				return null;
			}

			return string.Format (parameter.ToString (), value);
		}
	}
		
}
