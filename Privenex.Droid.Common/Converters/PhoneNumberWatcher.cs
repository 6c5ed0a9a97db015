/*
 * Android text watcher that reformats a phone number as the user types and writes the result back
 * through the callback given to the constructor. The two earlier callbacks record how many
 * characters a change removes and adds, and AfterTextChanged uses them to skip deletions before
 * stripping everything but digits and plus signs and inserting spaces, brackets and dashes. The
 * change counts and the last formatted text are static, so every instance shares them.
 */
using System;
using System.Text;
using System.Text.RegularExpressions;
using Android.Text;
using Privenex.Common.Extensions;
using Java.Lang;

namespace Privenex.Droid.Common.Converters
{
    public class PhoneNumberWatcher : Java.Lang.Object, ITextWatcher
    {
        private static int _before;
        private static int _after;

        private static string _currentText = string.Empty;

        private Action<string> SetText { get; set; }

        public PhoneNumberWatcher(Action<string> setText)
        {
            this.SetText = setText;
        }

        public void AfterTextChanged(IEditable s)
        {
            // Skips formatting when the change removed more characters than it inserted, so
            // backspacing over a separator is not undone.
            if (_before > _after)
            {
                return;
            }

            var source = s.ToString();

            // Returns when the text equals the last formatted result, so text already written back
            // through SetText is not formatted again.
            if (source == _currentText)
            {
                return;
            }

            var lastChar = string.Empty;

            _currentText = DoFormat(source, lastChar);

            if (source != _currentText)
            {
                this.SetText(_currentText);
            }
        }

        public void BeforeTextChanged(ICharSequence s, int start, int count, int after)
        {
            _after = after;
        }

        public void OnTextChanged(ICharSequence s, int start, int before, int count)
        {
            _before = before;
        }

        private string DoFormat(string source, string lastChar)
        {
            var currentText = Regex.Replace(source, @"[^\d\+]", string.Empty);

            if (lastChar == ")")
                currentText = currentText.Substring(0, currentText.Length - 1);

            var textLength = currentText.Length;

            if (textLength <= 2) return currentText;

            System.Text.StringBuilder result;

            // Without a leading plus, up to 3 digits stay as typed, 4 to 7 digits become e.g.
            // 55512 to 555-12, and longer input becomes e.g. 5551234567 to 5 (551) 234-567.
            if (!currentText.StartsWith("+"))
            {

                if (textLength <= 3) return currentText;

                if (textLength <= 7)
                {
                    return string.Format("{0}-{1}", currentText.Substring(0, 3), currentText.Substring(3));
                }

                return string.Format("{0} ({1}) {2}-{3}"
                                     , currentText.Substring(0, 1)
                                     , currentText.Substring(1, 3)
                                     , currentText.Substring(4, 3)
                                     , currentText.Substring(7, currentText.Length - 7));
            }


            // With a leading plus, the first two characters form the prefix and each later part is
            // added only once enough characters exist, e.g. +15551234567 becomes +1 (555)
            // 123-4567.
            result = new System.Text.StringBuilder();

            result.Append(currentText.Substring(0, 2));

            result.Append(" (");

            if (textLength > 2)
            {
                result.Append(currentText.SafeSubstring(2,3));
            }


            if (textLength <= 4)
            {
                return result.ToString();
            }

            result.Append(")");

            if (textLength > 5)
            {
                result.Append(" ");
            }

            result.Append(currentText.SafeSubstring(5, 3));

            if (textLength <= 8)
            {
                return result.ToString();
            }

            result.Append("-");

            result.Append(currentText.Substring(8));

            return result.ToString();

        }
    }
}
