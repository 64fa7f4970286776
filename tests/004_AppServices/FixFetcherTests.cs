using System;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using App.Services;
using AutoUpdater;
using Xunit;

namespace Tests
{
    public class FixFetcherTests
    {
        private static async Task<T> WithServer<T>(string json, int status, Func<HttpClient, Task<T>> call)
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            using (var listener = new HttpListener())
            {
                listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
                listener.Start();
                Task serve = Task.Run(async () =>
                {
                    HttpListenerContext context = await listener.GetContextAsync();
                    byte[] body = Encoding.UTF8.GetBytes(json);
                    context.Response.StatusCode = status;
                    context.Response.ContentType = "application/json";
                    context.Response.ContentLength64 = body.Length;
                    context.Response.OutputStream.Write(body, 0, body.Length);
                    context.Response.Close();
                });
                using (var client = new HttpClient { BaseAddress = new Uri("http://127.0.0.1:" + port + "/") })
                {
                    T result = await call(client);
                    await serve;
                    return result;
                }
            }
        }

        [Fact]
        public async Task GetRecentPositionsAsync_NewestFirst()
        {
            string json = "[{\"Time\":\"2024-05-01T10:00:00Z\",\"Lat\":43.5,\"Lon\":7.25},{\"Time\":\"2024-05-01T11:00:00Z\",\"Lat\":44.0,\"Lon\":8.0}]";

            LocationFix[] fixes = (await WithServer(json, 200, c => FixFetcher.GetRecentPositionsAsync(c, "V1"))).ToArray();

            Assert.Equal(2, fixes.Length);
            Assert.Equal(44.0, fixes[0].Position.Latitude.Degrees, 6);
            Assert.Equal(8.0, fixes[0].Position.Longitude.Degrees, 6);
            Assert.True(fixes[0].Time > fixes[1].Time);
        }

        [Fact]
        public async Task GetLatestPositionAsync_RefusedCallThrowsWithStatus()
        {
            HttpStatusException error = await Assert.ThrowsAsync<HttpStatusException>(
                () => WithServer("{}", 404, c => FixFetcher.GetLatestPositionAsync(c, "V1")));

            Assert.Equal(HttpStatusCode.NotFound, error.StatusCode);
        }
    }
}
