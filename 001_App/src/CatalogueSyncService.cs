/*
 * Keeps local chart-catalogue and permit stores in step with a remote UCS service and reports
 * progress through Prism spinner events. The constructor opens both stores under the export
 * folder, restores the last check time, builds the catalogue list from the permit entries for the
 * primary id, and then subscribes to two events. A full check runs in this order: version check,
 * chart update, optional connection sync, permit update, primary and secondary catalogue updates,
 * permit validation, and SyncCatalogue. It starts from CheckCatalogueAsync or from a
 * CatalogueIsLoadedEvent carrying true. The catalogues list is shared state: BuildCatalogueList
 * replaces it and SyncCatalogue reads it to rebuild the two reconciliation sets.
 */
using Microsoft.Practices.Prism.Logging;
using Microsoft.Practices.Prism.PubSubEvents;
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Threading.Tasks;
using Zalvedor.Core.S63.Permits;
using Zalvedor.Nautical.Ucsx;
using log4net;


namespace App
{
    [Export(typeof(ICatalogueSyncService))]
	public sealed partial class CatalogueSyncService : ICatalogueSyncService
	{
		readonly IEventAggregator eventAggregator;

		/// <summary>
		/// These delegates are held in fields so the ones passed to Subscribe stay alive as long as
		/// this service. Prism's Subscribe overload without keepSubscriberReferenceAlive references
		/// subscribers only weakly.
		/// </summary>
		readonly Action<bool> onCatalogueRequested;
		readonly Action<bool> onRefreshRequested;

		/// <summary>
		/// BuildCatalogueList replaces this list wholesale, both in the constructor and in
		/// ProcessPermitsAsync, and SyncCatalogue iterates over it. It starts empty, so
		/// SyncCatalogue still works if the constructor fails before the list is built.
		/// </summary>
		List<CatalogueItem> catalogues = new List<CatalogueItem>();
		/// <summary>
		/// Because this starts at MinValue, the first ResolveVersionAsync call always passes the
		/// throttle test.
		/// </summary>
		DateTimeOffset lastVersionCheck = DateTimeOffset.MinValue;
		/// <summary>
		/// Chooses which interval ResolveVersionAsync uses. Minutes apply while this is false, and
		/// hours apply once it is set.
		/// </summary>
		bool versionChecked;
		/// <summary>
		/// These two fields form the cache kept by GetOrCreateUcsClient. The client is valid only
		/// for the environment string it was built with.
		/// </summary>
		UcsServiceClient ucsClient;
		string ucsEnvironment;
		UcsServiceClient activeUcsClient;

		/// <summary>
		/// Local time of the last catalogue request that finished without an exception.
		/// CheckCatalogueForIdAsync persists it to AppSettings.LastCatalogueCheck.
		/// </summary>
		DateTime catalogueChecked;
		ReconciliationSet reconciliation;
		ReconciliationSet reconciliationAll;

		CatalogueStore catalogueStore;
		PermitStore permitStore;

		[ImportingConstructor]
        public CatalogueSyncService(IEventAggregator aggregator)
        {
            // Any failure here is logged and swallowed, which leaves every later field unset. For
            // example, if CatalogueStore throws, PermitStore stays null and SubscribeEvents never
            // runs, so no event can trigger a check.
            try
            {
                eventAggregator = aggregator;

                onCatalogueRequested = OnCatalogueRequested;
                onRefreshRequested = refresh =>
                {
                    if (refresh)
                        AppInfo.Shell.Refresh();
                };

                // CatalogueStore and PermitStore must both exist before BuildCatalogueList runs,
                // because it reads PermitStore.
                CatalogueStore = new CatalogueStore(AppSettings.ExportFolder);
                PermitStore = new PermitStore(PluginHost.Invoke(AppSettings.ExportFolder, StringTable.ReadString(8430)), EmbeddedDataReader.ReadInt32(3036) != 0);
                CatalogueChecked = AppSettings.LastCatalogueCheck;

                catalogues = BuildCatalogueList(PrimaryCatalogueId);

                // Subscribing comes last so no event handler can run against stores that are not
                // yet built.
                SubscribeEvents();
            }
			catch(Exception ex)
            {
                ILog log = LogManager.GetLogger(Type.GetTypeFromHandle(AppTypeHandle.Get()));
                ErrorLog.Write(log, LogMessageFormat.Format(ex, StringTable.ReadString(9161), ""));
            }
		}

		/// <summary>
		/// The client is reused while the environment string is unchanged, and any other value
		/// replaces it. For example, calls with "env1" then "env1" return one instance, while a
		/// following "env2" builds a new client and records "env2".
		/// </summary>
		public UcsServiceClient GetOrCreateUcsClient(string environment)
		{
			if(ucsClient == null || (environment != ucsEnvironment))
			{
				ucsClient = new UcsServiceClient(AppState.ClientName, AppInfo.Connection.GetBaseUrl(environment));
				
				ucsEnvironment = environment;
			}

			return ucsClient;
		}
		internal UcsServiceClient UcsClient
		{
			get { return activeUcsClient; }
			private set { activeUcsClient = value; }
		}

		/// <summary>
		/// Builds a new handle on each call, tied to the given catalogue id and a path derived from
		/// the export folder.
		/// </summary>
		public PermitHandle GetPermit(Guid catalogueId)
		{
			return new PermitHandle(PluginHost.Invoke(AppSettings.ExportFolder, StringTable.ReadString(9206)), catalogueId);
		}
		
		private void SubscribeEvents()
        {
            SubscriptionToken catalogueToken = eventAggregator.GetEvent<CatalogueIsLoadedEvent>().Subscribe(onCatalogueRequested, (ThreadOption)EmbeddedDataReader.ReadInt32(2940));

            SubscriptionToken refreshToken = eventAggregator.GetEvent<ResetCatalogueEvent>().Subscribe(onRefreshRequested, (ThreadOption)EmbeddedDataReader.ReadInt32(2944));
		}

		/// <summary>
		/// Hands the full check to StaticHolder003.Invoke as a delegate and awaits its result.
		/// Exceptions from the check are not caught here.
		/// </summary>
		public async Task CheckCatalogueAsync(bool interactive)
		{
			await StaticHolder003.Invoke(() => CheckCatalogueAndPermitsAsync(interactive));
		}

		/// <summary>
		/// Runs only the reconciliation rebuild, without any network step. When offline it returns
		/// without publishing any spinner message. A connection error is dropped silently, any
		/// other error is reported, and the closing spinner message is always sent.
		/// </summary>
		public void RunCatalogueCheck()
		{
			if(!AppInfo.Connection.IsOnline)
				return;

			try
			{
				PublishSpinnerReset();
				SyncCatalogue();
			}
			catch(Exception ex)
			{
				if(!AppInfo.IsConnectionError(ex))
					AppInfo.ReportError(ex, RefreshErrorText.GetText(), "", "");
			}
			finally
			{
				PublishSpinner(EmbeddedDataReader.ReadInt32(2952) != 0);
			}
		}
		
		/// <summary>
		/// The order is significant. ProcessPermitsAsync refreshes the catalogues list before
		/// SyncCatalogue reads it, and SyncCatalogue runs last so it sees the stores just updated.
		/// There is no catch, so an exception from the chart update or the connection sync
		/// propagates to the caller after the finally block has published the closing spinner.
		/// </summary>
		private async Task CheckCatalogueAndPermitsAsync(bool interactive)
		{
			if(!AppInfo.Connection.IsOnline)
				return;

			try
			{
				PublishSpinnerReset();
				await ResolveVersionAsync();

				eventAggregator.GetEvent<SpinnerEvent>().Publish(new SpinnerMessage { Kind = (SpinnerMessage.SpinnerKind)EmbeddedDataReader.ReadInt32(5400), IsInteractive = interactive });
				await AppInfo.Charts.UpdateAsync(interactive);

				// The connection sync runs only when StaticHolder113.Invoke accepts the active
				// product.
				if(StaticHolder113.Invoke(AppState.ActiveProduct))
					await AppInfo.Connection.SyncAsync();

				eventAggregator.GetEvent<SpinnerEvent>().Publish(new SpinnerMessage { Kind = (SpinnerMessage.SpinnerKind)EmbeddedDataReader.ReadInt32(5420), IsInteractive = interactive });
				await ProcessPermitsAsync(interactive);

				eventAggregator.GetEvent<SpinnerEvent>().Publish(new SpinnerMessage { Kind = (SpinnerMessage.SpinnerKind)EmbeddedDataReader.ReadInt32(5432), IsInteractive = interactive });
				await CheckPermitsAsync(interactive);

				SyncCatalogue();
			}
			finally
			{
				PublishSpinner(interactive);
			}
		}

		private async Task ResolveVersionAsync()
		{
			TimeSpan interval = HoursSpan.From(EmbeddedDataReader.ReadDouble(5456));
			if(!versionChecked)
				interval = MinutesSpan.From(EmbeddedDataReader.ReadDouble(5464));

			if(TimeOrder.IsEarlier(TimeBefore.Subtract(ClockSource.Now(), interval), lastVersionCheck))
				return;

			Version appVersion = ExecutingAssembly.Get().GetName().Version;

			try
			{
				AppInfo.DefaultCategory.Log(TextAndRegistry.Concat(StringTable.ReadString(28130), appVersion.ToString(EmbeddedDataReader.ReadInt32(5472))), (Category)EmbeddedDataReader.ReadInt32(5476), (Priority)EmbeddedDataReader.ReadInt32(5480));

				// The timestamp is taken before the network call, so a failing call still counts
				// toward the throttle.
				lastVersionCheck = ClockSource.Now();

				SaveOutcome outcome = await AppInfo.Connection.CheckForUpdateAsync(appVersion);

				// Both the success path and the catch path reset versionChecked from embedded
				// values, and that decides which interval the next call uses.
				versionChecked = EmbeddedDataReader.ReadInt32(5492) != 0;

				// A null outcome, or a version that is not newer, falls through to the no-update
				// log.
				if(outcome != null && VersionOrder.IsNewer(outcome.Version, appVersion))
				{
					AppInfo.DefaultCategory.Log(TextAndRegistry.Concat(StringTable.ReadString(28231), outcome.Version.ToString(EmbeddedDataReader.ReadInt32(5496))), (Category)EmbeddedDataReader.ReadInt32(5500), (Priority)EmbeddedDataReader.ReadInt32(5504));

					// The update details are copied first, then Announce is called with the title,
					// file name and version, and IsAvailable is set last. The method returns here,
					// so the no-update message is not logged.
					CurrentUpdate.Get().Title = outcome.Title;
					CurrentUpdate.Get().Notes = outcome.Notes;
					CurrentUpdate.Get().Link = outcome.Link;
					CurrentUpdate.Get().Version = outcome.Version;
					CurrentUpdate.Get().CheckSum = outcome.CheckSum;
					CurrentUpdate.Get().FileSize = outcome.FileSize;
					CurrentUpdate.Get().Announce(outcome.Title, outcome.FileName, outcome.Version);
					CurrentUpdate.Get().IsAvailable = EmbeddedDataReader.ReadInt32(5508) != 0;
					return;
				}

				AppInfo.DefaultCategory.Log(StringTable.ReadString(28302), (Category)EmbeddedDataReader.ReadInt32(5512), (Priority)EmbeddedDataReader.ReadInt32(5516));
			}
			catch(Exception ex)
			{
				versionChecked = EmbeddedDataReader.ReadInt32(5520) != 0;

				AppInfo.LogError(ex, StringTable.ReadString(28383), "");
			}
		}

		private void PublishSpinner(bool interactive)
        {
            SpinnerEvent spinnerEvent = eventAggregator.GetEvent<SpinnerEvent>();
            SpinnerMessage message = new SpinnerMessage();
            message.Kind = (SpinnerMessage.SpinnerKind)EmbeddedDataReader.ReadInt32(2964);
            message.IsInteractive = interactive;
            spinnerEvent.Publish(message);
        }

		/// <summary>
		/// Unlike PublishSpinner, this message sets no IsInteractive value.
		/// </summary>
		private void PublishSpinnerReset()
        {
            SpinnerEvent spinnerEvent = eventAggregator.GetEvent<SpinnerEvent>();
            SpinnerMessage message = new SpinnerMessage();
            message.Kind = (SpinnerMessage.SpinnerKind)EmbeddedDataReader.ReadInt32(2968);
            spinnerEvent.Publish(message);
        }

		private Guid PrimaryCatalogueId
		{
			get { return EntryKind.Primary; }
		}
		
		/// <summary>
		/// Updates the primary catalogue, then the secondary catalogue, then validates the permits.
		/// A failure in one catalogue update is handled inside CheckCatalogueForIdAsync and does
		/// not stop the next step.
		/// </summary>
		public async Task CheckPermitsAsync(bool interactive)
        {
            await CheckCatalogueForIdAsync(EntryKind.Primary, interactive);
            await CheckCatalogueForIdAsync(EntryKind.Secondary, interactive);
            await ValidatePermitsAsync(interactive);
        }

		/// <summary>
		/// A true result means new content arrived and is logged. On an exception, the stamp below
		/// is skipped, so CatalogueChecked keeps its previous value.
		/// </summary>
		public async Task CheckCatalogueForIdAsync(Guid catalogueId, bool interactive)
		{
			try
			{
				if(await AppInfo.CatalogueService.GetOrCreateUcsClient(AppState.UcsEnvironment).UpdateCatalogueAsync(catalogueId, CatalogueStore))
				{
					DateTime now = StateHolder030.Invoke();
					AppInfo.DefaultCategory.Log(StringJoiner.Invoke(MessagePrefix.Invoke(), now.ToString(StringTable.ReadString(392), SharedHolder049.Invoke().DateTimeFormat)), (Category)EmbeddedDataReader.ReadInt32(5572), (Priority)EmbeddedDataReader.ReadInt32(5576));
				}

				// Stamped whenever UpdateCatalogueAsync returns, whether or not anything new
				// arrived, and saved to LastCatalogueCheck, which the constructor reads back at
				// startup.
				CatalogueChecked = StateHolder030.Invoke();
				AppSettings.LastCatalogueCheck = CatalogueChecked;

				DateTime checkedAt = CatalogueChecked;
				AppInfo.DefaultCategory.Log(StringJoiner.Invoke(CheckDateText.GetText(), checkedAt.ToString(StringTable.ReadString(392), SharedHolder049.Invoke().DateTimeFormat)), (Category)EmbeddedDataReader.ReadInt32(5580), (Priority)EmbeddedDataReader.ReadInt32(5584));
			}
			catch(Exception ex)
			{
				// The error handling makes a three-way choice. With no primary catalogue and a
				// non-connection error, one message pair is reported. Otherwise, an interactive
				// run with a non-connection error reports another pair. Every other case,
				// including any connection error, is only logged.
				bool connectionError = AppInfo.IsConnectionError(ex);

				if(!IsCatalogueAvailable && !connectionError)
					AppInfo.ReportError(ex, FlintHolder.Invoke(), TemplateEngine.Invoke(), "");
				else if(interactive && !connectionError)
					AppInfo.ReportError(ex, SingletonHolder1192.Invoke(), StaticInstanceHolder31.Invoke(), "");
				else
					AppInfo.LogError(ex, SingletonHolder009.Invoke(), "");
			}
		}

		/// <summary>
		/// Runs four independent validations, two permit names for each of two catalogue ids, so
		/// one failure does not skip the rest. errorShown starts from comparing the interactive
		/// flag, as 0 or 1, with an embedded value. It is then threaded through the calls so the
		/// result of one failure governs how later failures are shown.
		/// </summary>
		private async Task ValidatePermitsAsync(bool interactive)
        {
            bool errorShown = (interactive ? 1 : 0) == EmbeddedDataReader.ReadInt32(5596);

            errorShown = await TryValidateAsync(EntryKind.Primary, StringTable.ReadString(28462), errorShown);
            errorShown = await TryValidateAsync(EntryKind.Primary, StringTable.ReadString(28483), errorShown);
            errorShown = await TryValidateAsync(EntryKind.Secondary, StringTable.ReadString(28462), errorShown);
            await TryValidateAsync(EntryKind.Secondary, StringTable.ReadString(28483), errorShown);
        }
		
		/// <summary>
		/// On success the incoming errorShown is returned unchanged. On failure, the error is
		/// reported only if it is not a connection error and errorShown is false; otherwise it is
		/// logged. errorShown is then reset from an embedded value.
		/// </summary>
		private async Task<bool> TryValidateAsync(Guid catalogueId,string permitName,bool errorShown)
		{
		    try
		    {
		        await AppInfo.CatalogueService.GetOrCreateUcsClient(AppState.UcsEnvironment).ValidatePermitAsync(GetPermit(catalogueId), permitName);
		    }
		    catch(Exception ex)
		    {
				if(!AppInfo.IsConnectionError(ex) && !errorShown)
				    AppInfo.ReportError(ex, StringJoiner.Invoke(JuniperHolder.Invoke(), permitName), "", "");
		        else
		            AppInfo.LogError(ex, StringJoiner.Invoke(PermitMessage.Invoke(), permitName), "");

		        errorShown = EmbeddedDataReader.ReadInt32(5648) != 0;
		    }

		    return errorShown;
		}
		
		/// <summary>
		/// Updates PermitStore for the primary id and then rebuilds catalogues from it. If the
		/// update throws, the rebuild is skipped and the old list stays in use. Errors go through
		/// the same three-way choice as in CheckCatalogueForIdAsync.
		/// </summary>
		public async Task ProcessPermitsAsync(bool interactive)
        {
            try
            {
                if(await AppInfo.CatalogueService.GetOrCreateUcsClient(AppState.UcsEnvironment).UpdatePermitsAsync(PrimaryCatalogueId, PermitStore))
                {
                    DateTime now = StateHolder030.Invoke();
                    AppInfo.DefaultCategory.Log(StringJoiner.Invoke(MessagePrefix.Invoke(), now.ToString(StringTable.ReadString(392), SharedHolder049.Invoke().DateTimeFormat)), (Category)EmbeddedDataReader.ReadInt32(5668), (Priority)EmbeddedDataReader.ReadInt32(5672));
                }

                catalogues = BuildCatalogueList(PrimaryCatalogueId);
            }
            catch(Exception ex)
            {
                bool connectionError = AppInfo.IsConnectionError(ex);

                if(!IsCatalogueAvailable && !connectionError)
                    AppInfo.ReportError(ex, FlintHolder.Invoke(), TemplateEngine.Invoke(), "");
                else if(interactive && !connectionError)
                    AppInfo.ReportError(ex, SingletonHolder1192.Invoke(), StaticInstanceHolder31.Invoke(), "");
                else
                    AppInfo.LogError(ex, SingletonHolder009.Invoke(), "");
            }
        }
		
		/// <summary>
		/// Starts from the list SharedHolder078.Invoke returns. That list comes back without
		/// additions when there are no entries or no entry matches the active product. When the
		/// matching entry has no query, an error is reported and the list likewise comes back
		/// without additions.
		/// </summary>
		private List<CatalogueItem> BuildCatalogueList(Guid catalogueId)
		{
            EntryCollection entries = PermitStore.GetEntries(catalogueId);
            
			List<CatalogueItem> result = SharedHolder078.Invoke();

			if(entries != null)
			{
				List<EntryItem> instances = entries.Instances;

				// Only the first entry whose Item equals the active product is used.
				EntryItem entry = instances.FirstOrDefault(item => item.Item.Equals(AppState.ActiveProduct));

				if(entry != null)
				{
					ResourceQuery query = PermitStore.FindQuery(catalogueId, entry.Item);
					
					if(query == null)
					{
                        Exception error = StaticInstanceHolder20.Invoke(StringTable.ReadString(9229));

						string message = StringTable.ReadString(9310);
						string details = "";

                        // The array's size and slot positions come from embedded values. Fixed
                        // texts are interleaved with the entry item, its description and the store
                        // location, and the result is passed through MetricHolder.Invoke as the
                        // report's last argument.
                        string[] parts = StringArrayFactory.CreateStringArray(EmbeddedDataReader.ReadInt32(2992));
                        parts[EmbeddedDataReader.ReadInt32(2996)] = StringTable.ReadString(9365);
                        parts[EmbeddedDataReader.ReadInt32(3000)] = entry.Item;
                        parts[EmbeddedDataReader.ReadInt32(3004)] = StringTable.ReadString(9446);
                        parts[EmbeddedDataReader.ReadInt32(3008)] = entry.Description;
                        parts[EmbeddedDataReader.ReadInt32(3012)] = StringTable.ReadString(9453);
                        parts[EmbeddedDataReader.ReadInt32(3016)] = PermitStore.Location;
                        parts[EmbeddedDataReader.ReadInt32(3020)] = StringTable.ReadString(9504);
                        AppInfo.ReportError(error, message, details, MetricHolder.Invoke(parts));
					}
					else
					{
                        result.Add(CatalogueItemFactory.Create(catalogueId, query));

						// A second item, under the Secondary id, is added only when
						// SingletonHolder0202.Invoke accepts this catalogue id against Primary.
						if(SingletonHolder0202.Invoke(catalogueId, EntryKind.Primary))
                            result.Add(CatalogueItemFactory.Create(EntryKind.Secondary, PermitStore.FindQuery(catalogueId, entry.Item)));
					}
				}
            }

            return result;
        }

		/// <summary>
		/// A catalogue missing from CatalogueStore is replaced by CatalogueFallback.EmptySource, so
		/// the builder always receives two sources. Secondary is added before primary, and the mode
		/// comes from AppInfo.ReconciliationLevel.
		/// </summary>
		public void SyncCatalogue()
        {
            SpinnerEvent spinnerEvent = eventAggregator.GetEvent<SpinnerEvent>();
            SpinnerMessage message = new SpinnerMessage();
            message.Kind = (SpinnerMessage.SpinnerKind)EmbeddedDataReader.ReadInt32(3024);
            spinnerEvent.Publish(message);

            PageSource primary = CatalogueStore.IsCatalogueAvailable(EntryKind.Primary) ? CatalogueStore.GetSource(EntryKind.Primary) : CatalogueFallback.EmptySource;
            PageSource secondary = CatalogueStore.IsCatalogueAvailable(EntryKind.Secondary) ? CatalogueStore.GetSource(EntryKind.Secondary) : CatalogueFallback.EmptySource;

            ReconciliationBuilder builder = new ReconciliationBuilder(EmbeddedDataReader.ReadInt32(3028) != 0).WithSource(secondary).WithSource(primary).WithMode((ReconciliationMode)AppInfo.ReconciliationLevel);

			foreach(CatalogueItem catalogue in catalogues)
			{
                builder.WithCatalogue(catalogue);
            }

            // The first Build runs before any include or exclude filter is added, so
            // Reconciliation is unfiltered. The same builder is then extended and built again to
            // produce ReconciliationAll.
            Reconciliation = builder.Build();

            FeatureShape highlight = AppInfo.Settings.HighlightBrush;
            EmptyResult accent = AppInfo.Settings.AccentBrush;

            // Include filters apply only when the highlight has a shape, and accent includes are
            // added only inside that case. Accent excludes apply whatever the highlight is.
            if(highlight.Kind != ShapeKind.None)
			{
                builder.Include(ChartFilter.Combine(highlight.Parts.Select(ChartFilter.FromPart).ToArray()));

				if(accent.Includes.Any())
                    builder.Include(ChartFilter.Combine(accent.Includes.Select(ChartFilter.FromCode).ToArray()));
			}

			if(accent.Excludes.Any())
                builder.Exclude(ChartFilter.Combine(accent.Excludes.Select(ChartFilter.FromCode).ToArray()));

            ReconciliationAll = builder.Build();
		}

		/// <summary>
		/// Returns the issue date of the primary catalogue, or null when none is stored. This is
		/// unlike CatalogueChecked, which holds the local time of the last request.
		/// </summary>
		public DateTime? CatalogueCheckedOn
        {
            get
            {
				if(CatalogueStore.IsCatalogueAvailable(PrimaryCatalogueId))
					return CatalogueStore.GetSource(PrimaryCatalogueId).IssueDate;

                return null;
			}
		}

        public DateTime CatalogueChecked
        {
			get { return catalogueChecked; }
			set { catalogueChecked = value; }
		}
		/// <summary>
		/// The catch blocks use this to pick which error text to report.
		/// </summary>
		public bool IsCatalogueAvailable
		{
			get { return CatalogueStore.IsCatalogueAvailable(PrimaryCatalogueId); }
		}
		
		public ReconciliationSet Reconciliation
		{
			get { return reconciliation; }
			set { reconciliation = value; }
		}
		public ReconciliationSet ReconciliationAll
		{
			get { return reconciliationAll; }
			set { reconciliationAll = value; }
		}

		public CatalogueStore CatalogueStore
		{
			get { return catalogueStore; }
			private set { catalogueStore = value; }
		}
		public PermitStore PermitStore
		{
			get { return permitStore; }
			private set { permitStore = value; }
		}

		/// <summary>
		/// This handler is async void, so an exception escaping it would not reach any caller, and
		/// the catch covers the whole await. Only a true payload starts a check, and the
		/// interactive flag is read from an embedded value.
		/// </summary>
		private async void OnCatalogueRequested(bool requested)
		{
			if(!requested)
				return;

			try
			{
				await CheckCatalogueAndPermitsAsync(EmbeddedDataReader.ReadInt32(5684) != 0);
			}
			catch(Exception ex)
			{
				if(!AppInfo.IsConnectionError(ex))
					AppInfo.ReportError(ex, RefreshErrorText.GetText(), "", "");
			}
		}
	}
}
