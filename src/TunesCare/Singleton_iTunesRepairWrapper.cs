using System.Threading;

public class RepairWrapperSingleton
{
    protected static DllWrapper.TunesCare.iTunesRepairWrapper _instance;
    protected static Mutex _mut = new Mutex();

    protected RepairWrapperSingleton()
    {
    }

    /// <summary>
    /// Lazily creates the single repair wrapper; the second null check inside the mutex stops
    /// duplicate construction.
    /// </summary>
    public static DllWrapper.TunesCare.iTunesRepairWrapper Instance()
    {
        if (_instance == null)
        {
            _mut.WaitOne();
            try
            {
                if (_instance == null)
                {
                    _instance = new DllWrapper.TunesCare.iTunesRepairWrapper();
                }
            }
            finally
            {
                _mut.ReleaseMutex();
            }
        }
        return _instance;
    }
}

namespace DllWrapper.TunesCare
{
    public enum DwonloadStatus
    {
        None = 0,
        Downloading = 1,
        Paused = 2,
        Complete = 3
    }

    public delegate void ProgressCallBack(long downSize, long allSize);
    public delegate void InstallCallBack(int msiCount, string currentInstallName, int iProgress, int iProgressTotal);

    public class iTunesRepairWrapper : RepairWrapperSingleton
    {
        public event ProgressCallBack DownloadProgressChangedEvent;
        public event InstallCallBack InstallProgressChangedEvent;

        /// <summary>
        /// Starts the native download of url into savePath; the state is Downloading from then on.
        /// Where the source can't be opened no download starts, and the state stays as it was.
        /// </summary>
        public unsafe void StartDownloadItunes(string url, string savePath)
        {
            fixed (char* pUrl = url, pSavePath = savePath)
            {
                void* downloader = Module1.RP_CreateDownloader(pUrl, pSavePath);
                if (downloader != null)
                {
                    m_pDownloader = downloader;
                    m_downloadState = DwonloadStatus.Downloading;
                    Module1.RP_StartDownloadItunes(downloader);
                }
            }
        }

        /// <summary>
        /// Stops the download in the native downloader, which deletes the part it wrote; the state
        /// goes back to None and the downloader is dropped.
        /// </summary>
        public unsafe void StopDownladItunes()
        {
            if (m_pDownloader != null)
            {
                Module1.RP_StopDownloadItunes(m_pDownloader);
                m_pDownloader = null;
            }
            m_downloadState = DwonloadStatus.None;
        }

        /// <summary>
        /// Installs the packages of the setup, each reported through RaiseInstallProgressChangedEvent.
        /// </summary>
        public unsafe void InstallItunes(string setupPath)
        {
            fixed (char* pSetupPath = setupPath)
            {
                Module1.RP_InstallItunes(pSetupPath);
            }
        }

        /// <summary>
        /// The state is updated before the native call; with no downloader both are skipped and the
        /// state does not change.
        /// </summary>
        public unsafe void PauseDownloadItunes()
        {
            if (m_pDownloader != null)
            {
                m_downloadState = DwonloadStatus.Paused;
                Module1.RP_PauseDownloadItunes(m_pDownloader);
            }
        }

        /// <summary>
        /// Sets the state to Downloading before resuming; does nothing when no downloader exists.
        /// </summary>
        public unsafe void ResumeDownloadItunes()
        {
            if (m_pDownloader != null)
            {
                m_downloadState = DwonloadStatus.Downloading;
                Module1.RP_ResumeDownloadItunes(m_pDownloader);
            }
        }

        public DwonloadStatus GetDownloadState()
        {
            return m_downloadState;
        }

        public unsafe iTunesRepairWrapper()
        {
            m_pDownloader = null;
            m_downloadState = DwonloadStatus.None;
        }

        /// <summary>
        /// Subscribers receive the byte counts unchanged, for example 50 of 200 for a download one
        /// quarter done; the state becomes Complete when the whole size is reached.
        /// </summary>
        public void RaiseDownloadProgressChangedEvent(long downSize, long allSize)
        {
            if (downSize >= allSize)
            {
                m_downloadState = DwonloadStatus.Complete;
            }
            ProgressCallBack evt = this.DownloadProgressChangedEvent;
            if (evt != null)
            {
                evt(downSize, allSize);
            }
        }

        /// <summary>
        /// The native name is converted before the subscriber check, so it is converted even with
        /// no subscribers.
        /// </summary>
        public unsafe void RaiseInstallProgressChangedEvent(int msiCount, char* currentMsiName, int iProgress, int iProgressTotal)
        {
            string currentInstallName = StringConverter.ToCSharpString(currentMsiName);
            InstallCallBack evt = this.InstallProgressChangedEvent;
            if (evt != null)
            {
                evt(msiCount, currentInstallName, iProgress, iProgressTotal);
            }
        }

        protected unsafe void* m_pDownloader;
        protected DwonloadStatus m_downloadState;
    }
}
