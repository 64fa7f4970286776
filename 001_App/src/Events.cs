using Microsoft.Practices.Prism.PubSubEvents;

namespace App
{
    // The program's Prism events; each carries the payload its publishers and subscribers use.

    public sealed class AdviceEvent : PubSubEvent<bool> { }

    public sealed class CatalogueIsLoadedEvent : PubSubEvent<bool> { }

    public sealed class ChartHoldingsClicked : PubSubEvent<bool> { }

    public sealed class ChartSelectionEvent : PubSubEvent<bool> { }

    public sealed class CurrentEvent : PubSubEvent<bool> { }

    public sealed class DepthEvent : PubSubEvent<bool> { }

    public sealed class GlobalSettingsChanged : PubSubEvent<bool> { }

    public sealed class ImportStatusEvent : PubSubEvent<ImportStatusPayload> { }

    public sealed class IsChartStorageReady : PubSubEvent<bool> { }

    public sealed class ItemsChangedEvent : PubSubEvent<LogChange> { }

    public sealed class PageChangedEvent : PubSubEvent<PageChange> { }

    public sealed class PageLoadedEvent : PubSubEvent<string> { }

    public sealed class ProcessingStateChangedEvent : PubSubEvent<bool> { }

    public sealed class ProgressChangedEvent : PubSubEvent<double> { }

    public sealed class RecordReceivedEvent : PubSubEvent<RecordReceivedMessage> { }

    public sealed class RedrawRequestEvent : PubSubEvent<RedrawRequestMessage> { }

    public sealed class RefreshAvailableListCompletedEvent : PubSubEvent<bool> { }

    public sealed class RefreshEvent : PubSubEvent<StatusMessage> { }

    public sealed class RegionChangedEvent : PubSubEvent<RegionChange> { }

    public sealed class ResetCatalogueEvent : PubSubEvent<bool> { }

    public sealed class SelectionAreaChangedEvent : PubSubEvent<SelectionAreaChangedMessage> { }

    public sealed class SettingsChangedEvent : PubSubEvent<StatusMessage> { }

    public sealed class SpeedEvent : PubSubEvent<SpeedData> { }

    public sealed class SpinnerEvent : PubSubEvent<SpinnerMessage> { }

    public sealed class UserMessagesClicked : PubSubEvent<bool> { }

    public sealed class WindEvent : PubSubEvent<bool> { }

    public sealed class busyEvent : PubSubEvent<bool> { }
}
