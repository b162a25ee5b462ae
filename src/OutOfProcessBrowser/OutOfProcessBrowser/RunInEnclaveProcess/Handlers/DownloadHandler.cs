/*
 * Starts every download that arrives with a live callback by showing the save dialog, and
 * otherwise defers to an optional wrapped handler.
 */
using CefSharp;
using CefSharp.Wpf;

namespace OutOfProcessBrowser.RunInEnclaveProcess.Handlers
{
    internal class DownloadHandler : IDownloadHandler
    {
        public DownloadHandler(IDownloadHandler baseDownloadHandler)
        {
            BaseDownloadHandler = baseDownloadHandler;
        }

        private IDownloadHandler BaseDownloadHandler { get; }

        /// <summary>
        /// A null or already disposed callback cannot be continued, so it goes to the wrapped
        /// handler. Otherwise the empty path with showDialog true lets the user pick the location,
        /// and the callback is disposed right after.
        /// </summary>
        public void OnBeforeDownload(IBrowser browser, DownloadItem downloadItem, IBeforeDownloadCallback callback)
        {
            if (callback == null)
            {
                BaseDownloadHandler?.OnBeforeDownload(browser, downloadItem, null);
                return;
            }

            if (callback.IsDisposed)
            {
                BaseDownloadHandler?.OnBeforeDownload(browser, downloadItem, callback);
                return;
            }

            using (callback)
            {
                callback.Continue(string.Empty, true);
            }
        }

        public void OnDownloadUpdated(IBrowser browser, DownloadItem downloadItem, IDownloadItemCallback callback)
        {
            BaseDownloadHandler?.OnDownloadUpdated(browser, downloadItem, callback);
        }
    }
}
