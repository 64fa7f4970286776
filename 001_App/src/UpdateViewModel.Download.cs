/*
 * Downloads an update file over HTTP into a local path, resuming from the bytes already on disk
 * through a Range request and reporting progress in kilobytes to the bound progress bar.
 * DownloadUpdateAsync loops at most twice. It restarts from zero once when the server rejects the
 * requested range, and appends to or overwrites the file depending on whether the answer is
 * partial. FileSize, set elsewhere in the class, serves as the fallback bar maximum and the final
 * bar value.
 */
namespace App {

  using System;
  using System.IO;
  using System.Net.Http;
  using System.Net.Http.Handlers;
  using System.Net.Http.Headers;
  using System.Threading;
  using System.Threading.Tasks;
  using Microsoft.Practices.Prism.Mvvm;

  public sealed partial class UpdateViewModel    : BindableBase    {
    /// <summary>
    /// lastBytesRead is the length of the partial file already on disk. It is zero for a fresh
    /// download, in which case no Range header is sent.
    /// </summary>
    private async Task DownloadUpdateAsync(string url, string fileName, long lastBytesRead, CancellationToken token) {
      try {
        bool downloadExpired = false;
        // The loop repeats only after a first 416 answer. If a second 416 arrives in a row, it
        // falls through to EnsureSuccessStatusCode, which throws.
        do {
          // Each pass builds a new handler and client, so the progress subscription below never
          // carries over from a discarded attempt.
          ProgressMessageHandler progress = new ProgressMessageHandler(new HttpClientHandler());
          using(HttpClient client = new HttpClient(progress)) {
            HttpRequestMessage request = new HttpRequestMessage(HttpMethod.Get, url);
            if(lastBytesRead > 0) {
              request.Headers.Range = new RangeHeaderValue(lastBytesRead, null);
              request.Headers.Add("DownloadStart", lastBytesRead.ToString());
              request.Headers.Add("DownloadEnd", string.Empty);
            }
            // Progress adds the bytes already held, so a resumed download starts mid-bar. For
            // example, 2048 bytes on disk plus 1024 transferred gives 3 on the bar.
            EventHandler<HttpProgressEventArgs> handler = (sender, e) => this.DownloadProgressBarUpdate(lastBytesRead + e.BytesTransferred);
            progress.HttpReceiveProgress += handler;
            // ResponseHeadersRead lets the body stream during CopyToAsync, so progress events fire
            // while copying. Resuming on the captured context keeps the property setters on the
            // calling thread.
            HttpResponseMessage response = await client.SendAsync(request, HttpCompletionOption.ResponseHeadersRead, token).ConfigureAwait(true);
            if(response.StatusCode == System.Net.HttpStatusCode.RequestedRangeNotSatisfiable) {
              // A rejected range means the partial file no longer fits the server's file. It is
              // deleted and the loop retries once from zero without a Range header.
              File.Delete(fileName);
              if(!downloadExpired) {
                lastBytesRead = 0;
                downloadExpired = true;
                continue;
              }
            }
            downloadExpired = false;
            response.EnsureSuccessStatusCode();
            // The bar counts kilobytes, as DownloadProgressBarUpdate does: the part held plus the length the answer reports, else the check's size.
            long? remaining = response.Content.Headers.ContentLength;
            this.DownloadProgressMax = remaining.HasValue ? (lastBytesRead + remaining.Value) / 1024 : this.FileSize;
            using(Stream contentStream = await response.Content.ReadAsStreamAsync()) {
              using(FileStream stream = File.OpenWrite(fileName)) {
                // A plain 200 answer ignored the range, so the file is truncated and rewritten. A
                // 206 answer appends, because File.OpenWrite does not truncate and starts at
                // position 0.
                if(response.StatusCode != System.Net.HttpStatusCode.PartialContent) stream.SetLength(0);
                long bytesRead = stream.Seek(0, SeekOrigin.End);
                await contentStream.CopyToAsync(stream, 4096, token);
              }
            }
            // After the copy the bar value is set to FileSize, whatever the copied length was.
            this.DownloadProgressValue = this.FileSize;
          }
        } while(downloadExpired);
      }
      catch(OperationCanceledException) {
        // Cancellation propagates to DownloadAndVerifyAsync, which ends it silently and keeps the
        // partial file for a later resume.
        throw;
      }
    }

    private void DownloadProgressBarUpdate(long actualSizeDownloaded) {
      // Integer division truncates, so 1500 bytes shows as 1.
      this.DownloadProgressValue = actualSizeDownloaded / 1024;
    }
  
    private long _FileSize;

    /// <summary>
    /// FileSize is written by ShowUpdateStatus before any download starts.
    /// </summary>
    public long FileSize {
      get => this._FileSize;
      set => this._FileSize = value;
    }

    /// <summary>An update download is running while its progress bar is shown.</summary>
    public bool UpdateIsRunning() {
      // This stays true from OnDownload until DownloadAndVerifyAsync's finally block clears it.
      return this.DownloadProgressVisible;
    }
  }
}
