using Zalvedor.Core.Geo;

namespace App
{
    public enum HandleBusyIndicator
    {
        HideBusyIndicator,
        ShowAirspaceManagerBusyIndicator,
        ShowCompressionManagerBusyIndicator,
        ShowDocumentManagerBusyIndicator,
        ShowEntityManagerBusyIndicator,
        ShowInitializeToolsBusyIndicator,
        ShowPermitManagerBusyIndicator,
        ShowRouteManagerBusyIndicator
    }

    /// <summary>
    /// Publishers set Kind, subscribers read State or Indicator: all name the one spinner value.
    /// </summary>
    public sealed class SpinnerMessage
    {
        public enum SpinnerKind
        {
            Hide,
            Show,
            Stopped
        }

        public enum SpinnerState
        {
            Hide,
            Show,
            Stopped,
            // Other names the view models use for the same states.
            Started = Show,
            Shown = Show
        }

        public SpinnerKind Kind { get; set; }

        public SpinnerState State
        {
            get { return (SpinnerState)Kind; }
            set { Kind = (SpinnerKind)value; }
        }

        public HandleBusyIndicator Indicator
        {
            get { return (HandleBusyIndicator)Kind; }
        }

        public bool IsInteractive { get; set; }

        /// <summary>IsInteractive, under the name the chart view reads.</summary>
        public bool IsActive
        {
            get { return IsInteractive; }
        }
    }

    /// <summary>
    /// One import status value, read back through the enum each subscriber uses; all four enums
    /// share one numbering.
    /// </summary>
    public sealed class ImportStatusPayload
    {
        public enum Kind
        {
            None,
            Started,
            Importing,
            Completed,
            Failed,
            Cancelled
        }

        public enum ImportStatus
        {
            None,
            Started,
            Importing,
            Completed,
            Failed,
            Cancelled
        }

        public enum ImportState
        {
            None,
            Started,
            Importing,
            Finished,
            Failed,
            Cancelled,
            Completed = Finished
        }

        public enum ImportStage
        {
            None,
            Started,
            Importing,
            Finished,
            Failed,
            Cancelled
        }

        private readonly int value;

        public ImportStatusPayload(Kind kind)
        {
            value = (int)kind;
        }

        public ImportStatusPayload(ImportStatus status)
        {
            value = (int)status;
        }

        public ImportState State
        {
            get { return (ImportState)value; }
        }

        public ImportStage Stage
        {
            get { return (ImportStage)value; }
        }

        /// <summary>State, under the name the route planner reads.</summary>
        public ImportState Status
        {
            get { return State; }
        }
    }

    public sealed class StatusMessage
    {
        public enum StatusKind
        {
            None,
            Changed
        }

        public StatusMessage(StatusKind kind)
        {
            Kind = kind;
        }

        public StatusKind Kind { get; private set; }

        public string Title { get; set; }

        public string Text { get; set; }

        public string Severity { get; set; }
    }

    /// <summary>
    /// A change of the message log: publishers set Cleared, Reloaded, Item and IsNew, subscribers
    /// read them as IsCleared, IsReload, Report and IsError.
    /// </summary>
    public sealed class LogChange
    {
        public bool Cleared { get; set; }

        public bool Reloaded { get; set; }

        public StatusReport Item { get; set; }

        public bool IsNew { get; set; }

        public bool IsCleared
        {
            get { return Cleared; }
        }

        public bool IsReload
        {
            get { return Reloaded; }
        }

        public StatusReport Report
        {
            get { return Item; }
        }

        public bool IsError
        {
            get { return IsNew; }
        }
    }

    public sealed class PageChange
    {
        public PageChange(ShapeKind kind, bool refresh)
        {
            Kind = kind;
            Refresh = refresh;
        }

        public ShapeKind Kind { get; private set; }

        public bool Refresh { get; private set; }
    }

    public sealed class RegionChange
    {
        public RegionChange(CylRect region, bool hasChanged)
        {
            Region = region;
            HasChanged = hasChanged;
        }

        public CylRect Region { get; private set; }

        public bool HasChanged { get; private set; }
    }

    public sealed class SelectionAreaChangedMessage
    {
        public bool HasChanged { get; set; }

        public ShapeKind RequestType { get; set; }
    }

    public sealed class RecordReceivedMessage
    {
        public Record Record { get; set; }
    }

    public sealed class RedrawRequestMessage
    {
    }

    public sealed class SpeedData
    {
    }
}
