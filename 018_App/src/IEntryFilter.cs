namespace App
{
    /// <summary>
    /// Decides whether a catalogue entry is taken into a report.
    /// </summary>
    public interface IEntryFilter
    {
        bool Matches(IMetric metric);
    }
}
