using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.Windows;
using log4net.Config;
using Microsoft.Practices.Prism.Logging;
using Microsoft.Practices.Prism.PubSubEvents;

namespace App
{
    /// <summary>
    /// Starts the program: configures log4net, builds the MEF container over this assembly's and
    /// the services assembly's exports, fills the static locators and shows the shell.
    /// </summary>
    internal sealed class Bootstrapper
    {
        public CompositionContainer Container { get; private set; }

        public void Run()
        {
            // Reads the log4net section of the program's configuration file.
            XmlConfigurator.Configure();

            ILoggerFacade logger = new Log4NetLoggerFacade();
            IEventAggregator eventAggregator = new EventAggregator();

            var catalog = new AggregateCatalog(
                new AssemblyCatalog(typeof(Bootstrapper).Assembly),
                new AssemblyCatalog(typeof(App.Services.LocationFeed).Assembly));
            Container = new CompositionContainer(catalog);
            Container.ComposeExportedValue<IEventAggregator>(eventAggregator);
            Container.ComposeExportedValue<ILoggerFacade>(logger);

            // The statics are filled before the shell is made: its constructor and the view models
            // it creates read them.
            AppState.Initialize();
            AppLogger.Initialize(logger, eventAggregator);
            AppInfo.Initialize(Container, logger, eventAggregator);

            MainWindow2 shell = Container.GetExportedValue<MainWindow2>();
            Application.Current.MainWindow = shell;

            // App2's view models are static, which MEF does not compose; they are the instances
            // the shell created.
            App2.TheProcessViewModel = AsyncRefreshViewModel.Current;
            App2.ExchangeSetImportViewModel = ImportViewModel.Current;
            App2.ChartViewModel = NavigationViewModel.Current;
            App2.UpdateViewModel = UpdateViewModel.Current;
            App2.MessagePaneViewModel = LogViewModel.Current;

            shell.Show();

            // Without an activation the window opens on the activation panel (MainWindow2 hears this).
            if (!AppInfo.Current.IsActivated)
                eventAggregator.GetEvent<PageLoadedEvent>().Publish(string.Empty);
        }
    }
}
