/*
 * Wraps a native register manager as one shared RegisterWrapper built by Instance() under a mutex.
 * Register passes the email and code to the manager as pinned wide strings. The outcome comes back
 * as a plain int through OnCheckRegisterValidChanged, which casts it to RegisterResult and raises
 * CheckRegisterValidEvent. LicenceInfo is a separate holder of licence fields with no checks.
 */
using System.Threading;

public class RegisterWrapperSingleton
{
    protected static DllWrapper.Register.RegisterWrapper _instance;
    protected static Mutex _mut = new Mutex();

    protected RegisterWrapperSingleton()
    {
    }

    public static DllWrapper.Register.RegisterWrapper Instance()
    {
        // The outer test skips the mutex once the instance is built; the inner one stops a thread
        // that waited from building a second instance.
        if (_instance == null)
        {
            _mut.WaitOne();
            try
            {
                if (_instance == null)
                {
                    _instance = new DllWrapper.Register.RegisterWrapper();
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

namespace DllWrapper.Register
{
    public delegate void CheckRegisterValidEventHandler(object sender, RegisterResult state);

    /// <summary>
    /// OnCheckRegisterValidChanged casts the native int without a range check, so a number outside
    /// -1 to 8 arrives as an unnamed enum value.
    /// </summary>
    public enum RegisterResult
    {
        REGISTER_RESULT_NONE = -1,
        REGISTER_RESULT_SUCCESS = 0,            // success
        REGISTER_RESULT_CODE_INVALID = 1,   // register code is invalid
        REGISTER_RESULT_EMAI_LINVALID = 2,  // email address is invalid
        REGISTER_RESULT_EXPIRE = 3,
        REGISTER_RESULT_PC_LIMITED = 4,  // the PC is more than the limit
        REGISTER_RESULT_BLACKLIST = 5,
        REGISTER_RESULT_NO_BUY_ITEM = 6,
        REGISTER_RESULT_DEVICE_LIMITED = 7,    // 设备超限
        REGISTER_RESULT_COUNT = 8,
    }

    public class LicenceInfo
    {
        private string _Key;
        private int _PCLimit;
        private int _DeviceLimit;
        private int _TimeLimit;
        private int _ExpireTime;
        private bool _IsAgent;

        public string Key
        {
            get { return this._Key; }
            set { this._Key = value; }
        }

        public int PCLimit
        {
            get { return this._PCLimit; }
            set { this._PCLimit = value; }
        }

        public int DeviceLimit
        {
            get { return this._DeviceLimit; }
            set { this._DeviceLimit = value; }
        }

        public int TimeLimit
        {
            get { return this._TimeLimit; }
            set { this._TimeLimit = value; }
        }

        public int ExpireTime
        {
            get { return this._ExpireTime; }
            set { this._ExpireTime = value; }
        }

        public bool IsAgent
        {
            get { return this._IsAgent; }
            set { this._IsAgent = value; }
        }
    }

    public class RegisterWrapper : RegisterWrapperSingleton
    {
        private unsafe IRegisterManager* m_registerManager;
        public unsafe RegisterWrapper()
        {
            // The manager pointer is fetched once and used for every Register call.
            m_registerManager = Module1.GetRegisterObj();
        }

        /// <summary>
        /// Hands the email and code to the manager, whose answer comes back through
        /// OnCheckRegisterValidChanged.
        /// </summary>
        public unsafe void Register(string email, string code)
        {
            // Pinning keeps the strings from moving during the native call; the pointers are valid
            // only inside this block, and a null string gives a null pointer.
            fixed (char* pEmail = email, pCode = code)
            {
                Module1.Register(m_registerManager, pEmail, pCode);
            }
        }

        public event CheckRegisterValidEventHandler CheckRegisterValidEvent;
        public void OnCheckRegisterValidChanged(int result)
        {
            // The local copy means an unsubscribe on another thread between the check and the call
            // can't leave null to invoke.
            CheckRegisterValidEventHandler evt = this.CheckRegisterValidEvent;
            if (evt != null)
            {
                evt(this, (RegisterResult)result);
            }
        }
    }
}
