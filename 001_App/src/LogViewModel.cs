/*
 * Keeps the state of the user-message panel and fills its FlowDocument from reports published
 * through the event aggregator. Item changes arrive on the UI thread and do one of three things:
 * reload every report, reset the document to a placeholder, or insert one report before the last
 * block. Error reports force the panel open. The panel's visibility and width are written to
 * AppSettings when they change. LogDocument must be set before an item change arrives, since that
 * handler writes into the document.
 */
using log4net.Core;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.Mvvm;
using Microsoft.Practices.Prism.PubSubEvents;
using System;
using System.IO;
using System.Linq;
using System.Windows.Documents;
using System.Diagnostics;
using log4net;
using log4net.Appender;
using log4net.Repository.Hierarchy;
using System.Windows.Navigation;

namespace App
{
	public sealed class LogViewModel : BindableBase
	{
		/// <summary>The instance the main window made; App2 hands it on.</summary>
		public static LogViewModel Current { get; set; }

		private int _windowWidth;
		private bool _isVisible;
		private FlowDocument _loggingEvents;
		/// <summary>
		/// Prism subscriptions hold delegates weakly by default, so these fields keep the handlers
		/// alive as long as this view model.
		/// </summary>
		private Action<bool> _visibilityChanged;
		private Action<LogChange> _logChanged;
		/// <summary>
		/// Set when the placeholder is written, so the next item change removes it before adding
		/// reports.
		/// </summary>
		private bool _clearOnNextChange;

		public LogViewModel()
		{
			OnHideDialog = new DelegateCommand(() => UserMessages_IsVisible = false);
			OnClearMessages = new DelegateCommand(ClearMessages);
			OnExceptionLog = new DelegateCommand(OpenLogFile);
			_visibilityChanged = OnVisibilityChanged;
			_logChanged = OnDocumentChanged;
			AppInfo.EventAggregator.GetEvent<ItemsChangedEvent>().Subscribe(_logChanged, ThreadOption.UIThread);
			AppInfo.EventAggregator.GetEvent<UserMessagesClicked>().Subscribe(_visibilityChanged, ThreadOption.UIThread);
			UserMessages_IsVisible = AppSettings.ShowUserMessages;
			_windowWidth = AppSettings.LogWindowWidth;
		}


		public DelegateCommand OnHideDialog { get; set; }

		public DelegateCommand OnClearMessages { get; set; }

		public DelegateCommand OnExceptionLog { get; set; }

		internal FlowDocument LogDocument
		{
			get { return _loggingEvents; }
			set { _loggingEvents = value; OnDocumentChanged(); }
		}

		public int WindowWidth
		{
			get { return _windowWidth; }
			set
			{
				if (_windowWidth != value)
				{
					// Only a new value is saved, and no change notification is raised.
					AppSettings.LogWindowWidth = _windowWidth = value;
				}
			}
		}

		public bool UserMessages_IsVisible
		{
			get { return _isVisible; }
			set
			{
				if (_isVisible != value)
				{
					SetProperty(ref _isVisible, value);
					AppSettings.ShowUserMessages = value;
				}
			}
		}


		public void ClearMessages()
		{
			AppLogger.Messenger.ClearMessages();
		}

		public void OpenLogFile()
		{
			// The path comes from the first FileAppender on the root logger. With none, nothing
			// opens.
			var fileAppender = ((Hierarchy)LogManager.GetRepository()).Root.Appenders.OfType<FileAppender>().FirstOrDefault();
			var logFileName = fileAppender != null ? fileAppender.File : string.Empty;
			if (!string.IsNullOrEmpty(logFileName))
			{
				// A log file is no program: the shell opens it with the program it is registered to.
				Process.Start(new ProcessStartInfo(logFileName) { UseShellExecute = true });
			}
		}

		private void AddEventToDoc(StatusReport logEvent)
		{
			Paragraph day = GetParagraph(logEvent);
			// Reports go before the last block, not after it: with blocks A and B, a new report
			// lands between them.
			if (this.LogDocument.Blocks.Count <= 0)
			{
				this.LogDocument.Blocks.Add(day);
				return;
			}
			this.LogDocument.Blocks.InsertBefore(this.LogDocument.Blocks.LastBlock, day);
		}

		private Paragraph GetParagraph(StatusReport logEvent)
		{
			Paragraph paragraph = new Paragraph();
			paragraph.Inlines.Add(new Bold(new Run(logEvent.Title)));
			paragraph.Inlines.Add(new LineBreak());
			paragraph.Inlines.Add(new Run(logEvent.Message));
			if (!string.IsNullOrEmpty(logEvent.FilePath))
			{
				// A path the Uri constructor rejects throws here. The error is logged and the
				// paragraph is kept, including the line break added before the link.
				try
				{
					paragraph.Inlines.Add(new LineBreak());
					Hyperlink navigateUri = new Hyperlink(new Run(logEvent.FilePath));
					navigateUri.NavigateUri = new Uri(logEvent.FilePath);
					navigateUri.RequestNavigate += LogHyperlink_OnRequestNavigate;
					paragraph.Inlines.Add(navigateUri);
				}
				catch(Exception ex)
				{
					AppLogger.LogException(ex, "", "");
				}
			}
			return paragraph;
		}

		private void LogHyperlink_OnRequestNavigate(object sender, RequestNavigateEventArgs e)
		{
			Process.Start(new ProcessStartInfo(e.Uri.AbsoluteUri) { UseShellExecute = true });
			e.Handled = true;
		}

		private void OnDocumentChanged()
		{
			this.LogDocument.Blocks.Clear();
			Paragraph paragraph = new Paragraph();
			paragraph.Inlines.Add(new Run("Some items have no coordinates."));
			this.LogDocument.Blocks.Add(paragraph);
			_clearOnNextChange = true;
		}

		private void OnVisibilityChanged(bool isVisible)
		{
			if (!isVisible)
			{
				UserMessages_IsVisible = false;
				return;
			}
			// A true message toggles the panel, while false always hides it.
			UserMessages_IsVisible = !UserMessages_IsVisible;
		}

		private void OnDocumentChanged(LogChange change)
		{
			if (_clearOnNextChange)
			{
				this.LogDocument.Blocks.Clear();
				_clearOnNextChange = false;
			}

			// A reload appends every stored report without clearing, unless the placeholder flag
			// is set.
			if (change.IsReload)
			{
				foreach (StatusReport loggingEvent in AppLogger.Messenger.Reports)
				{
					AddEventToDoc(loggingEvent);
				}
			}
			else
			{
				if (change.IsCleared)
				{
					// A clear resets to the placeholder and adds no report.
					OnDocumentChanged();
					return;
				}
				AddEventToDoc(change.Report);
				if (change.IsError)
				{
					UserMessages_IsVisible = true;
				}
			}
		}
	}
}
