/*
 * WPF control whose content is defined in its XAML; the code-behind only builds that markup in the
 * constructor.
 */
using System.Windows;
using System.Windows.Controls;
using CefSharp;
using CefSharp.Wpf;

namespace OutOfProcessBrowser.RunInEnclaveProcess
{
    /// <summary>
    /// ChromiumWebBrowserControl.xaml 的交互逻辑
    /// </summary>
    public partial class ChromiumWebBrowserControl
    {
        public ChromiumWebBrowserControl()
        {
            InitializeComponent();
        }
    }
}
