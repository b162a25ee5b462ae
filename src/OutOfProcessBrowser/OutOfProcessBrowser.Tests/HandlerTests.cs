/*
 * Checks the four CefSharp handler adapters against one Recorder that plays every other party.
 * Each test drives a handler with CefSharp-style callbacks, then compares the ordered log in
 * Recorder.Calls with what should have reached the wrapped handler, the browser, the menu model or
 * the download callback. A handler built with null in place of its wrapped object must get through
 * the same calls without throwing, and the tests check that simply by making the calls. xUnit
 * makes a new HandlerTests for each test, so each test starts with a new Recorder and an empty
 * log.
 */
using System.Collections.Generic;
using CefSharp;
using IBrowserLoadHandler = OutOfProcessBrowser.CrossProcesses.IBrowserLoadHandler;
using OutOfProcessBrowser.RunInEnclaveProcess.Handlers;
using Xunit;

namespace OutOfProcessBrowser.Tests
{
    public class HandlerTests
    {
        /// <summary>
        /// One instance fills every role in a test, so entries from the browser, the menu model and
        /// the wrapped handler interleave in a single log in call order.
        /// </summary>
        private Recorder Recorder { get; } = new Recorder();

        [Fact]
        public void LoadEventsReachTheCallersLoadHandler()
        {
            var handler = new LoadHandler(Recorder);

            handler.OnFrameLoadStart(Recorder, new FrameLoadStartEventArgs());
            handler.OnLoadingStateChange(Recorder, new LoadingStateChangedEventArgs(true));
            handler.OnLoadingStateChange(Recorder, new LoadingStateChangedEventArgs(false));
            // The error code is a raw cast, and the expected entry shows it reaching OnLoadFailed
            // as the integer -105, with the URL and text unchanged.
            handler.OnLoadError(Recorder, new LoadErrorEventArgs("http://unknown.invalid/", (CefErrorCode)(-105), "ERR_NAME_NOT_RESOLVED"));

            Assert.Equal(new[] { "OnFrameLoadStart", "OnLoadingStateChange True", "OnLoadingStateChange False", "OnLoadFailed http://unknown.invalid/ -105 ERR_NAME_NOT_RESOLVED" }, Recorder.Calls);

            // No assertions follow: these calls pass if the handler drops events quietly when it
            // has no caller handler.
            var withoutCaller = new LoadHandler(null);
            withoutCaller.OnFrameLoadStart(Recorder, new FrameLoadStartEventArgs());
            withoutCaller.OnLoadingStateChange(Recorder, new LoadingStateChangedEventArgs(true));
            withoutCaller.OnLoadError(Recorder, new LoadErrorEventArgs("http://unknown.invalid/", (CefErrorCode)(-105), "ERR_NAME_NOT_RESOLVED"));
        }

        [Fact]
        public void ContextMenuIsEmptiedAndOtherCallsGoToTheWrappedHandler()
        {
            var handler = new ContextMenuHandler(Recorder);

            // With a model, the menu is emptied through IMenuModel.Clear. The wrapped handler's
            // OnBeforeContextMenu is not called, since the expected log has "Clear" but no
            // "OnBeforeContextMenu".
            handler.OnBeforeContextMenu(Recorder, null, null, null, Recorder);
            // A null model must not throw and adds nothing to the log.
            handler.OnBeforeContextMenu(Recorder, null, null, null, null);
            // Recorder answers true from every bool method, so true here shows the wrapped
            // handler's result being passed back.
            Assert.True(handler.OnContextMenuCommand(Recorder, null, null, null, default(CefMenuCommand), default(CefEventFlags)));
            handler.OnContextMenuDismissed(Recorder, null, null);
            Assert.True(handler.RunContextMenu(Recorder, null, null, null, Recorder, null));

            Assert.Equal(new[] { "Clear", "OnContextMenuCommand", "OnContextMenuDismissed", "RunContextMenu" }, Recorder.Calls);

            var withoutWrapped = new ContextMenuHandler(null);
            // With no wrapped handler, both bool calls give false instead.
            Assert.False(withoutWrapped.OnContextMenuCommand(Recorder, null, null, null, default(CefMenuCommand), default(CefEventFlags)));
            Assert.False(withoutWrapped.RunContextMenu(Recorder, null, null, null, Recorder, null));
            withoutWrapped.OnContextMenuDismissed(Recorder, null, null);
        }

        [Fact]
        public void PopupLoadsInTheSameBrowserAndOtherCallsGoToTheWrappedHandler()
        {
            var handler = new LifeSpanHandler(Recorder);
            var noJavascriptAccess = false;

            // The handler returns true and leaves newBrowser null. The expected log shows the
            // target URL loaded into the calling browser, while the wrapped handler's
            // OnBeforePopup is never reached.
            Assert.True(handler.OnBeforePopup(Recorder, null, null, "http://popup.invalid/", "_blank", default(WindowOpenDisposition), true, null, null, null, ref noJavascriptAccess, out var newBrowser));
            Assert.Null(newBrowser);
            Assert.True(handler.DoClose(Recorder, null));
            handler.OnAfterCreated(Recorder, null);
            handler.OnBeforeClose(Recorder, null);

            Assert.Equal(new[] { "Load http://popup.invalid/", "DoClose", "OnAfterCreated", "OnBeforeClose" }, Recorder.Calls);
        }

        [Fact]
        public void DownloadContinuesWithTheSaveDialogUnlessTheCallbackIsGone()
        {
            var handler = new DownloadHandler(Recorder);

            handler.OnBeforeDownload(null, new DownloadItem(), Recorder);
            // This marks the callback as gone; Recorder.Dispose only logs and does not set this
            // flag, so it changes only here.
            Recorder.IsDisposed = true;
            handler.OnBeforeDownload(null, new DownloadItem(), Recorder);
            handler.OnBeforeDownload(null, new DownloadItem(), null);
            handler.OnDownloadUpdated(null, new DownloadItem(), null);

            // Across the four calls the log must hold, in order: a Continue with no path text and
            // showDialog true, one Dispose of the callback, one forward carrying the callback, one
            // forward with a null callback, and the forwarded update.
            Assert.Equal(new[] { "Continue  True", "Dispose", "OnBeforeDownload with callback", "OnBeforeDownload without callback", "OnDownloadUpdated" }, Recorder.Calls);
        }
    }

    /// <summary>
    /// Implements the caller's load handler, the browser, the menu model, the download callback and
    /// the three wrapped CefSharp handlers. One instance can therefore be passed wherever a test
    /// needs any of them, and every call lands in Calls.
    /// </summary>
    internal class Recorder : IBrowserLoadHandler, IWebBrowser, IMenuModel, IBeforeDownloadCallback, IContextMenuHandler, ILifeSpanHandler, IDownloadHandler
    {
        /// <summary>
        /// Each entry is the method name plus arguments in a fixed format, which the expected
        /// arrays in the tests match character for character.
        /// </summary>
        public List<string> Calls { get; } = new List<string>();

        /// <summary>
        /// Settable so a test can mark the download callback as gone; nothing in this class changes
        /// it.
        /// </summary>
        public bool IsDisposed { get; set; }

        public void OnFrameLoadStart() => Calls.Add("OnFrameLoadStart");

        public void OnLoadFailed(string failedUrl, int errorCode, string errorText) => Calls.Add($"OnLoadFailed {failedUrl} {errorCode} {errorText}");

        public void OnLoadingStateChange(bool isLoading) => Calls.Add($"OnLoadingStateChange {isLoading}");

        public void Load(string url) => Calls.Add($"Load {url}");

        public void Clear() => Calls.Add("Clear");

        public void Continue(string downloadPath, bool showDialog) => Calls.Add($"Continue {downloadPath} {showDialog}");

        public void Dispose() => Calls.Add("Dispose");

        public void OnBeforeContextMenu(IWebBrowser chromiumWebBrowser, IBrowser browser, IFrame frame, IContextMenuParams parameters, IMenuModel model) => Calls.Add("OnBeforeContextMenu");

        public bool OnContextMenuCommand(IWebBrowser chromiumWebBrowser, IBrowser browser, IFrame frame, IContextMenuParams parameters, CefMenuCommand commandId, CefEventFlags eventFlags) => Called("OnContextMenuCommand");

        public void OnContextMenuDismissed(IWebBrowser chromiumWebBrowser, IBrowser browser, IFrame frame) => Calls.Add("OnContextMenuDismissed");

        public bool RunContextMenu(IWebBrowser chromiumWebBrowser, IBrowser browser, IFrame frame, IContextMenuParams parameters, IMenuModel model, IRunContextMenuCallback callback) => Called("RunContextMenu");

        public bool DoClose(IWebBrowser chromiumWebBrowser, IBrowser browser) => Called("DoClose");

        public void OnAfterCreated(IWebBrowser chromiumWebBrowser, IBrowser browser) => Calls.Add("OnAfterCreated");

        public void OnBeforeClose(IWebBrowser chromiumWebBrowser, IBrowser browser) => Calls.Add("OnBeforeClose");

        public bool OnBeforePopup(IWebBrowser chromiumWebBrowser, IBrowser browser, IFrame frame, string targetUrl, string targetFrameName, WindowOpenDisposition targetDisposition,
            bool userGesture, IPopupFeatures popupFeatures, IWindowInfo windowInfo, IBrowserSettings browserSettings, ref bool noJavascriptAccess, out IWebBrowser newBrowser)
        {
            // This always gives no browser back, so a null newBrowser in a test cannot show
            // whether the call was forwarded; only the log entry shows that.
            newBrowser = null;
            return Called("OnBeforePopup");
        }

        public void OnBeforeDownload(IBrowser browser, DownloadItem downloadItem, IBeforeDownloadCallback callback) => Calls.Add(callback == null ? "OnBeforeDownload without callback" : "OnBeforeDownload with callback");

        public void OnDownloadUpdated(IBrowser browser, DownloadItem downloadItem, IDownloadItemCallback callback) => Calls.Add("OnDownloadUpdated");

        /// <summary>
        /// Logs the call and returns true, so a true result in a test shows that the wrapped method
        /// ran and its answer was passed back.
        /// </summary>
        private bool Called(string name)
        {
            Calls.Add(name);
            return true;
        }
    }
}
