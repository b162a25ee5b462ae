/*
 * Answers script requests with fixed strings: a constant token and JSON objects of constant values
 * for desktop and user info. Navigation and tracking requests are only written to the console.
 */
using System;
using System.Web.Script.Serialization;
using OutOfProcessBrowser.CrossProcesses;

namespace OutOfProcessBrowser.RunInEnclaveProcess.Handlers
{
    internal class TestJsInterOpHandler : IJsInteropHandler
    {
        private JavaScriptSerializer _javaScriptSerializer;

        /// <summary>
        /// A single serializer, created on first use and reused by both JSON getters.
        /// </summary>
        private JavaScriptSerializer JavaScriptSerializer => _javaScriptSerializer ?? (_javaScriptSerializer = new JavaScriptSerializer());

        public string GetAccessToken()
        {
            return "test token";
        }

        public string GetDesktopInfo()
        {
            return JavaScriptSerializer.Serialize(new
            {
                clientType= "testClientType",
                hostAppName= "testHostAppName",
                hostAppVersion = "testHostAppVersion",
                machineCode = "testMachineCode",
                osVersion = "testOsVersion",
                pluginName = "testPluginName",
                pluginVersion = "testPluginVersion",
                resolution = "testResolution"
            });
        }

        /// <summary>
        /// The anonymous object's property names become JSON keys, e.g.
        /// {"id":"testId","name":"testName","mobile":"testMobile","email":"testEmail"}.
        /// </summary>
        public string GetUserInfo()
        {
            return JavaScriptSerializer.Serialize(new
            {
                id = "testId",
                name = "testName",
                mobile = "testMobile",
                email = "testEmail"
            });
        }

        /// <summary>
        /// Nothing is navigated; the arguments are only logged.
        /// </summary>
        public void NavigateToBrowser(string url, bool auth)
        {
            Console.WriteLine($"test navigate to browser. url:{url}, auth:{auth}");
        }

        public void Track(string eventName, string eventParams)
        {
            Console.WriteLine($"test track. event name:{eventName}, event params:{eventParams}");
        }
    }
}
