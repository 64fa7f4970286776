namespace Zalvedor.Core.Const
{
    /// <summary>
    /// Date formats of the chart exchange files.
    /// </summary>
    public static class DateTime
    {
        public const string Format_yyyyMMdd = "yyyyMMdd";
    }
}
