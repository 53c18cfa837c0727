using System.Text.RegularExpressions;

namespace Utilities
{
    public static class StringHelper
    {
        /// <summary>
        /// The first whole number in the text, e.g. "第12话" gives 12; 0 when there is none.
        /// </summary>
        public static int GetNumber(this string text)
        {
            int number;
            var match = Regex.Match(text, @"\d+");
            return match.Success && int.TryParse(match.Value, out number) ? number : 0;
        }

        /// <summary>
        /// Strips the quotes at either end, also where the other end has none.
        /// </summary>
        public static string TakeOffQuote(string text)
        {
            return text.Trim('\'', '"');
        }
    }
}
