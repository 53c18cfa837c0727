using System.Text;

namespace Utilities
{
    public static class ChineseCharHelper
    {
        /// <summary>
        /// GB2312 codes where the first-level characters of each initial begin; those characters
        /// are ordered by pinyin. There are no initials i, u and v.
        /// </summary>
        private static readonly int[] _starts = { 45217, 45253, 45761, 46318, 46826, 47010, 47297, 47614, 48119, 49062, 49324, 49896, 50371, 50614, 50622, 50906, 51387, 51446, 52218, 52698, 52980, 53689, 54481, 55290 };
        private const string _initials = "abcdefghjklmnopqrstwxyz";

        /// <summary>
        /// The lower-case pinyin initial of each Chinese character; other characters lower-cased.
        /// For example "火影Naruto" gives "hynaruto".
        /// </summary>
        public static string GetPinyin(string text)
        {
            Encoding gb2312 = Encoding.GetEncoding("gb2312");
            var sb = new StringBuilder();
            foreach (char c in text)
            {
                sb.Append(GetInitial(c, gb2312));
            }
            return sb.ToString();
        }

        private static char GetInitial(char c, Encoding gb2312)
        {
            byte[] bytes = gb2312.GetBytes(c.ToString());
            if (bytes.Length == 2)
            {
                int code = bytes[0] * 256 + bytes[1];
                for (int i = 0; i < _initials.Length; i++)
                {
                    if (code >= _starts[i] && code < _starts[i + 1]) return _initials[i];
                }
            }
            return char.ToLower(c);
        }
    }
}
