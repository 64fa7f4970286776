using System.Collections.ObjectModel;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;

using Microsoft.Practices.Prism.Mvvm;

namespace App
{
    /// <summary>
    /// Defines a set of tests to be run against a server.
    /// </summary>
    public sealed class TestSuite : BindableBase
    {
        #region Private data

        private string _name;
        private ObservableCollection<TestCase> _Tests;

        #endregion

        #region Constructor

        public TestSuite()
        {
            _Tests = new ObservableCollection<TestCase>();
        }

        #endregion

        #region Properties

        public string Name
        {
            get => _name;
            set => _name = value;
        }

        public ObservableCollection<TestCase> Tests
        {
            get => _Tests;
            set => _Tests = value;
        }

        #endregion

        /// <summary>
        /// Runs all tests concurrently.
        /// </summary>
        /// <param name="httpClient">The HttpClient instance to use.</param>
        internal Task RunAllAsync(HttpClient httpClient)
        {
            // Every test is started before any is awaited, so all requests share the client at
            // once. The task completes when all have finished, and at once when Tests is empty.
            return Task.WhenAll(Tests.Select(test => test.RunAsync(httpClient)));
        }
    }
}
