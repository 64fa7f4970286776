using System;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using App;
using Xunit;

namespace Tests
{
    public class RetryingOperationTests
    {
        private sealed class CountingTokenSource : UpdateSource
        {
            public int Calls;

            public override Task<CacheKey> CheckForUpdateAsync()
            {
                Interlocked.Increment(ref Calls);
                return Task.FromResult(new CacheKey("token" + Calls));
            }
        }

        /// <summary>
        /// One attempt is a plain GET of the address, standing in for the service handler.
        /// </summary>
        private sealed class GetOperation : RetryingOperation
        {
            private readonly HttpClient client = new HttpClient();
            private readonly string address;

            internal GetOperation(UpdateSource tokens, string address) : base(tokens)
            {
                this.address = address;
            }

            internal override async Task<IDownloadSource> AttemptAsync(ApiRequest request, CancellationToken cancellationToken)
            {
                return new ResponseContentReader(await client.GetAsync(address, cancellationToken));
            }
        }

        private static int FreePort()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        [Fact]
        public async Task Unauthorized_FetchesTheTokenAgainAndRetries()
        {
            string address = "http://127.0.0.1:" + FreePort() + "/";
            using (var listener = new HttpListener())
            {
                listener.Prefixes.Add(address);
                listener.Start();
                int requests = 0;
                Task server = Task.Run(async () =>
                {
                    for (int i = 0; i < 2; i++)
                    {
                        HttpListenerContext context = await listener.GetContextAsync();
                        requests++;
                        context.Response.StatusCode = i == 0 ? 401 : 200;
                        byte[] body = Encoding.ASCII.GetBytes(i == 0 ? "" : "chart");
                        context.Response.ContentLength64 = body.Length;
                        context.Response.OutputStream.Write(body, 0, body.Length);
                        context.Response.Close();
                    }
                });
                var tokens = new CountingTokenSource();
                IFileLoader loader = new GetOperation(tokens, address);

                using (IDownloadSource result = await loader.LoadFileAsync(new ApiRequest { UseToken = Mode.Required }, CancellationToken.None))
                {
                    Assert.Equal(HttpStatusCode.OK, result.StatusCode);
                    Assert.True(result.IsComplete);
                }
                await server;
                Assert.Equal(2, requests);
                Assert.Equal(1, tokens.Calls);
            }
        }
    }
}
