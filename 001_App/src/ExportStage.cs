/*
 * Numbers the stages of a download and the export that follows it, ending in completion,
 * cancellation or failure.
 */
namespace App {
	public enum ExportStage {
		DownloadProgress = 0,
		DownloadFinalCheck = 1,
		DownloadComplete = 2,
		DownloadCancelled = 3,
		DownloadBeforeExport = 4,
		ExportFolder = 5,
		ExportProgress = 6,
		ExportComplete = 7,
		ExportFailed = 8,
		// The names the view models use for the same stages.
		Downloading = DownloadProgress,
		Updating = DownloadFinalCheck,
		Completed = DownloadComplete,
		Cancelled = DownloadCancelled,
		NoExportRequired = DownloadBeforeExport,
		/// <summary>
		/// Running and Exporting both equal ExportProgress, so comparisons cannot tell them apart.
		/// </summary>
		Running = ExportProgress,
		Exporting = ExportProgress,
		ExchangeSetComplete = ExportComplete,
		Failed = ExportFailed,
	}
}
