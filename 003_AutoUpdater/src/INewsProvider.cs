/*
 * Contract for a refreshable, clearable news list whose items can be marked read.
 */
using System.Collections.Generic;

namespace AutoUpdater
{
    public interface INewsProvider
    {
        void Refresh();
        IEnumerable<NewsItem> NewsItems { get; }
        void Clear();
        void MarkAsRead(NewsItem newsItem, bool persist = false);
    }
}
