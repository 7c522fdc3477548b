// Stand-in for the host SDK's log: writes through System.Diagnostics.Trace.
using System.Diagnostics;

namespace SimHub.Logging
{
    public static class Current
    {
        public static void Info(string message) => Trace.TraceInformation(message);

        public static void Error(string message) => Trace.TraceError(message);
    }
}
