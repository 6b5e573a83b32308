/*
 * Wraps a native iTunes environment manager behind one lazily created shared instance. Instance()
 * builds the wrapper once under a mutex, and its constructor creates the native manager.
 * CheckTunesEnv and FitTunesEnv pass that manager to the native calls. Fitting results come back
 * as plain calls to OnFittedTunesEnv and OnTunesEnvError, which forward them to the two events.
 * Dispose destroys the manager and clears the pointer, so it belongs after the last native call.
 */
using System;
using System.Threading;

public class EnvFitWrapperSingleton
{
    protected static DllWrapper.CheckiTunesStore.iTunesEnvFitWrapper _instance;
    /// <summary>
    /// An unnamed, process-local mutex owned by the thread that waits on it, which is why the
    /// release sits in a finally on that same thread.
    /// </summary>
    protected static Mutex _mut = new Mutex();

    protected EnvFitWrapperSingleton()
    {
    }

    public static DllWrapper.CheckiTunesStore.iTunesEnvFitWrapper Instance()
    {
        // This unlocked first check skips the mutex once the instance exists.
        if (_instance == null)
        {
            _mut.WaitOne();
            try
            {
                // Checked again under the mutex because another thread may have built the instance
                // while this one waited.
                if (_instance == null)
                {
                    _instance = new DllWrapper.CheckiTunesStore.iTunesEnvFitWrapper();
                }
            }
            finally
            {
                // Runs even if the constructor throws, so the mutex is not left held and later
                // callers don't block forever.
                _mut.ReleaseMutex();
            }
        }
        return _instance;
    }
}

namespace DllWrapper.CheckiTunesStore
{
    public delegate void CheckiTunrsFitEventHandler(object sender, bool state);

    /// <summary>
    /// CheckTunesEnv casts the native int straight to this enum, so an unlisted number comes
    /// through as a bare numeric value.
    /// </summary>
    public enum TunesEnvResult
    {
        TAG_TUNES_ENV_RESULT_NONE = -1,
        TAG_TUNES_ENV_RESULT_HAS_ITUNES = 0,
        TAG_TUNES_ENV_RESULT_HAS_ITUNES_FROM_STORE = 1,
        TAG_TUNES_ENV_RESULT_NO_ITUNES = 2,
        TAG_TUNES_ENV_RESULT_COUNT = 3,
    }

    public delegate void iTunesEnvErrorEventHandler(object sender, int errorCode, string msg);

    public partial class iTunesEnvFitWrapper : EnvFitWrapperSingleton, IDisposable
    {
        public unsafe iTunesEnvFitWrapper()
        {
            m_iTunesEnvFitManager = Module1.CreateiTunesEnvFitManager();
        }

        /// <summary>
        /// Which iTunes the manager finds installed.
        /// </summary>
        public unsafe TunesEnvResult CheckTunesEnv()
        {
            return (TunesEnvResult)Module1.CheckTunesEnv(m_iTunesEnvFitManager);
        }

        /// <summary>
        /// The manager fits the environment to the iTunes that it finds and reports through
        /// OnFittedTunesEnv, first through OnTunesEnvError when it can't.
        /// </summary>
        public unsafe void FitTunesEnv()
        {
            Module1.FitTunesEnv(m_iTunesEnvFitManager);
        }

        public void OnFittedTunesEnv(bool success)
        {
            // Copying the event to a local first means a handler removed on another thread between
            // the check and the call can't leave a null delegate to invoke.
            CheckiTunrsFitEventHandler evt = this.CheckiTunrsFitEvent;
            if (evt != null)
            {
                evt(this, success);
            }
        }
        public void OnTunesEnvError(int errorCode, string msg)
        {
            iTunesEnvErrorEventHandler evt = this.iTunesEnvErrorEvent;
            if (evt != null)
            {
                evt(this, errorCode, msg);
            }
        }
        public event CheckiTunrsFitEventHandler CheckiTunrsFitEvent;
        public event iTunesEnvErrorEventHandler iTunesEnvErrorEvent;

        /// <summary>
        /// With disposing false nothing is released; only the true path destroys the native
        /// manager.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                DestroyEnvFitManager();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            System.GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Hands the manager to its native Destroy function and clears the pointer.
        /// </summary>
        private unsafe void DestroyEnvFitManager()
        {
            Module1.DestroyiTunesEnvFitManager(m_iTunesEnvFitManager);
            // Nulling the pointer keeps the wrapper from holding the address of a destroyed
            // manager.
            m_iTunesEnvFitManager = null;
        }
        private unsafe TunesEnvFit.IiTunesEnvFitManager* m_iTunesEnvFitManager;
        private unsafe TunesEnvFit.IiTunesEnvFitCallback* m_callback;
    }
}
