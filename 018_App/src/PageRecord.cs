namespace App
{
    /// <summary>
    /// One cell row of a load-list file.
    /// </summary>
    internal sealed class PageRecord
    {
        public string Title { get; set; }
        public string Author { get; set; }
        public string Key { get; set; }
        public string Slug { get; set; }
        public string Summary { get; set; }
        public string Body { get; set; }
        public string Category { get; set; }
        public string Url { get; set; }
        public string Tags { get; set; }
        public bool IsPublished { get; set; }
        public string Description { get; set; }
        public string Footer { get; set; }
    }
}
