// Stand-in for RedGate.AppHost, the host of a WPF element in a child process, which is
// not rebuilt here. No child process starts: the handle loads the entry point's assembly
// into this process and creates its element here.

using System;
using System.Linq;
using System.Reflection;
using System.Windows;
using RedGate.AppHost.Interfaces;

namespace RedGate.AppHost.Interfaces
{
    public interface IAppHostServices
    {
        T GetService<T>() where T : class;
    }

    public interface IOutOfProcessEntryPoint
    {
        FrameworkElement CreateElement(IAppHostServices services);
    }
}

namespace RedGate.AppHost.Server
{
    public class ChildProcessFactory
    {
        public ChildProcessHandle Create(string assemblyPath, bool runWindowed, bool is64Bit)
        {
            return new ChildProcessHandle(assemblyPath);
        }
    }

    public class ChildProcessHandle
    {
        public ChildProcessHandle(string assemblyPath)
        {
            AssemblyPath = assemblyPath;
        }

        private string AssemblyPath { get; }

        public FrameworkElement CreateElement(IAppHostServices services)
        {
            var entryPointType = Assembly.LoadFrom(AssemblyPath).GetTypes()
                .First(type => typeof(IOutOfProcessEntryPoint).IsAssignableFrom(type) && !type.IsAbstract);
            var entryPoint = (IOutOfProcessEntryPoint)Activator.CreateInstance(entryPointType, true);
            return entryPoint.CreateElement(services);
        }
    }
}
