/*
 * WPF control that starts a child process from this same assembly, shows the element that process
 * returns as its content, and forwards each IBrowserProxy call to the proxy found in the shared
 * browser settings. The proxy is looked up again on every call, so calls made before it is set, or
 * after startup failed, do nothing.
 */
using System;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using OutOfProcessBrowser.CrossProcesses;
using RedGate.AppHost.Server;


namespace OutOfProcessBrowser.RunInHostProcess
{
    /// <summary>
    /// OutOfProcessBrowser.xaml 的交互逻辑
    /// </summary>
    public partial class OutOfProcessBrowser : IBrowserProxy
    {
        public string Address
        {
            // Invoke runs synchronously on the control's UI thread; with no dispatcher the getter
            // returns null and the setter does nothing.
            get => Dispatcher?.Invoke(() =>
            {
                return BrowserProxy?.Address;
            });
            set => Dispatcher?.Invoke(() =>
            {
                if (BrowserProxy != null)
                {
                    BrowserProxy.Address = value;
                }
            });
        }

        private AppHostServices AppHostServices { get; }

        /// <summary>
        /// Null whenever AppHostServices, its settings or the proxy is missing.
        /// </summary>
        private IBrowserProxy BrowserProxy => AppHostServices?.GetService<IBrowserSettings>()?.BrowserProxy;

        public OutOfProcessBrowser()
        {
            InitializeComponent();

            try
            {
                AppHostContext.Initialize();
                AppHostServices = new AppHostServices();

                var runWindowed = false;
                var childProcessFactory = new ChildProcessFactory();
                var childProcessHandle = childProcessFactory.Create(Assembly.GetExecutingAssembly().Location, runWindowed, true);
                // The AppHostServices instance given to the child is the same one that
                // BrowserProxy later reads from.
                var childProcessElement = childProcessHandle.CreateElement(AppHostServices);

                Content = childProcessElement;
            }
            catch (Exception e)
            {
                // Any startup failure is shown as text in place of the browser instead of escaping
                // the constructor.
                Content = new TextBlock()
                {
                    Text = e.ToString()
                };
            }
        }

        public void Destroy()
        {
            try
            {
                BrowserProxy?.Destroy();
            }
            catch (Exception e)
            {
                // The child process exits inside this call, so the remoted call may not return.
                Console.WriteLine(e);
            }

            // Reached even when the remote Destroy throws, so the resolver subscription added in
            // the constructor is always removed.
            AppHostContext.Destroy();
        }

        public void Load(string url)
        {
            BrowserProxy?.Load(url);
        }

        public void RegisterJsInteropHandler(string registeredName, IJsInteropHandler handler)
        {
            BrowserProxy?.RegisterJsInteropHandler(registeredName, handler);
        }

        public void Reload()
        {
            BrowserProxy?.Reload();
        }

        public void SetLoadHandler(IBrowserLoadHandler handler)
        {
            BrowserProxy?.SetLoadHandler(handler);
        }
    }
}
