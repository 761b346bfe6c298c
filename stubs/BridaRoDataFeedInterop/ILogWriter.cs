// Stand-in for the platform's log-writer interop (BridaRoDataFeedInterop): the declaration of the
// ILogWriter interface that CynoDor's Logger creates through COM.
using System.Runtime.InteropServices;

namespace BridaRoDataFeedInterop
{
    [ComImport, Guid("f178bf9b-a478-4af8-93b1-05d1fe1c984f")]
    public interface ILogWriter
    {
        [DispId(1)]
        void Initialize([In, MarshalAs(UnmanagedType.BStr)] string Source, [In, MarshalAs(UnmanagedType.BStr)] string Name);
        [DispId(2)]
        void LogText([In, MarshalAs(UnmanagedType.BStr)] string Text);
    }
}
