/*
 * Renders an optional date-time as short relative text. It shows the localised "Now" text when the
 * value is absent or forced, only the time for today, the "Tomorrow" text and time for tomorrow,
 * and otherwise day, month name and time.
 */
using System;
using Cirrious.CrossCore.Converters;
using Cirrious.CrossCore.Localization;
using Cirrious.MvvmCross.Localization;
using System.Globalization;
using Privenex.Mvx.Common;

namespace Privenex.Mvx.Common.Converters
{
	public class DateTimeToStringConverter : MvxValueConverter<DateTime?>
	{
		protected override object Convert (DateTime? value, Type targetType, object parameter, CultureInfo culture)
		{
			// A missing or non-boolean parameter counts as false.
			if(!value.HasValue || (parameter is bool && (bool) parameter))
			{
				return TextSource.Common.GetText("Now");
			}

			var time = value.Value;

			if(time.Date == DateTime.Now.Date)
			{
				return time.ToString("HH:mm");
			}

			if(time.Date == DateTime.Now.AddDays(1).Date)
			{
				return string.Format("{1} - {0:HH:mm}", time, TextSource.Common.GetText("Tomorrow"));
			}

			// The month name follows the current thread culture, because the culture argument is
			// not passed to ToString.
			return time.ToString("dd MMMM - HH:mm");
		}

    }
}
