/*
 * Receives page load notifications reduced to plain strings, ints and bools, which LoadHandler
 * translates from CefSharp events.
 */
namespace OutOfProcessBrowser.CrossProcesses
{
    public interface IBrowserLoadHandler
    {
        void OnFrameLoadStart();

        void OnLoadFailed(string failedUrl, int errorCode, string errorText);

        void OnLoadingStateChange(bool isLoading);
    }
}
