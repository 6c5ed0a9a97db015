/*
 * Groups the digits of a phone number for display, choosing the layout by length and by whether
 * the number starts with '+'; ConvertBack returns only the digits.
 */
using System;
using System.Text.RegularExpressions;
using Cirrious.CrossCore.Converters;
using Cirrious.MvvmCross.Converters;
using System.Globalization;
using System.Text;
using Privenex.Common.Extensions;

namespace Taxi.Mobile.Core.Converters
{
	/// <summary>
	/// Formats a phone number after stripping everything but digits and '+'.
	/// </summary>
	public class PhoneNumberConverter : MvxValueConverter<string, string>
	{
		protected override string Convert (string value, Type targetType, object parameter, CultureInfo culture)
		{
			// Every character but digits and '+' is removed here, including spaces, dashes and brackets.
			string result = Regex.Replace (value, @"[^\d\+]", string.Empty);			

			var len = result.Length;
			if (len <= 2) {
				return result;
			}

			if (!result.StartsWith ("+")) {
				if (len <= 3) {
					return result;
				}

				// Without '+', four to seven characters split after the third, so "12345" gives
				// "123-45".
				if (len <= 7) {
					return string.Format ("{0}-{1}", result.Substring (0, 3), result.Substring (3));
				}

				// Eight or more characters become one digit, three, three and the rest, so
				// "12345678901" gives "1 (234) 567-8901".
				return string.Format ("{0} ({1}) {2}-{3}", result.Substring (0, 1), result.Substring (1, 3), result.Substring (4, 3), result.Substring (7, result.Length - 7));
			}

			// With '+', the first two characters form the prefix and each later group is added
			// only once the length reaches it: "+12345678901" gives "+1 (234) 567-8901", while
			// "+1234" gives "+1 (234".
			var sb = new StringBuilder ();
			sb.Append (result.Substring (0, 2));
			sb.Append (" (");

			if (len > 2) {
				sb.Append (result.SafeSubstring (2, 3));
			}

			if (len > 5) {
				sb.Append (") ");
				sb.Append (result.SafeSubstring (5, 3));
			}

			if (len > 8) {
				sb.Append ("-");
				sb.Append (result.Substring (8));
			}

			return sb.ToString ();
		}

		/// <summary>
		/// Every non-digit is removed, '+' included, so a formatted "+1 (234) 567-8901" comes back
		/// as "12345678901".
		/// </summary>
		protected override string ConvertBack (string value, Type targetType, object parameter, CultureInfo culture)
		{
			return Regex.Replace (value, @"\D", string.Empty);
		}
	}
}
