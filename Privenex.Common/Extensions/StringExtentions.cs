namespace Privenex.Common.Extensions
{
    public static class StringExtentions
    {
        /// <summary>
        /// Substring that is cut at the end of the text instead of throwing, e.g. "12345".SafeSubstring(3, 5)
        /// gives "45" and a start past the end gives "".
        /// </summary>
        public static string SafeSubstring(this string text, int startIndex, int length)
        {
            if (string.IsNullOrEmpty(text) || startIndex >= text.Length)
            {
                return string.Empty;
            }

            return text.Substring(startIndex, System.Math.Min(length, text.Length - startIndex));
        }
    }
}
