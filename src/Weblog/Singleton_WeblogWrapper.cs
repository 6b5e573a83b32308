/*
 * Wraps a native web-log object created in the constructor and destroyed by Dispose. GetUserInfo
 * fetches the user GUID and ID and caches them, so GetUserGuid and GetUserID return null until it
 * has run. GetWebLog hands the raw pointer to other wrappers such as FeedBack.
 */
using System;
using System.Threading;

public class WeblogWrapperSingleton
{
    protected static DllWrapper.Weblog.WeblogWrapper _instance;
    protected static Mutex _mut = new Mutex();

    protected WeblogWrapperSingleton()
    {
    }
}

namespace DllWrapper.Weblog
{
    public class WeblogWrapper : WeblogWrapperSingleton, IDisposable
    {
        private unsafe IWebLog* m_pWebLog;
        private bool m_InitFlag;

        // user info
        private string m_UserGUID;
        private string m_UserID;

        public unsafe WeblogWrapper()
        {
            m_pWebLog = Module1.CreateExportObj();
        }

        private unsafe void DestroyWebLog()
        {
            // A null pointer from creation is skipped.
            if (m_pWebLog != null)
            {
                Module1.DestroyExportObj(m_pWebLog);
            }
        }

        public string GetUserGuid()
        {
            return m_UserGUID;
        }

        public string GetUserID()
        {
            return m_UserID;
        }

        public unsafe void GetUserInfo()
        {
            // The GUID arrives as a byte string decoded as UTF-8, and the ID as a NUL-terminated
            // wide string.
            m_UserGUID = StringConverter.ToCSharpString(Module1.GetUserGuid(m_pWebLog), 65001);
            m_UserID = StringConverter.ToCSharpString(Module1.GetUserID(m_pWebLog));
        }

        /// <summary>
        /// Reports the operation's number to the web log.
        /// </summary>
        public unsafe void SendUserOperation(UserOperation operation)
        {
            Module1.SendUserOperation(m_pWebLog, (int)operation);
        }

        public unsafe IWebLog* GetWebLog()
        {
            return m_pWebLog;
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                DestroyWebLog();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            System.GC.SuppressFinalize(this);
        }
    }
}
