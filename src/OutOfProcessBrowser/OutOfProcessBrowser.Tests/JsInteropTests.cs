/*
 * Checks two things: JsInterOpHandlerProxy, which passes the JavaScript-facing calls to a wrapped
 * IJsInteropHandler, and the JSON that TestJsInterOpHandler returns for user and desktop info,
 * parsed here into dictionaries with JavaScriptSerializer.
 */
using System.Collections.Generic;
using System.Web.Script.Serialization;
using OutOfProcessBrowser.CrossProcesses;
using OutOfProcessBrowser.RunInEnclaveProcess.Handlers;
using Xunit;

namespace OutOfProcessBrowser.Tests
{
    public class JsInteropTests
    {
        [Fact]
        public void ProxyHandsEachCallToTheWrappedHandler()
        {
            var handler = new JsInteropRecorder();
            var proxy = new JsInterOpHandlerProxy(handler);

            // Each getter returns the wrapped handler's string unchanged, and the two void calls
            // reach it with their arguments, as the log then shows.
            Assert.Equal("token", proxy.GetAccessToken());
            Assert.Equal("desktop", proxy.GetDesktopInfo());
            Assert.Equal("user", proxy.GetUserInfo());
            proxy.NavigateToBrowser("http://page.invalid/", true);
            proxy.Track("opened", "{}");

            Assert.Equal(new[] { "NavigateToBrowser http://page.invalid/ True", "Track opened {}" }, handler.Calls);

            // With no handler, the getters give null and the void calls do nothing, without
            // throwing.
            var withoutHandler = new JsInterOpHandlerProxy(null);
            Assert.Null(withoutHandler.GetAccessToken());
            Assert.Null(withoutHandler.GetDesktopInfo());
            Assert.Null(withoutHandler.GetUserInfo());
            withoutHandler.NavigateToBrowser("http://page.invalid/", true);
            withoutHandler.Track("opened", "{}");
        }

        [Fact]
        public void TestHandlerGivesUserAndDesktopInfoAsJson()
        {
            var handler = new TestJsInterOpHandler();
            var serializer = new JavaScriptSerializer();

            var user = serializer.Deserialize<Dictionary<string, object>>(handler.GetUserInfo());
            var desktop = serializer.Deserialize<Dictionary<string, object>>(handler.GetDesktopInfo());

            // The keys are compared as a sequence, so both their set and their order are checked.
            Assert.Equal(new[] { "id", "name", "mobile", "email" }, user.Keys);
            Assert.Equal("testName", user["name"]);
            Assert.Equal(new[] { "clientType", "hostAppName", "hostAppVersion", "machineCode", "osVersion", "pluginName", "pluginVersion", "resolution" }, desktop.Keys);
            Assert.Equal("testResolution", desktop["resolution"]);
        }
    }

    /// <summary>
    /// Returns fixed strings and logs the void calls, so the test can see exactly what the proxy
    /// passed through.
    /// </summary>
    internal class JsInteropRecorder : IJsInteropHandler
    {
        public List<string> Calls { get; } = new List<string>();

        public string GetAccessToken() => "token";

        public string GetDesktopInfo() => "desktop";

        public string GetUserInfo() => "user";

        public void NavigateToBrowser(string url, bool auth) => Calls.Add($"NavigateToBrowser {url} {auth}");

        public void Track(string eventName, string eventParams) => Calls.Add($"Track {eventName} {eventParams}");
    }
}
