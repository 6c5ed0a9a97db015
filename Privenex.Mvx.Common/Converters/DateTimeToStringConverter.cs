/*
 * Turns a nullable date into display text. For a date equal to today's local date it gives only
 * the time. For tomorrow's date it gives the localized "Tomorrow" text and the time. Any other
 * date gets day, month name and time.
 */
using System;
using System.Globalization;
using Privenex.Mvx.Common.ViewModels;
using Cirrious.CrossCore.Converters;
namespace Privenex.Mvx.Common.Converters
{
    public class DateTimeToStringConverter : MvxValueConverter<DateTime?>
    {
        protected override object Convert(DateTime? value, Type targetType, object parameter, CultureInfo culture)
        {
            var dt = value.Value;
            if (dt.Date == DateTime.Now.Date)
                return dt.ToString("HH:mm");
            if (dt.Date == DateTime.Now.AddDays(1).Date)
                return String.Format("{1} - {0:HH:mm}", dt, TextSource.Common.GetText("Tomorrow"));
            return dt.ToString("dd MMMM - HH:mm");
        }
    }
}
