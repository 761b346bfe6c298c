// Stand-in for the platform's crash-report client (BugSlayer, BugSlayerClientNET): Activate hooks
// unhandled exceptions and writes them to the trace instead of sending a report.
using System;
using System.Diagnostics;

namespace BugSlayer
{
    public static class CrashLog
    {
        public static void Write(object error)
        {
            Trace.TraceError("Unhandled exception: {0}", error);
        }
    }
}

namespace BugSlayerClientNET
{
    public static class BSClient
    {
        static bool s_active;

        public static void Activate()
        {
            if (s_active)
                return;
            s_active = true;
            AppDomain.CurrentDomain.UnhandledException += (s, e) => BugSlayer.CrashLog.Write(e.ExceptionObject);
        }
    }
}
