using System.Linq;

namespace Utilities
{
    public static class FileHelper
    {
        private static readonly char[] _invalidChars = "\\/:*?\"<>|".ToCharArray();

        /// <summary>
        /// Drops the characters Windows forbids in a file name, control characters included.
        /// </summary>
        public static string ClearFileName(string name)
        {
            return new string(name.Where(c => c >= ' ' && !_invalidChars.Contains(c)).ToArray());
        }
    }
}
