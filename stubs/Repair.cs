// Stand-in for the native iTunes downloader and installer, which can't be had here, and for
// Apple's download server and Windows Installer behind them.
using System.Threading;

/// <summary>
/// The native downloader: its pause flag.
/// </summary>
internal struct Downloader
{
    public int m_paused;
}

internal static unsafe partial class Module1
{
    public static void RP_PauseDownladItunes(void* downloader)
    {
        Volatile.Write(ref ((Downloader*)downloader)->m_paused, 1);
    }

    public static void RP_ResumeDownladItunes(void* downloader)
    {
        Volatile.Write(ref ((Downloader*)downloader)->m_paused, 0);
    }
}
