/*
 * Sets the process-wide default proxy used by WebRequest and WebClient: none, the system proxy, or
 * a given host and port with optional credentials. TestConnection fetches the server's status page
 * asynchronously through whichever proxy is current.
 */
using System;
using System.Net;

namespace ComicDown.Model
{
    public static class NetworkConfig
    {
        public static void SetProxyToNull() {
            WebRequest.DefaultWebProxy = null;
        }

        public static void SetProxyAsSystemProxy() {
            WebRequest.DefaultWebProxy = WebRequest.GetSystemWebProxy();
        }

        public static void SetProxy(string url, string port, string username, string password) {
            Uri proxyUri = null;
            try {
                // A host or port that does not form a valid URI is rethrown as a plain Exception
                // carrying a fixed message.
                proxyUri = new Uri(string.Format("http://{0}:{1}", url, port));
            } catch (Exception) {
                throw new Exception("服务器地址或端口有误！");
            }

            WebProxy proxy = new WebProxy(proxyUri);
            // Credentials are attached when either the user name or the password is non-empty.
            if (!string.IsNullOrEmpty(username) || !string.IsNullOrEmpty(password))
            {
                proxy.Credentials = new NetworkCredential(username, password);
            }
            WebRequest.DefaultWebProxy = proxy;
        }

        public static void TestConnection(DownloadStringCompletedEventHandler client_DownloadStringCompleted) {
            WebClient client = new WebClient();
            Uri url = new Uri(Config.TestConnectionUrl);
            client.DownloadStringCompleted += client_DownloadStringCompleted;
            client.DownloadStringAsync(url);
        }
    }
}
