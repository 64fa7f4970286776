/*
 * Bundles an exception with three optional strings (the activity underway, advice, and technical
 * detail) plus a message copied from the exception at construction. Properties are publicly
 * readable but settable only inside this assembly.
 */
using System;

namespace AutoUpdater
{
    public sealed class ErrorReport
    {
        #region Private properties
        private Exception _exception;
        #endregion

        #region Public properties
        public Exception Exception
        {
            get => _exception;
            // Internal setters let code in this assembly amend a report after construction, while
            // outside callers see it as read-only.
            internal set => _exception = value;
        }
        #endregion

        #region Private properties
        private string _activity;
        #endregion

        #region Public properties
        public string Activity
        {
            get => _activity;
            internal set => _activity = value;
        }
        #endregion

        #region Private properties
        private string _advice;
        #endregion

        #region Public properties
        public string Advice
        {
            get => _advice;
            internal set => _advice = value;
        }
        #endregion

        #region Private properties
        private string _technicalMessage;
        #endregion

        #region Public properties
        public string TechnicalMessage
        {
            get => _technicalMessage;
            internal set => _technicalMessage = value;
        }
        #endregion

        #region Private properties
        private string _message;
        #endregion

        #region Public properties
        public string Message
        {
            get => _message;
            internal set => _message = value;
        }
        #endregion

        #region Constructors

        /// <summary>
        /// The exception must be non-null because its Message is read below. Omitted strings
        /// default to empty rather than null.
        /// </summary>
        public ErrorReport(Exception exception, string activity = "", string advice = "", string technicalMessage = "")
        {
            Exception = exception;
            Activity = activity;
            Advice = advice;
            TechnicalMessage = technicalMessage;
            // Message is copied once here, so replacing Exception later through its internal
            // setter does not update it.
            Message = exception.Message;
        }

        #endregion
    }
}
