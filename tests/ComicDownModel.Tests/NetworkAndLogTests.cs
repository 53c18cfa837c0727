/*
 * Checks NetworkConfig's refusal of a bad port and its connection test, then Log's two outputs.
 * Log writes a local file of Base64 text and posts full batches to the server's log1_5.php.
 * ComicSitesServer records every posted value in Sites.Logs, and that list is shared by the whole
 * test run.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using ComicDown.Model;
using Xunit;

namespace ComicDownModel.Tests
{
    public class NetworkAndLogTests : TestPlace
    {
        [Fact]
        public void ProxyWithABadPortIsRefusedWithItsMessage()
        {
            // The exact message is compared, so changing its text breaks this test.
            var e = Assert.Throws<Exception>(() => NetworkConfig.SetProxy("127.0.0.1", "port", "", ""));
            Assert.Equal("服务器地址或端口有误！", e.Message);
        }

        [Fact]
        public void ConnectionTestReachesTheServer()
        {
            DownloadStringCompletedEventArgs result = null;
            // The callback comes back on another thread, so the result is polled for.
            NetworkConfig.TestConnection((sender, e) => result = e);
            WaitUntil(() => result != null);
            Assert.Null(result.Error);
            Assert.Equal("ok", result.Result.Trim());
        }

        [Fact]
        public void ErrorIsSavedLocallyEncoded()
        {
            Log.SaveLocal(new InvalidOperationException("boom"));

            string file = Directory.GetFiles(Folder, "*.log").Single();
            // The log file holds Base64 of UTF-8 text with fields separated by "|||", and the
            // version and message are among those fields.
            string text = Encoding.UTF8.GetString(Convert.FromBase64String(File.ReadAllText(file)));
            Assert.Contains("|||1.6.1.0|||", text);
            Assert.Contains("|||boom|||", text);
        }

        [Fact]
        public void AFullBatchIsPostedEncodedAndSaveAllSendsTheRest()
        {
            // Sites.Logs holds posts from earlier tests, so only posts after this count are looked
            // at.
            int before = Sites.Logs.Count;
            for (int i = 0; i < Config.LogBufferAmount; i++)
            {
                Log.Add("action " + i);
            }

            WaitUntil(() => Sites.Logs.Count > before);
            // A batch is expected to be one post whose records are joined with "$$$". Checking
            // records[9] assumes LogBufferAmount is at least 10 and that order is kept.
            string[] records = Encoding.UTF8.GetString(Convert.FromBase64String(Sites.Logs[before]))
                .Split(new[] { "$$$" }, StringSplitOptions.None);
            Assert.Equal(Config.LogBufferAmount, records.Length);
            Assert.EndsWith("|||action 9", records[9]);

            Log.Add("the rest");
            Log.SaveAll();
            // Logs is read right after SaveAll returns, with no wait, so the test relies on the
            // post having finished by then.
            Assert.EndsWith("|||the rest", Encoding.UTF8.GetString(Convert.FromBase64String(Sites.Logs.Last())));
        }
    }
}
