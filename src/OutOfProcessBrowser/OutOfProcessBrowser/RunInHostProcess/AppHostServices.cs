/*
 * Service object handed to the child process; it never expires and serves one lazily created
 * IBrowserSettings instance.
 */
using System.Windows;
using RedGate.AppHost.Server;
using OutOfProcessBrowser.CrossProcesses;

namespace OutOfProcessBrowser.RunInHostProcess
{
    internal class AppHostServices : PermanentMarshalByRefObject, RedGate.AppHost.Interfaces.IAppHostServices
    {
        private IBrowserSettings _browserSettings;

        public IBrowserSettings BrowserSettings => _browserSettings ?? (_browserSettings = new BrowserSettings());

        /// <summary>
        /// Only an exact IBrowserSettings request gets the shared settings, which are the same
        /// instance on every call; any other type returns null.
        /// </summary>
        public T GetService<T>() where T : class
        {
            if (typeof(T) == typeof(IBrowserSettings))
            {
                return BrowserSettings as T;
            }

            return default(T);
        }
    }
}
