/*
 * Checks three things: the host's service lookup, the CEF setup done by CefContext, and the
 * assembly-resolve callbacks of AppHostContext and CefContext. The callbacks are private static,
 * so they are reached through reflection.
 */
using System;
using System.IO;
using System.Reflection;
using Cef = CefSharp.Cef;
using OutOfProcessBrowser.CrossProcesses;
using OutOfProcessBrowser.RunInEnclaveProcess.Contexts;
using OutOfProcessBrowser.RunInHostProcess;
using Xunit;

namespace OutOfProcessBrowser.Tests
{
    public class HostAndContextTests
    {
        /// <summary>
        /// Folder of the assembly that holds CefContext; the subprocess and the resolved DLLs are
        /// expected to sit here.
        /// </summary>
        private static readonly string LibraryFolder = Path.GetDirectoryName(typeof(CefContext).Assembly.Location);

        [Fact]
        public void HostHandsTheEnclaveItsSettings()
        {
            var services = new AppHostServices();

            var settings = services.GetService<IBrowserSettings>();

            Assert.IsType<BrowserSettings>(settings);
            // Repeated lookups give the same instance, while any other service type, such as
            // IBrowserProxy, gives null.
            Assert.Same(settings, services.GetService<IBrowserSettings>());
            Assert.Null(services.GetService<IBrowserProxy>());
        }

        [Fact]
        public void CefContextInitializesCefWithSubprocessBesideTheLibraryCacheUnderTempAndChineseLocale()
        {
            try
            {
                CefContext.Initialize();

                Assert.True(Cef.IsInitialized);
                Assert.Equal(Path.Combine(LibraryFolder, "CefSharp.BrowserSubprocess.exe"), CefContext.BrowserSubprocessPath);
                // Path.GetTempPath ends with a separator and GetDirectoryName drops it, so one is
                // appended; the cache folder must sit directly under the temp folder.
                Assert.Equal(Path.GetTempPath(), Path.GetDirectoryName(CefContext.CachePath) + Path.DirectorySeparatorChar);
                Assert.Equal("zh-CN", CefContext.Locale);
            }
            finally
            {
                // Runs even when an assertion fails, so Cef.IsInitialized is false again for later
                // tests.
                Cef.Shutdown();
                CefContext.Destroy();
            }
        }

        [Fact]
        public void AssemblyResolversLoadOnlyTheirOwnDllsFromTheLibraryFolder()
        {
            foreach (var (context, ownAssembly) in new[] { (typeof(AppHostContext), "RedGate.AppHost"), (typeof(CefContext), "CefSharp.Wpf") })
            {
                var resolve = context.GetMethod("CurrentDomain_AssemblyResolve", BindingFlags.NonPublic | BindingFlags.Static);
                Func<string, Assembly> resolveName = name => (Assembly)resolve.Invoke(null, new object[] { null, new ResolveEventArgs(name) });

                // A full name with a version still resolves by its simple name to the DLL in
                // LibraryFolder. Satellite resources, other assemblies and unknown names with the
                // same prefix all give null.
                Assert.Equal(Path.Combine(LibraryFolder, ownAssembly + ".dll"), resolveName(ownAssembly + ", Version=1.0.0.0").Location);
                Assert.Null(resolveName(ownAssembly + ".resources"));
                Assert.Null(resolveName("System.Xml"));
                Assert.Null(resolveName(ownAssembly + ".Missing"));
            }
        }
    }
}
