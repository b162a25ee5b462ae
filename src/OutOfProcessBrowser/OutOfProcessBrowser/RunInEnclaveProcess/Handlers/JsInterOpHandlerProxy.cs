/*
 * Forwards each IJsInteropHandler call to the handler given at construction; with a null handler
 * the getters return null and the void calls do nothing.
 */
using OutOfProcessBrowser.CrossProcesses;

namespace OutOfProcessBrowser.RunInEnclaveProcess.Handlers
{
    internal class JsInterOpHandlerProxy : IJsInteropHandler
    {
        /// <summary>
        /// The handler is fixed for the proxy's lifetime; there is no way to replace it later.
        /// </summary>
        public JsInterOpHandlerProxy(IJsInteropHandler proxiedHandler)
        {
            ProxiedHandler = proxiedHandler;
        }

        private IJsInteropHandler ProxiedHandler { get; }

        public string GetAccessToken()
        {
            return ProxiedHandler?.GetAccessToken();
        }

        public string GetDesktopInfo()
        {
            return ProxiedHandler?.GetDesktopInfo();
        }

        public string GetUserInfo()
        {
            return ProxiedHandler?.GetUserInfo();
        }

        public void NavigateToBrowser(string url, bool auth)
        {
            ProxiedHandler?.NavigateToBrowser(url, auth);
        }

        public void Track(string eventName, string eventParams)
        {
            ProxiedHandler?.Track(eventName, eventParams);
        }
    }
}
