using System;

namespace App
{
    /// <summary>A failure written to the log: the exception with its title and details.</summary>
    internal sealed class UpgradeMessageEventArgs : EventArgs
    {
        public UpgradeMessageEventArgs(Exception exception, string title, string details)
        {
            Exception = exception;
            Title = title;
            Details = details;
        }

        public Exception Exception { get; private set; }

        public string Title { get; private set; }

        public string Details { get; private set; }

        public override string ToString()
        {
            return string.Concat(Title, Environment.NewLine, Details, Environment.NewLine, Lanbezo.Core.Exceptions.ExceptionFormatter.FormatDisplayMessage(Exception));
        }
    }
}
