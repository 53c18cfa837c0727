/*
 * Formats a System.Drawing.Color as an HTML hex colour, for example red 255, green 128, blue 0 as
 * "#FF8000".
 */
using System.Drawing;

namespace Utilities
{
    public static class ColorHelper
    {
        /// <summary>
        /// "#RRGGBB", alpha left out.
        /// </summary>
        public static string ToHtmlColor(Color color)
        {
            return string.Format("#{0:X2}{1:X2}{2:X2}", color.R, color.G, color.B);
        }
    }
}
