// Stand-in for the native iTunes environment-fit manager, which can't be had here, and for the
// Windows and iTunes installation that it looks at.
using System.Runtime.InteropServices;

namespace TunesEnvFit
{
    public struct IiTunesEnvFitCallback
    {
        public int m_unused;
    }

    public struct IiTunesEnvFitManager
    {
        public int m_unused;
    }
}

internal static unsafe partial class Module1
{
    public static void DestroyiTunesEnvFitManager(TunesEnvFit.IiTunesEnvFitManager* manager)
    {
        NativeMemory.Free(manager);
    }
}
