/*
 * Holds the browser proxy that the host control looks up through AppHostServices and forwards its
 * calls to.
 */
namespace OutOfProcessBrowser.CrossProcesses
{
    public interface IBrowserSettings
    {
        IBrowserProxy BrowserProxy
        {
            get;
            set;
        }
    }
}
