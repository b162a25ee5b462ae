/*
 * Browser operations exposed by the host control; OutOfProcessBrowser implements them by
 * forwarding each call to another IBrowserProxy it finds in the shared settings.
 */
namespace OutOfProcessBrowser.CrossProcesses
{
    public interface IBrowserProxy
    {
        string Address { get; set; }

        void Destroy();

        void Load(string url);

        void RegisterJsInteropHandler(string registeredName, IJsInteropHandler handler);

        void Reload();

        void SetLoadHandler(IBrowserLoadHandler handler);
    }
}
