/*
 * Keeps navigation inside one browser by turning popups into loads of the same view, and passes
 * all other lifespan callbacks to an optional wrapped handler.
 */
using CefSharp;

namespace OutOfProcessBrowser.RunInEnclaveProcess.Handlers
{
    internal class LifeSpanHandler : ILifeSpanHandler
    {
        public LifeSpanHandler(ILifeSpanHandler baseLifeSpanHandler)
        {
            BaseLifeSpanHandler = baseLifeSpanHandler;
        }

        private ILifeSpanHandler BaseLifeSpanHandler { get; }

        /// <summary>
        /// With no wrapped handler, false lets the close proceed normally.
        /// </summary>
        public bool DoClose(IWebBrowser chromiumWebBrowser, IBrowser browser)
        {
            return BaseLifeSpanHandler?.DoClose(chromiumWebBrowser, browser) ?? false;
        }

        public void OnAfterCreated(IWebBrowser chromiumWebBrowser, IBrowser browser)
        {
            BaseLifeSpanHandler?.OnAfterCreated(chromiumWebBrowser, browser);
        }

        public void OnBeforeClose(IWebBrowser chromiumWebBrowser, IBrowser browser)
        {
            BaseLifeSpanHandler?.OnBeforeClose(chromiumWebBrowser, browser);
        }

        /// <summary>
        /// Returning true cancels the popup and no new browser is handed back. Instead the current
        /// browser loads targetUrl, so a link meant for a new window replaces the current page. The
        /// wrapped handler never sees popups.
        /// </summary>
        public bool OnBeforePopup(IWebBrowser chromiumWebBrowser, IBrowser browser, IFrame frame, string targetUrl, string targetFrameName, WindowOpenDisposition targetDisposition,
            bool userGesture, IPopupFeatures popupFeatures, IWindowInfo windowInfo, IBrowserSettings browserSettings, ref bool noJavascriptAccess, out IWebBrowser newBrowser)
        {
            newBrowser = null;
            chromiumWebBrowser?.Load(targetUrl);
            return true;
        }
    }
}
