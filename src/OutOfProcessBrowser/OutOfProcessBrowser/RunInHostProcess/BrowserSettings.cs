/*
 * Carries the proxy that the enclave's entry point stores after creating the browser.
 */
using OutOfProcessBrowser.CrossProcesses;

namespace OutOfProcessBrowser.RunInHostProcess
{
    internal class BrowserSettings : PermanentMarshalByRefObject, IBrowserSettings
    {
        public IBrowserProxy BrowserProxy { get; set; }
    }
}
