/*
 * Callbacks offered to page script: string getters for token, desktop and user data, plus
 * navigation and event tracking requests.
 */
namespace OutOfProcessBrowser.CrossProcesses
{
    public interface IJsInteropHandler
    {
        string GetAccessToken();

        string GetDesktopInfo();

        string GetUserInfo();

        void NavigateToBrowser(string url, bool auth);

        void Track(string eventName, string eventParams);
    }
}
