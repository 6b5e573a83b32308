/*
 * Drives the repair singleton's download and install against local files. xUnit builds a new
 * instance for each test, so each test gets a fresh 200,000-byte random source and its own target
 * path, while the singleton's state carries over. Waits are bounded at 5 seconds, so a stalled
 * download fails the test rather than hanging it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Security.Cryptography;
using System.Threading;
using DllWrapper.TunesCare;
using Xunit;

public class RepairTests
{
    private const int Size = 200_000;
    private readonly iTunesRepairWrapper m_repair = RepairWrapperSingleton.Instance();
    private readonly string m_source = Path.GetTempFileName();
    /// <summary>
    /// GetTempFileName creates the target as an empty file, which the stop test expects the wrapper
    /// to delete.
    /// </summary>
    private readonly string m_target = Path.GetTempFileName();

    public RepairTests()
    {
        File.WriteAllBytes(m_source, RandomNumberGenerator.GetBytes(Size));
    }

    private bool WaitForComplete()
    {
        return SpinWait.SpinUntil(() => m_repair.GetDownloadState() == DwonloadStatus.Complete, 5000);
    }

    /// <summary>
    /// Starts a download that pauses itself from its first progress event.
    /// </summary>
    private void StartPaused()
    {
        ManualResetEventSlim paused = new ManualResetEventSlim();
        // Declared before assignment so the lambda can unhook itself by name. Unhooking first
        // means only the first progress event pauses.
        ProgressCallBack pause = null;
        pause = (downSize, allSize) =>
        {
            m_repair.DownloadProgressChangedEvent -= pause;
            m_repair.PauseDownloadItunes();
            paused.Set();
        };
        m_repair.DownloadProgressChangedEvent += pause;
        m_repair.StartDownloadItunes(m_source, m_target);
        Assert.True(paused.Wait(5000));
    }

    [Fact]
    public void ADownloadEndsCompleteWithTheSameBytes()
    {
        long last = 0;
        // Interlocked guards the 64-bit value, which the spin below reads while callbacks may
        // still be arriving.
        ProgressCallBack progress = (downSize, allSize) => Interlocked.Exchange(ref last, downSize);
        m_repair.DownloadProgressChangedEvent += progress;
        // The source is passed as a file URI here, while the other tests pass a plain path.
        m_repair.StartDownloadItunes(new Uri(m_source).AbsoluteUri, m_target);
        Assert.True(SpinWait.SpinUntil(() => Interlocked.Read(ref last) == Size, 5000));
        m_repair.DownloadProgressChangedEvent -= progress;

        Assert.Equal(DwonloadStatus.Complete, m_repair.GetDownloadState());
        Assert.Equal(File.ReadAllBytes(m_source), File.ReadAllBytes(m_target));
    }

    [Fact]
    public void APausedDownloadWaitsUntilItIsResumed()
    {
        StartPaused();
        // The pause gives a running download time to move on. The state must still read Paused,
        // and the target must stay shorter than the source.
        Thread.Sleep(100);
        Assert.Equal(DwonloadStatus.Paused, m_repair.GetDownloadState());
        Assert.True(new FileInfo(m_target).Length < Size);

        m_repair.ResumeDownloadItunes();
        Assert.True(WaitForComplete());
        Assert.Equal(File.ReadAllBytes(m_source), File.ReadAllBytes(m_target));
    }

    [Fact]
    public void AStoppedDownloadOrAMissingSourceLeavesNoFile()
    {
        StartPaused();
        // Stopping returns the state to None and removes the partial target.
        m_repair.StopDownladItunes();
        Assert.Equal(DwonloadStatus.None, m_repair.GetDownloadState());
        Assert.False(File.Exists(m_target));

        // A missing source never leaves None and creates no target.
        m_repair.StartDownloadItunes(m_source + ".missing", m_target);
        Assert.Equal(DwonloadStatus.None, m_repair.GetDownloadState());
        Assert.False(File.Exists(m_target));
    }

    [Fact]
    public void InstallReportsTheMsiPackagesInOrder()
    {
        string setup = Path.GetTempFileName();
        using (ZipArchive zip = ZipFile.Open(setup, ZipArchiveMode.Update))
        {
            zip.CreateEntry("iTunes64.msi");
            zip.CreateEntry("readme.txt");
            zip.CreateEntry("AppleMobileDeviceSupport64.msi");
        }
        List<string> reports = new List<string>();
        InstallCallBack install = (msiCount, name, progress, total) => reports.Add($"{msiCount} {name} {progress}/{total}");
        m_repair.InstallProgressChangedEvent += install;
        m_repair.InstallItunes(setup);
        m_repair.InstallProgressChangedEvent -= install;

        // Only .msi entries are reported, in archive order. Each report carries the count of
        // packages and the entry's 1-based position out of that count.
        Assert.Equal(new[] { "2 iTunes64.msi 1/2", "2 AppleMobileDeviceSupport64.msi 2/2" }, reports);
    }
}
