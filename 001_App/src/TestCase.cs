using System;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

using Microsoft.Practices.Prism.Mvvm;

namespace App
{
    /// <summary>
    /// Executes a HTTP roundtrip request and evaluates the result.
    /// </summary>
    public sealed class TestCase : BindableBase
    {
        #region Public enums

        /// <summary>
        /// The testing status.
        /// </summary>
        public enum TestStatus
        {
            /// <summary>
            /// The test has not started.
            /// </summary>
            None,
            /// <summary>
            /// The test is ongoing.
            /// </summary>
            Testing,
            /// <summary>
            /// The test was a success.
            /// </summary>
            Success,
            /// <summary>
            /// The test erorred out.
            /// </summary>
            Failure
        }

        #endregion

        #region Private data

        private string _name;
        private string _testUrl;
        private TestStatus _status;
        private string _statusMessage;
        private string _dns;
        private StringBuilder _results = new StringBuilder();
        private string _serverErrorMessage;

        #endregion

        #region Properties

        /// <summary>
        /// Exposes the test execution results.
        /// </summary>
        public string Results
        {
            get
            {
                var res = _results.ToString();

                // The builder stays empty until RunAsync runs, so this branch covers a test that
                // has never been run.
                if (String.IsNullOrEmpty(res))
                {
                    var parts = new string[]
                    {
                        StringTable.ReadString(25831),
                        Name,
                        StringTable.ReadString(25844),
                        TestUrl,
                        StringTable.ReadString(25849)
                    };

                    return String.Join("", parts); // In case nothing was testable we return a place holder.
                }
                else
                {
                    return res;
                }
            }
        }

        /// <summary>
        /// Gets/sets the name of the test.
        /// </summary>
        public string Name
        {
            get => _name;
            set => _name = value;
        }

        /// <summary>TestUrl and Results, under the names the test window uses.</summary>
        public string Url
        {
            get => TestUrl;
            set => TestUrl = value;
        }

        public string ResultText => Results;

        /// <summary>
        /// Gets/sets the test request URL. 
        /// </summary>
        public string TestUrl
        {
            get => _testUrl;
            set => _testUrl = value;
        }

        /// <summary>
        /// Gets/sets the test status.
        /// </summary>
        public TestStatus Status
        {
            get => _status;
            set => SetProperty(ref _status, value);
        }

        /// <summary>
        /// Gets/sets the test status message.
        /// </summary>
        public string StatusMessage
        {
            get => _statusMessage;
            set => SetProperty(ref _statusMessage, value, "StatusMessage");
        }

        /// <summary>
        /// The resolved IP address of the tested host.
        /// </summary>
        public string DNS
        {
            get => _dns;
            set => SetProperty(ref _dns, value);
        }

        /// <summary>
        /// Gets/sets the server error message set.
        /// </summary>
        public string ServerErrorMessage
        {
            get => _serverErrorMessage;
            set
            {
                SetProperty(ref _serverErrorMessage, value);
                // ServerError is derived from this message and has no setter, so its change must
                // be raised here for bindings to see it.
                OnPropertyChanged("ServerError");
            }
        }

        /// <summary>
        /// Gets the server error state.
        /// </summary>
        public bool ServerError
        {
            // Null and empty both mean no error. Reset stores an empty string, which clears the
            // error state.
            get { return !String.IsNullOrEmpty(ServerErrorMessage); }
        }

        #endregion

        /// <summary>
        /// Resets the state.
        /// </summary>
        private void Reset()
        {
            // Clears the previous run's output so Results, DNS and the error state describe only
            // the current run.
            StatusMessage = "";
            DNS = "";
            ServerErrorMessage = "";
            _results.Clear();
        }

        /// <summary>
        /// Executes the test against the server.
        /// </summary>
        /// <param name="client">The HttpClient instance to use.</param>
        /// <returns></returns>
        internal async Task RunAsync(HttpClient client)
        {
            // This must come before the first append, or the new run's text would follow the old
            // one.
            Reset();
            _results.AppendLine(String.Join("", new string[]
            {
                StringTable.ReadString(28544),
                Name,
                StringTable.ReadString(25844),
                TestUrl,
                StringTable.ReadString(27093)
            }));
            _results.AppendLine(String.Format(StringTable.ReadString(28589), DateTime.Now));

            Status = TestStatus.Testing;

            Uri testUri = new Uri(TestUrl);
            string host = testUri.Host;

            try
            {
                // A failed lookup is only logged. The HTTP request below still runs, and the empty
                // DNS is reported in the results.
                var hostAddresses = Dns.GetHostEntry(host).AddressList;
                    
                // Only an IPv4 address is kept. A host that resolves only to IPv6 leaves DNS
                // empty.
                IPAddress iPAddress = hostAddresses.FirstOrDefault(p => p.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork);

                if (iPAddress != null)
                {
                    DNS = StringTable.ReadString(25844) + iPAddress.ToString() + StringTable.ReadString(27093);
                }
            }
            catch(Exception ex )
            {
                ex.Log(StringTable.ReadString(28624) + TestUrl, "");
            }
            if (String.IsNullOrEmpty(DNS))
            {
                _results.AppendLine(StringTable.ReadString(28695));
            }
            else
            {
                _results.AppendLine(StringTable.ReadString(28772) + DNS);
            }

            try
            {
                _results.AppendLine(StringTable.ReadString(28805));

                HttpResponseMessage response = await client.GetAsync(TestUrl);

                // The status code is recorded before EnsureSuccessStatusCode throws on a
                // non-success code, so failing codes still appear in Results.
                _results.AppendLine(String.Format(StringTable.ReadString(28850), response.StatusCode));
                response.EnsureSuccessStatusCode();

                Status = TestStatus.Success;
                StatusMessage = StringTable.ReadString(28903);

                _results.AppendLine(StatusMessage);
            }
            catch (Exception ex)
            {
                // Setting this also makes ServerError true through the notification in its setter.
                ServerErrorMessage = StringTable.ReadString(28934) + testUri.ToString() + StringTable.ReadString(28999) + host;
                StatusMessage = ex.Message;
                _results.AppendLine(ServerErrorMessage);
                _results.AppendLine(StringTable.ReadString(29006) + ex.ToString());

                ex.Log(StringTable.ReadString(29015) + Name, "");
                Status = TestStatus.Failure;
            }
            finally
            {
                // This runs after both success and failure, so every run ends with its end time
                // and resulting status.
                _results.AppendLine(String.Format(StringTable.ReadString(29032), DateTime.Now));
                _results.AppendLine(StringTable.ReadString(29069) + Status.ToString());
            }
        }

    }
}
