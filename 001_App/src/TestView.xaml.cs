/*
 * Builds three fixed test suites of HTTP checks, runs them concurrently through one shared
 * HttpClient, and reports the results. The constructor assembles the suites from factory methods.
 * Each factory turns a display name and a base address into a TestCase through CreateTest, which
 * stamps a query value onto the address. RunTestsAsync raises Busy, awaits every suite, then logs
 * the failure count and the joined result lines. CopyReportToClipboard puts the same joined text
 * on the clipboard.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using Microsoft.Practices.Prism.Logging;
using Microsoft.Practices.Prism.Mvvm;
using System.Windows;

namespace App
{
    public sealed class MainViewModel2 : BindableBase
    {
        /// <summary>
        /// Every suite and test shares this one client; it is passed to each suite on every run
        /// instead of being created per request.
        /// </summary>
        HttpClient _httpClient = new HttpClient();
        bool _busy;
        ObservableCollection<TestSuite> _items;

        /// <summary>
        /// The suites are added before the collection is assigned, so Items raises a single
        /// property change for the full list.
        /// </summary>
        public MainViewModel2()
        {
            var items = new ObservableCollection<TestSuite>();
            items.Add(GlobalTest());
            items.Add(UpdateTest());
            items.Add(ServiceTest());
            this.Items = items;
        }

        public bool Busy
        {
            get { return _busy; }
            set { SetProperty(ref _busy, value); }
        }

        public ObservableCollection<TestSuite> Items
        {
            get { return _items; }
            set { SetProperty(ref _items, value); }
        }

        public async Task RunTestsAsync()
        {
            AppLogger.DefaultCategory.Log("Test run started", Category.Info, Priority.None);
            // WhenAll starts all suites at once, so Busy is cleared only after every suite's task
            // has completed.
            this.Busy = true;
            await Task.WhenAll(this.Items.Select(RunSuite));
            this.Busy = false;
            AppLogger.DefaultCategory.Log(
                string.Format("Test run finished. Failed tests: {0}",
                this.Items.SelectMany(x => x.Tests).Count(x => x.Status == TestCase.TestStatus.Failure)),
                Category.Info, Priority.None);
            AppLogger.DefaultCategory.Log("Test results: " + GetTestResultText(), Category.Info, Priority.None);
        }

        internal void CopyReportToClipboard()
        {
            Clipboard.SetText(GetTestResultText());
        }

        /// <summary>
        /// Produces one line per test in suite order; for example, two tests give their two
        /// ResultText values separated by Environment.NewLine.
        /// </summary>
        private string GetTestResultText()
        {
            string value = Environment.NewLine;
            var items = this.Items;
            return string.Join(value, items.SelectMany(x => x.Tests).Select(x => x.ResultText));
        }

        private Task RunSuite(TestSuite suite)
        {
            return suite.RunAllAsync(_httpClient);
        }

        private TestSuite GlobalTest()
        {
            var testSuite = new TestSuite();
            testSuite.Name = "Global test";
            testSuite.Tests.Add(ServiceUrlTest());
            testSuite.Tests.Add(ServiceResourceTest());
            return testSuite;
        }

        private TestSuite UpdateTest()
        {
            var testSuite = new TestSuite();
            testSuite.Name = "Update test";
            testSuite.Tests.Add(GeoRectDecodeTest1());
            testSuite.Tests.Add(GeoRectDecodeTest2());
            testSuite.Tests.Add(EnterpriseGeoRectDecodeTest1());
            return testSuite;
        }

        private TestSuite ServiceTest()
        {
            var testSuite = new TestSuite();
            testSuite.Name = "Services test";
            testSuite.Tests.Add(EncDigestTest());
            testSuite.Tests.Add(CellUpdatedResourceTest());
            return testSuite;
        }

        private TestCase ServiceUrlTest()
        {
            string url = AppInfo.Settings.ServiceUrl;
            return CreateTest("Service", url + "/");
        }

        private TestCase ServiceResourceTest()
        {
            string url = AppInfo.Settings.ServiceUrl;
            return CreateTest((string)ThemeResources.Theme["ApplicationName"] + " service", url + "/service");
        }

        private TestCase CellUpdatedResourceTest()
        {
            return CreateTest("Cell updated resource test", TestConstants.IHS_TESTUSM_URL);
        }

        private TestCase EncDigestTest()
        {
            return CreateTest("ENC digest service test", TestConstants.ENC_DIGEST_BASE_URL);
        }

        /// <summary>
        /// Appends the current UTC tick count as a query value, so path "p" becomes "p?_=" followed
        /// by the ticks.
        /// </summary>
        private string GetCellDigestUrl(string path)
        {
            var date = DateTime.UtcNow;
            return path + string.Format("?_={0}", date.Ticks);
        }

        private TestCase GeoRectDecodeTest2()
        {
            return CreateTest("Geo rect decode test 2", TestConstants.GEORECT_URL);
        }

        private TestCase EnterpriseGeoRectDecodeTest1()
        {
            return CreateTest("Enterprise geo rect decode test", TestConstants.GEORECTENTERPRISE_URL);
        }

        private TestCase GeoRectDecodeTest1()
        {
            string url = TestConstants.IHS_TILE_URL;
            return CreateTest("Geo rect decode test 1", url + "/tile1.geo");
        }

        private TestCase CreateTest(string name, string path)
        {
            var test = new TestCase();
            test.Name = name;
            // CreateTest runs only from the constructor, so the stamp is fixed when the view model
            // is built and reused on every later run.
            test.Url = GetCellDigestUrl(path);
            return test;
        }
    }
}
