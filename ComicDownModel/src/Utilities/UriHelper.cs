using System;
using System.Diagnostics;
using System.Net;

namespace Utilities
{
    public static class UriHelper
    {
        /// <summary>
        /// Same registered domain: the last two labels of the host, so "www.a.com" and "pic.a.com"
        /// are one domain.
        /// </summary>
        public static bool IsSameDomain(Uri a, Uri b)
        {
            return GetDomain(a.Host).Equals(GetDomain(b.Host), StringComparison.OrdinalIgnoreCase);
        }

        private static string GetDomain(string host)
        {
            string[] labels = host.Split('.');
            if (labels.Length <= 2) return host;
            return labels[labels.Length - 2] + "." + labels[labels.Length - 1];
        }

        /// <summary>
        /// Uri equality leaves the fragment aside, so "a.html#top" and "a.html" are one page.
        /// </summary>
        public static bool EqualPages(Uri a, Uri b)
        {
            return Equals(a, b);
        }

        /// <summary>
        /// An href as written in markup: trimmed, with entities such as &amp;amp; decoded.
        /// </summary>
        public static string Clear(string href)
        {
            return WebUtility.HtmlDecode(href).Trim();
        }

        public static string Combine(string baseUrl, string href)
        {
            return new Uri(new Uri(baseUrl), href).AbsoluteUri;
        }

        /// <summary>
        /// Encodes a form value: spaces as '+', reserved characters as %XX.
        /// </summary>
        public static string Encode(string value)
        {
            return WebUtility.UrlEncode(value);
        }

        /// <summary>
        /// "http://host" of the address, without a trailing slash.
        /// </summary>
        public static string GetHost(string url)
        {
            return new Uri(url).GetLeftPart(UriPartial.Authority);
        }

        /// <summary>
        /// Opens the address in the system's browser.
        /// </summary>
        public static void GoTo(string url)
        {
            Process.Start(url);
        }
    }
}
