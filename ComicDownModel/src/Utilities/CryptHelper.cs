using System;
using System.Text;

namespace Utilities
{
    public static class CryptHelper
    {
        /// <summary>
        /// Base64 of the UTF-8 text, the log's transfer encoding.
        /// </summary>
        public static string Encode(string text)
        {
            return Convert.ToBase64String(Encoding.UTF8.GetBytes(text));
        }
    }
}
