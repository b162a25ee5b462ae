/*
 * Prepares CefSharp in the current process. It registers a resolver that loads CEF-related
 * assemblies from the executing assembly's folder, then initializes CEF once, using a subprocess
 * path, cache folder and locale taken from lazily cached static properties. Every call to
 * Initialize adds another AssemblyResolve subscription, but the CEF setup is skipped once
 * Cef.IsInitialized is true. Destroy removes one subscription and does not shut CEF down.
 */
using System;
using System.IO;
using System.Reflection;
using CefSharp;

namespace OutOfProcessBrowser.RunInEnclaveProcess.Contexts
{
    internal class CefContext
    {
        private const string CefSharpFolder = "CefSharp";
        private const string CefSharpVersion = "65.0.1.0";
        private const string BrowserSubprocessName = "CefSharp.BrowserSubprocess.exe";

        private static string _cefSharpPath;
        private static string _browserSubprocessPath;
        private static string _cachePath;

        private CefContext()
        {
        }

        /// <summary>
        /// Expects CefSharp.BrowserSubprocess.exe to sit beside the executing assembly; the path is
        /// built from CefSharpPath on first read and then cached.
        /// </summary>
        public static string BrowserSubprocessPath => _browserSubprocessPath ?? (_browserSubprocessPath = Path.Combine(CefSharpPath, BrowserSubprocessName));

        /// <summary>
        /// A new GUID-named folder under the user's temp path, fixed after its first read, so each
        /// process gets a cache directory of its own.
        /// </summary>
        public static string CachePath => _cachePath ?? (_cachePath = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString()));

        /// <summary>
        /// The executing assembly's directory, cached once found and looked up again for as long as
        /// it is still null.
        /// </summary>
        public static string CefSharpPath
        {
            get
            {
                if (_cefSharpPath == null)
                {
                    if (Assembly.GetExecutingAssembly().Location is string assemblyPath)
                    {
                        if (Path.GetDirectoryName(assemblyPath) is string directoryPath)
                        {
                            _cefSharpPath = directoryPath;
                        }
                    }
                }

                return _cefSharpPath;
            }
        }

        public static string Locale => "zh-CN";

        public static void Destroy()
        {
            AppDomain.CurrentDomain.AssemblyResolve -= CurrentDomain_AssemblyResolve;
        }

        public static void Initialize()
        {
            AppDomain.CurrentDomain.AssemblyResolve += CurrentDomain_AssemblyResolve;

            if (!Cef.IsInitialized)
            {
                var settings = new CefSettings
                {
                    BrowserSubprocessPath = BrowserSubprocessPath,
                    CachePath = CachePath,
                    Locale = Locale
                };
                // The second argument asks CefSharp to check its dependencies; no browser process
                // handler is supplied.
                Cef.Initialize(settings, true, (IBrowserProcessHandler)null);

                Cef.EnableHighDPISupport();
                // Lets CefSharp shut CEF down when the application exits, since Destroy does not.
                CefSharpSettings.ShutdownOnExit = true;

                Console.WriteLine("Cef Initialized!");
            }
        }

        /// <summary>
        /// The name match is case-insensitive, so "CefSharp.Core, Version=..." and "CefSharp.Wpf"
        /// both map to CefSharpPath plus the simple name and ".dll". Resource requests, other
        /// names, missing files and exceptions all return null.
        /// </summary>
        private static Assembly CurrentDomain_AssemblyResolve(object sender, ResolveEventArgs args)
        {
            try
            {
                if (string.IsNullOrWhiteSpace(args?.Name))
                {
                    return null;
                }

                var assemblyName = new AssemblyName(args.Name);

                if (assemblyName.Name.EndsWith(".resources"))
                {
                    return null;
                }

                if (assemblyName.Name.ToLower().Contains("cef"))
                {
                    var filePath = Path.Combine(CefSharpPath, assemblyName.Name + ".dll");

                    if (string.IsNullOrWhiteSpace(filePath) || !File.Exists(filePath))
                    {
                        return null;
                    }
                    
                    var assembly = Assembly.LoadFrom(filePath);
                    Console.WriteLine("assembly loaded: " + assembly.FullName + " from " + filePath);
                    return assembly;
                }

                return null;
            }
            catch (Exception e)
            {
                Console.WriteLine($"Error on loading assembly {args?.Name}. {e}");
                return null;
            }
        }
    }
}
