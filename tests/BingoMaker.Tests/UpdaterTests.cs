/*
 * Tests the `AutoUpdates` updater against a real local `HttpListener`. The constructor picks a
 * free port, starts the listener and asks for the first request. `Serve` handles each request and
 * asks for the next one, so later requests are served too. Only `/lastversion.html` (version
 * `2.5`) and `/files/setup.exe` (fixed bytes) get a body; every other path gets 404. `Dispose`
 * closes the listener.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using AutoUpdates;
using Xunit;

namespace BingoMaker.Tests
{
    /// <summary>
    /// A small HTTP server on 127.0.0.1 serves the version file and the installer.
    /// </summary>
    public class UpdaterTests : IDisposable
    {
        private static readonly byte[] Installer = Encoding.ASCII.GetBytes("installer bytes");
        private readonly HttpListener mListener = new HttpListener();
        private readonly string mUrl;

        public UpdaterTests()
        {
            mUrl = FreeUrl();
            mListener.Prefixes.Add(mUrl);
            mListener.Start();
            mListener.BeginGetContext(Serve, null);
        }

        private static string FreeUrl()
        {
            // Port 0 lets the system choose a free port. The socket is then stopped so the port is
            // free again, either for the listener or, in the error test, for nothing at all.
            var socket = new TcpListener(IPAddress.Loopback, 0);
            socket.Start();
            int port = ((IPEndPoint)socket.LocalEndpoint).Port;
            socket.Stop();
            return string.Format("http://127.0.0.1:{0}/", port);
        }

        private void Serve(IAsyncResult pResult)
        {
            // Once `Dispose` has closed the listener, the pending request ends with an exception.
            // The empty catch absorbs it, as well as failures in a single response.
            try
            {
                var context = mListener.EndGetContext(pResult);
                // Asking for the next request before answering this one keeps the listener ready
                // for later calls within the same test.
                mListener.BeginGetContext(Serve, null);
                var path = context.Request.Url.AbsolutePath;
                byte[] body = path == "/lastversion.html" ? Encoding.ASCII.GetBytes("2.5\n") : path == "/files/setup.exe" ? Installer : null;
                context.Response.StatusCode = body == null ? 404 : 200;
                if (body != null)
                {
                    context.Response.ContentLength64 = body.Length;
                    // A HEAD request gets the length header but no body.
                    if (context.Request.HttpMethod != "HEAD")
                    {
                        context.Response.OutputStream.Write(body, 0, body.Length);
                    }
                }
                context.Response.Close();
            }
            catch (Exception)
            {
            }
        }

        public void Dispose()
        {
            mListener.Close();
        }

        /// <summary>
        /// The server reports version 2.5. Clients at 2.4 and 1.9 need an update; 2.5 and 3.0 do
        /// not; a version file that returns 404 also gives false.
        /// </summary>
        [Theory]
        [InlineData(2, 4, "lastversion.html", true)]
        [InlineData(1, 9, "lastversion.html", true)]
        [InlineData(2, 5, "lastversion.html", false)]
        [InlineData(3, 0, "lastversion.html", false)]
        [InlineData(1, 0, "missing.html", false)]
        public void UpdateIsRequiredOnlyForANewerServerVersion(int pMajor, int pMinor, string pFile, bool pExpected)
        {
            int major, minor;

            Assert.Equal(pExpected, Updater.CheckIfUpdateIsRequired(pMajor, pMinor, mUrl + pFile, out major, out minor));
        }

        [Fact]
        public void AFetchThatCannotConnectIsReportedAsAnError()
        {
            string actualUrl;
            UrlCheckResults status;

            // No one listens on a newly freed port, so the connection fails, and the fetch returns
            // `#Error` with status `UnknownError`.
            Assert.Equal("#Error", Utils.GetPageContent(FreeUrl() + "lastversion.html", out actualUrl, out status, false));
            Assert.Equal(UrlCheckResults.UnknownError, status);
        }

        [Fact]
        public void DownloadApplicationSavesTheServedFile()
        {
            string path;

            Assert.True(Updater.DownloadApplication(mUrl + "files/setup.exe", out path, null));

            // The saved file keeps the file name from the end of the URL.
            Assert.Equal("setup.exe", Path.GetFileName(path));
            Assert.Equal(Installer, File.ReadAllBytes(path));
            // The test deletes the whole folder the download was saved into.
            Directory.Delete(Path.GetDirectoryName(path), true);
        }
    }
}
