namespace App
{
    /// <summary>
    /// Status of a chart in a catalogue, parsed from the chart element's status text. The status
    /// names are not known from the tree, so only numeric status texts parse.
    /// </summary>
    public enum ChartStatusCode
    {
    }
}
