/*
 * Suppresses the browser's context menu by emptying its model, and passes the remaining context
 * menu callbacks to an optional wrapped handler.
 */
using CefSharp;
using CefSharp.Wpf;

namespace OutOfProcessBrowser.RunInEnclaveProcess.Handlers
{
    internal class ContextMenuHandler : IContextMenuHandler
    {
        public ContextMenuHandler(IContextMenuHandler basedContextMenuHandler)
        {
            BasedContextMenuHandler = basedContextMenuHandler;
        }

        private IContextMenuHandler BasedContextMenuHandler { get;  }

        /// <summary>
        /// Clearing the model leaves CEF nothing to show, so no menu appears; the wrapped handler
        /// is not consulted here.
        /// </summary>
        public void OnBeforeContextMenu(IWebBrowser chromiumWebBrowser, IBrowser browser, IFrame frame, IContextMenuParams parameters, IMenuModel model)
        {
            if (model != null)
            {
                model.Clear();
            }
        }

        /// <summary>
        /// With no wrapped handler, false reports the command as unhandled and leaves it to CEF.
        /// </summary>
        public bool OnContextMenuCommand(IWebBrowser chromiumWebBrowser, IBrowser browser, IFrame frame, IContextMenuParams parameters, CefMenuCommand commandId, CefEventFlags eventFlags)
        {
            return BasedContextMenuHandler?.OnContextMenuCommand(chromiumWebBrowser, browser, frame, parameters, commandId, eventFlags) ?? false;
        }

        public void OnContextMenuDismissed(IWebBrowser chromiumWebBrowser, IBrowser browser, IFrame frame)
        {
            BasedContextMenuHandler?.OnContextMenuDismissed(chromiumWebBrowser, browser, frame);
        }

        /// <summary>
        /// With no wrapped handler, false lets CEF run its default menu, which is empty after
        /// OnBeforeContextMenu.
        /// </summary>
        public bool RunContextMenu(IWebBrowser chromiumWebBrowser, IBrowser browser, IFrame frame, IContextMenuParams parameters, IMenuModel model,
            IRunContextMenuCallback callback)
        {
            return BasedContextMenuHandler?.RunContextMenu(chromiumWebBrowser, browser, frame, parameters, model, callback) ?? false;
        }
    }
}
