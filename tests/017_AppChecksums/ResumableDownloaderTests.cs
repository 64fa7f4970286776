using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Threading;
using System.Threading.Tasks;
using App.Checksums;
using Xunit;

namespace Tests
{
    public sealed class ResumableDownloaderTests : IDisposable
    {
        private readonly string folder = Path.Combine(Path.GetTempPath(), "dl_" + Guid.NewGuid().ToString("N"));
        private readonly byte[] content = Enumerable.Range(0, 50000).Select(i => (byte)(i * 7)).ToArray();

        public ResumableDownloaderTests()
        {
            Directory.CreateDirectory(folder);
        }

        public void Dispose()
        {
            Directory.Delete(folder, true);
        }

        private string Md5(byte[] data)
        {
            return BitConverter.ToString(MD5.HashData(data)).Replace("-", "").ToLowerInvariant();
        }

        [Fact]
        public async Task DownloadAsync_WholeFileIsSavedUnderItsName()
        {
            using (var server = new FileServer(content, Md5(content)))
            {
                string local = Path.Combine(folder, "cells.zip");
                await new ResumableDownloader().DownloadAsync(server.Uri, local, CancellationToken.None);

                Assert.Equal(content, File.ReadAllBytes(local));
                Assert.False(File.Exists(local + ".part"));
                Assert.False(File.Exists(local + ".meta"));
                Assert.Null(server.Ranges.Last());
            }
        }

        [Fact]
        public async Task DownloadAsync_ResumesFromPartFile()
        {
            using (var server = new FileServer(content, Md5(content)))
            {
                string local = Path.Combine(folder, "cells.zip");
                var downloader = new ResumableDownloader { Retries = 1 };

                // The first attempt stores the .meta file and then fails on the body.
                server.FailGet = true;
                await Assert.ThrowsAsync<HttpRequestException>(() => downloader.DownloadAsync(server.Uri, local, CancellationToken.None));
                Assert.True(File.Exists(local + ".meta"));

                File.WriteAllBytes(local + ".part", content.Take(20000).ToArray());
                server.FailGet = false;
                await downloader.DownloadAsync(server.Uri, local, CancellationToken.None);

                Assert.Equal("bytes=20000-", server.Ranges.Last());
                Assert.Equal(content, File.ReadAllBytes(local));
                Assert.False(File.Exists(local + ".part"));
            }
        }

        [Fact]
        public async Task DownloadAsync_RefusesFileWhoseMd5DoesNotMatch()
        {
            using (var server = new FileServer(content, Md5(new byte[] { 1, 2, 3 })))
            {
                string local = Path.Combine(folder, "cells.zip");
                await Assert.ThrowsAsync<InvalidDataException>(() => new ResumableDownloader { Retries = 1 }.DownloadAsync(server.Uri, local, CancellationToken.None));

                Assert.False(File.Exists(local));
                Assert.True(File.Exists(local + ".part"));
            }
        }

        [Fact]
        public async Task DownloadFileAsync_ReplacesStalePartFile()
        {
            string md5 = Md5(content);
            using (var server = new FileServer(content, md5))
            {
                File.WriteAllBytes(Path.Combine(folder, md5 + ".part"), new byte[] { 9, 9, 9 });
                await new ResumableDownloader().DownloadFileAsync(server.Uri, folder, CancellationToken.None);

                Assert.Equal(content, File.ReadAllBytes(Path.Combine(folder, md5)));
            }
        }

        /// <summary>
        /// Serves one file on 127.0.0.1: HEAD names its MD5, quoted, in Content-Disposition, GET honours
        /// "bytes=N-" ranges.
        /// </summary>
        private sealed class FileServer : IDisposable
        {
            private readonly HttpListener listener = new HttpListener();
            private readonly byte[] body;
            private readonly string md5;

            public FileServer(byte[] body, string md5)
            {
                this.body = body;
                this.md5 = md5;
                var probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                int port = ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
                Uri = new Uri("http://127.0.0.1:" + port + "/file");
                listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
                listener.Start();
                Task.Run(Serve);
            }

            public Uri Uri { get; }

            public bool FailGet { get; set; }

            public List<string> Ranges { get; } = new List<string>();

            private async Task Serve()
            {
                while (listener.IsListening)
                {
                    HttpListenerContext context;
                    try
                    {
                        context = await listener.GetContextAsync();
                    }
                    catch (Exception)
                    {
                        return;
                    }
                    HttpListenerResponse response = context.Response;
                    response.AddHeader("Content-Disposition", "attachment; filename=\"" + md5 + "\"");
                    if (context.Request.HttpMethod == "HEAD")
                    {
                        response.ContentLength64 = body.Length;
                        response.Close();
                        continue;
                    }
                    if (FailGet)
                    {
                        response.StatusCode = 503;
                        response.Close();
                        continue;
                    }
                    string range = context.Request.Headers["Range"];
                    Ranges.Add(range);
                    int from = range == null ? 0 : int.Parse(range.Substring(6).TrimEnd('-'));
                    if (range != null)
                    {
                        response.StatusCode = 206;
                        response.AddHeader("Content-Range", "bytes " + from + "-" + (body.Length - 1) + "/" + body.Length);
                    }
                    response.ContentLength64 = body.Length - from;
                    response.OutputStream.Write(body, from, body.Length - from);
                    response.Close();
                }
            }

            public void Dispose()
            {
                listener.Stop();
                listener.Close();
            }
        }
    }
}
