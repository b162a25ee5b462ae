// Stand-in for CefSharp.Wpf's ChromiumWebBrowser control. No Chromium renders here:
// the control keeps its address and its handlers, and shows nothing.

using System;
using System.Windows.Controls;

namespace CefSharp.Wpf
{
    public class ChromiumWebBrowser : Control, IWebBrowser, IDisposable
    {
        public string Address { get; set; }

        public IContextMenuHandler MenuHandler { get; set; }

        public ILifeSpanHandler LifeSpanHandler { get; set; }

        public IDownloadHandler DownloadHandler { get; set; }

        public ILoadHandler LoadHandler { get; set; }

        public void CloseDevTools()
        {
        }

        public void Dispose()
        {
        }

        /// <summary>
        /// Always null in this stub. CefSharp gives the browser once it is created.
        /// </summary>
        public IBrowser GetBrowser()
        {
            return null;
        }

        public void Load(string url)
        {
            Address = url;
        }

        public void RegisterAsyncJsObject(string name, object objectToBind, BindingOptions options)
        {
        }

        public void Reload()
        {
        }
    }
}
