/*
 * Loads assemblies whose simple name contains "RedGate" from the executing assembly's folder when
 * the runtime's own probing cannot find them. Initialize adds one AssemblyResolve subscription and
 * Destroy removes one, so the two are meant to be called in pairs. The resolver reads the cached
 * folder path and returns null for any request it does not handle.
 */
using System;
using System.IO;
using System.Reflection;

namespace OutOfProcessBrowser.CrossProcesses
{
    internal class AppHostContext
    {
        private const string RedGateFolder = "RedGate.AppHost";
        private const string RedGateVersion = "0.0.1.137";

        private static string _redGatePath;

        /// <summary>
        /// The executing assembly's directory, cached after the first successful lookup. If the
        /// location or its directory comes back null, the field stays null and the lookup is
        /// repeated on the next access.
        /// </summary>
        private static string RedGatePath
        {
            get
            {
                if (_redGatePath == null)
                {
                    if (Assembly.GetExecutingAssembly().Location is string assemblyPath)
                    {
                        if (Path.GetDirectoryName(assemblyPath) is string directoryPath)
                        {
                            _redGatePath = directoryPath;
                        }
                    }
                }

                return _redGatePath;
            }
        }

        public static void Destroy()
        {
            AppDomain.CurrentDomain.AssemblyResolve -= CurrentDomain_AssemblyResolve;
        }

        public static void Initialize()
        {
            AppDomain.CurrentDomain.AssemblyResolve += CurrentDomain_AssemblyResolve;
        }

        /// <summary>
        /// Maps a request to a file by simple name only, ignoring version and culture. For example,
        /// "RedGate.AppHost.Server, Version=..., Culture=neutral" becomes
        /// RedGatePath\RedGate.AppHost.Server.dll. Satellite ".resources" requests, names without
        /// the case-sensitive "RedGate" text, missing files and any exception all return null, so
        /// the load fails as it would without the handler.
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

                if (assemblyName.Name.Contains("RedGate"))
                {
                    var filePath = Path.Combine(RedGatePath, assemblyName.Name + ".dll");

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
