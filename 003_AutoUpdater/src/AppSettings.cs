/*
 * Mutable settings holder: three independent flags and one NewsItem, all settable without
 * validation.
 */
using Microsoft.Practices.Prism.PubSubEvents;

namespace AutoUpdater
{
    public sealed class AppSettings
    {
        public bool IsFullLoad { get; set; }
        public bool LogCleared { get; set; }
        public bool ShowWindow { get; set; }
        public NewsItem MessageLogged { get; set; }

    }

}
