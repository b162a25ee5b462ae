/*
 * Remoting base class whose null lifetime service gives derived objects an infinite lease, so
 * remote references to them do not expire while idle.
 */
using System;

namespace OutOfProcessBrowser.CrossProcesses
{
    internal abstract class PermanentMarshalByRefObject : MarshalByRefObject
    {
        public override object InitializeLifetimeService()
        {
            return null;
        }
    }
}
