using System;
using System.Diagnostics;
using System.IO;

namespace Utilities
{
    public static class StreamHelper
    {
        /// <summary>
        /// Writes at most bytesPerSecond bytes each second; a limit of 0 or less writes at once.
        /// </summary>
        public static void WriteInLimitSpeed(Stream stream, int bytesPerSecond, byte[] data)
        {
            int chunk = bytesPerSecond > 0 ? bytesPerSecond : data.Length;
            for (int offset = 0; offset < data.Length; offset += chunk)
            {
                var watch = Stopwatch.StartNew();
                stream.Write(data, offset, Math.Min(chunk, data.Length - offset));
                long rest = 1000 - watch.ElapsedMilliseconds;
                if (offset + chunk < data.Length && rest > 0) System.Threading.Thread.Sleep((int)rest);
            }
        }
    }
}
