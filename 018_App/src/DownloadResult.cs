namespace App {
	/// <summary>
	/// Result object for async download
	/// </summary>
	public sealed class DownloadResult {
		/// <summary>
		/// True if download was successfull
		/// </summary>
		public bool Success {
			get; set;
		}

		/// <summary>
		/// Download path of the catalog
		/// </summary>
        public string DownloadPath {
            get; set;
        }

		/// <summary>
		/// How the download ended
		/// </summary>
		public ResultKind Kind {
			get; set;
		}

		/// <summary>
		/// The reason of a failed download
		/// </summary>
		public string Message {
			get; set;
		}

		public enum ResultKind {
			Succeeded,
			Failed,
			Unavailable
		}

		/// <summary>
		/// Empty result
		/// </summary>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Design","CA1724")]
		public static readonly DownloadResult Empty = new DownloadResult();
	}
}
