/*
 * Builds the element the host displays. It fetches the host's IBrowserSettings, initializes CEF,
 * creates the browser proxy and hands it back through those same settings, then returns the
 * proxy's WPF control. Any exception is shown as text in a TextBlock instead of escaping to the
 * host.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using RedGate.AppHost.Interfaces;
using OutOfProcessBrowser.CrossProcesses;
using OutOfProcessBrowser.RunInEnclaveProcess.Contexts;

namespace OutOfProcessBrowser.RunInEnclaveProcess
{
    internal class OutOfProcessEntryPoint : IOutOfProcessEntryPoint
    {
        public FrameworkElement CreateElement(IAppHostServices services)
        {
            try
            {
                var browserSettings = services?.GetService<IBrowserSettings>();
                if (browserSettings == null)
                {
                    // Null services or missing settings give no element, and CEF is never
                    // initialized.
                    return null;
                }

                CefContext.Initialize();

                var browserProxy = new ChromiumWebBrowserProxy(browserSettings);
                browserSettings.BrowserProxy = browserProxy;
                return browserProxy.ChromiumWebBrowserControl;
            }
            catch (Exception e)
            {
                return new TextBlock()
                {
                    Text = e.ToString()
                };
            }
        }
    }
}
