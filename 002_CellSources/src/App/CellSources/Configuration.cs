namespace App.CellSources
{
    /// <summary>
    /// Element names and date format of the cache index file.
    /// </summary>
    internal sealed class Configuration
    {
        public static Configuration Current { get; } = new Configuration();

        public string CatalogRootName => "CellCache";

        public string LastUpdatedTag => "LastUpdated";

        public string LastRegeneratedTag => "LastRegenerated";

        public string ExchangeSetFormatString => "yyyy-MM-ddTHH:mm:ssZ";

        public string ChartListTag => "Charts";

        public string ChartEntryTag => "Chart";

        public string CodeTag => "Code";

        public string CountryCodeTag => "CountryCode";

        public string EditionListTag => "Editions";

        public string EditionTag => "Edition";

        public string UpdateNumberTag => "UpdateNumber";

        public string EditionCodeTag => "EditionNumber";

        public string StatusTag => "Status";

        public string SourceTag => "Source";

        public string DateTag => "Date";
    }
}
