/*
 * Adapts CefSharp load events to IBrowserLoadHandler, passing only plain values and dropping the
 * browser and frame objects.
 */
using System.Windows;
using CefSharp;
using CefSharp.Wpf;
using OutOfProcessBrowser.CrossProcesses;

namespace OutOfProcessBrowser.RunInEnclaveProcess.Handlers
{
    internal class LoadHandler : ILoadHandler
    {
        public LoadHandler(IBrowserLoadHandler browserLoadHandler)
        {
            BrowserLoadHandler = browserLoadHandler;
        }

        private IBrowserLoadHandler BrowserLoadHandler { get; }

        /// <summary>
        /// Load-end events are ignored; callers see completion through OnLoadingStateChange(false).
        /// </summary>
        public void OnFrameLoadEnd(IWebBrowser chromiumWebBrowser, FrameLoadEndEventArgs frameLoadEndArgs)
        {
        }

        /// <summary>
        /// CEF raises this for every frame, sub-frames included, and no frame details are passed
        /// on.
        /// </summary>
        public void OnFrameLoadStart(IWebBrowser chromiumWebBrowser, FrameLoadStartEventArgs frameLoadStartArgs)
        {
            BrowserLoadHandler?.OnFrameLoadStart();
        }

        public void OnLoadError(IWebBrowser chromiumWebBrowser, LoadErrorEventArgs loadErrorArgs)
        {
            // A null argument object yields a null URL, null text and error code 0; otherwise the
            // CefErrorCode value is cast to its int.
            BrowserLoadHandler?.OnLoadFailed(loadErrorArgs?.FailedUrl, (int)(loadErrorArgs?.ErrorCode ?? 0), loadErrorArgs?.ErrorText);
        }

        public void OnLoadingStateChange(IWebBrowser chromiumWebBrowser, LoadingStateChangedEventArgs loadingStateChangedArgs)
        {
            BrowserLoadHandler?.OnLoadingStateChange(loadingStateChangedArgs?.IsLoading ?? false);
        }
    }
}
