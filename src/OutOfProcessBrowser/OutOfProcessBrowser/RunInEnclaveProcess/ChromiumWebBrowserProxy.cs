using System;
using CefSharp;
using CefSharp.Wpf;
using OutOfProcessBrowser.CrossProcesses;
using OutOfProcessBrowser.RunInEnclaveProcess.Contexts;
using OutOfProcessBrowser.RunInEnclaveProcess.Handlers;
using IBrowserSettings = OutOfProcessBrowser.CrossProcesses.IBrowserSettings;

namespace OutOfProcessBrowser.RunInEnclaveProcess
{
    /// <summary>
    /// Built in the enclave process. The host reaches it through BrowserSettings.BrowserProxy.
    /// </summary>
    internal class ChromiumWebBrowserProxy : PermanentMarshalByRefObject, IBrowserProxy
    {
        public ChromiumWebBrowserProxy(IBrowserSettings browserSettings)
        {
            BrowserSettings = browserSettings;
            // Runs here so that ChromiumWebBrowserControl exists before the entry point returns
            // it.
            Initialize();
        }

        public string Address
        {
            // WPF controls may only be touched on their own thread, so reads and writes go through
            // the control's dispatcher.
            get => ChromiumWebBrowser.Dispatcher?.Invoke(() =>
            {
                return ChromiumWebBrowser?.Address;
            });
            set => ChromiumWebBrowser.Dispatcher?.Invoke(() =>
            {
                if (ChromiumWebBrowser != null)
                {
                    ChromiumWebBrowser.Address = value;
                }
            });
        }

        public ChromiumWebBrowserControl ChromiumWebBrowserControl { get; set; }

        private IBrowserSettings BrowserSettings { get; }

        private ChromiumWebBrowser ChromiumWebBrowser => ChromiumWebBrowserControl.ChromiumWebBrowser;

        private bool IsInitialized { get; set; }

        /// <summary>
        /// Tears down in order: browser, then CEF, then the context. Each step has its own try, so
        /// a failure does not skip the later ones.
        /// </summary>
        public void Destroy()
        {
            if (!IsInitialized) return;

            try
            {
                ChromiumWebBrowser?.CloseDevTools();
                ChromiumWebBrowser?.GetBrowser()?.CloseBrowser(true);
                ChromiumWebBrowser?.Dispose();
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
            }
            
            try
            {
                if (Cef.IsInitialized)
                {
                    Cef.Shutdown();
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
            }

            try
            {
                CefContext.Destroy();
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
            }

            // Ends the whole enclave process, so this call never returns normally to the host.
            Environment.Exit(0);
        }

        public void Load(string url)
        {
            ChromiumWebBrowser?.Dispatcher?.Invoke(() =>
            {
                ChromiumWebBrowser?.Load(url);
            });
        }

        public void RegisterJsInteropHandler(string registeredName, IJsInteropHandler handler)
        {
            // Without a browser or a handler, registration is skipped silently.
            if (ChromiumWebBrowser == null) return;
            if (handler == null) return;

            // CefSharp only accepts RegisterAsyncJsObject while this legacy binding switch is on,
            // so it must be set first.
            CefSharpSettings.LegacyJavascriptBindingEnabled = true;

            var bindOptions = BindingOptions.DefaultBinder;
            // Keeps .NET names as they are in JavaScript, so the page calls GetUserInfo, not
            // getUserInfo.
            bindOptions.CamelCaseJavascriptNames = false;
            ChromiumWebBrowser.RegisterAsyncJsObject(registeredName, new JsInterOpHandlerProxy(handler), bindOptions);
        }

        public void Reload()
        {
            ChromiumWebBrowser.Dispatcher?.Invoke(() =>
            {
                ChromiumWebBrowser?.Reload();
            });
        }

        public void SetLoadHandler(IBrowserLoadHandler handler)
        {
            if (ChromiumWebBrowser == null) return;

            // Replaces any earlier load handler. A null caller handler is allowed, because
            // LoadHandler then ignores the events.
            ChromiumWebBrowser.LoadHandler = new LoadHandler(handler);
        }

        private void Initialize()
        {
            if (IsInitialized) return;

            ChromiumWebBrowserControl = new ChromiumWebBrowserControl();
            // Each handler wraps the one already set, which may be null. Calls it does not take
            // over still reach the previous handler.
            ChromiumWebBrowser.MenuHandler = new ContextMenuHandler(ChromiumWebBrowser.MenuHandler);
            ChromiumWebBrowser.LifeSpanHandler = new LifeSpanHandler(ChromiumWebBrowser.LifeSpanHandler);
            ChromiumWebBrowser.DownloadHandler = new DownloadHandler(ChromiumWebBrowser.DownloadHandler);

            IsInitialized = true;
        }
    }
}
