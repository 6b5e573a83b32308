// Stand-in for the native iTunes downloader and installer, which can't be had here, and for
// Apple's download server and Windows Installer behind them: the downloader copies a local path or
// a file: URL, and the installer reports the .msi packages of a zip archive without installing them.
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;

/// <summary>
/// The native downloader: its pause and stop flags, and the thread that copies.
/// </summary>
internal struct Downloader
{
    public int m_paused;
    public int m_stopped;
    public IntPtr m_thread;
}

internal static unsafe partial class Module1
{
    /// <summary>
    /// Opens the source and makes a downloader that is not started yet; null where the source
    /// can't be opened.
    /// </summary>
    public static void* RP_CreateDownloader(char* url, char* savePath)
    {
        string source = new string(url);
        if (Uri.TryCreate(source, UriKind.Absolute, out Uri uri) && uri.IsFile)
        {
            source = uri.LocalPath;
        }
        FileStream input;
        try
        {
            input = File.OpenRead(source);
        }
        catch (IOException)
        {
            return null;
        }
        Downloader* downloader = (Downloader*)NativeMemory.AllocZeroed((nuint)sizeof(Downloader));
        IntPtr pointer = (IntPtr)downloader;
        string target = new string(savePath);
        Thread thread = new Thread(() => CopyInChunks((Downloader*)pointer, input, target));
        thread.IsBackground = true;
        downloader->m_thread = GCHandle.ToIntPtr(GCHandle.Alloc(thread));
        return downloader;
    }

    public static void RP_StartDownloadItunes(void* downloader)
    {
        ((Thread)GCHandle.FromIntPtr(((Downloader*)downloader)->m_thread).Target).Start();
    }

    public static void RP_PauseDownloadItunes(void* downloader)
    {
        Volatile.Write(ref ((Downloader*)downloader)->m_paused, 1);
    }

    public static void RP_ResumeDownloadItunes(void* downloader)
    {
        Volatile.Write(ref ((Downloader*)downloader)->m_paused, 0);
    }

    /// <summary>
    /// Stops the copy, which deletes the part it wrote, waits for it to end and frees the downloader.
    /// </summary>
    public static void RP_StopDownloadItunes(void* downloader)
    {
        Downloader* pDownloader = (Downloader*)downloader;
        Volatile.Write(ref pDownloader->m_stopped, 1);
        GCHandle thread = GCHandle.FromIntPtr(pDownloader->m_thread);
        ((Thread)thread.Target).Join();
        thread.Free();
        NativeMemory.Free(pDownloader);
    }

    /// <summary>
    /// Copies the source in chunks, reporting each one and waiting between them while paused.
    /// </summary>
    private static void CopyInChunks(Downloader* downloader, FileStream input, string savePath)
    {
        using (input)
        using (FileStream output = new FileStream(savePath, FileMode.Create, FileAccess.Write, FileShare.ReadWrite | FileShare.Delete))
        {
            byte[] chunk = new byte[64 * 1024];
            long done = 0;
            int read;
            while (Volatile.Read(ref downloader->m_stopped) == 0 && (read = input.Read(chunk)) > 0)
            {
                output.Write(chunk, 0, read);
                output.Flush();
                done += read;
                RepairWrapperSingleton.Instance().RaiseDownloadProgressChangedEvent(done, input.Length);
                while (Volatile.Read(ref downloader->m_paused) != 0 && Volatile.Read(ref downloader->m_stopped) == 0)
                {
                    Thread.Sleep(10);
                }
            }
        }
        if (Volatile.Read(ref downloader->m_stopped) != 0)
        {
            File.Delete(savePath);
        }
    }

    /// <summary>
    /// Reports each .msi package of the setup's zip archive, in order: the number of packages, its
    /// name, the packages done counting this one, and the number of packages.
    /// </summary>
    public static void RP_InstallItunes(char* setupPath)
    {
        using ZipArchive setup = ZipFile.OpenRead(new string(setupPath));
        string[] packages = setup.Entries.Select(entry => entry.Name)
            .Where(name => name.EndsWith(".msi", StringComparison.OrdinalIgnoreCase)).ToArray();
        for (int i = 0; i < packages.Length; i++)
        {
            fixed (char* name = packages[i])
            {
                RepairWrapperSingleton.Instance().RaiseInstallProgressChangedEvent(packages.Length, name, i + 1, packages.Length);
            }
        }
    }
}
