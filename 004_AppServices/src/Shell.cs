using System.Collections.Generic;
using AutoUpdater;
using Lanbezo.Core;
using Microsoft.Practices.Prism.Logging;

namespace App.Services
{
    /// <summary>
    /// What the services hand to the program's shell: the user messages and the logger.
    /// </summary>
    internal static class Shell
    {
        internal static MessageList Messages { get; } = new MessageList();

        internal static ILoggerFacade Logger
        {
            get { return CoreServices.Logger; }
        }
    }

    /// <summary>
    /// User messages in the order received, each marked read or unread.
    /// </summary>
    internal sealed class MessageList
    {
        private readonly List<NewsItem> items = new List<NewsItem>();
        private readonly HashSet<int> read = new HashSet<int>();

        internal void Add(NewsItem message, bool isRead)
        {
            lock (items)
            {
                items.Add(message);
                if (isRead)
                {
                    read.Add(message.Id);
                }
            }
        }
    }
}
