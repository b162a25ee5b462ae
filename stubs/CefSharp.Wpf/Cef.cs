// Stand-in for CefSharp (the Chromium renderer), which is not rebuilt here.
// It holds only the members OutOfProcessBrowser calls: Cef keeps whether it is
// initialized, and the settings classes keep what they are given. No browser runs.

namespace CefSharp
{
    public interface IBrowserProcessHandler
    {
    }

    public static class Cef
    {
        public static bool IsInitialized { get; private set; }

        public static void EnableHighDPISupport()
        {
        }

        /// <summary>
        /// All arguments are ignored in this stub. CefSharp starts Chromium with them.
        /// </summary>
        public static bool Initialize(CefSettings settings, bool performDependencyCheck, IBrowserProcessHandler browserProcessHandler)
        {
            IsInitialized = true;
            return true;
        }

        public static void Shutdown()
        {
            IsInitialized = false;
        }
    }

    public class CefSettings
    {
        public string BrowserSubprocessPath { get; set; }

        public string CachePath { get; set; }

        public string Locale { get; set; }
    }

    public static class CefSharpSettings
    {
        public static bool LegacyJavascriptBindingEnabled { get; set; }

        public static bool ShutdownOnExit { get; set; }
    }

    public class BindingOptions
    {
        public static BindingOptions DefaultBinder => new BindingOptions();

        public bool CamelCaseJavascriptNames { get; set; } = true;
    }
}
