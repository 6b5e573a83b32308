using System;
using System.IO;
using DllWrapper.Weblog;

namespace DllWrapper.FeedBack
{
    /// <summary>
    /// Exposes the native file-info pointer held by this wrapper.
    /// </summary>
    public class FileReportWrapper
    {
        public unsafe MFileInfo* Info
        {
            get { return m_pInfo; }
        }

        private unsafe MFileInfo* m_pInfo;
    }

    public class ReportWrapper : IDisposable
    {

        public unsafe sbyte* GetID()
        {
            return m_pID;
        }

        /// <summary>
        /// Clears the pointer after deleting, so later GetID calls return null.
        /// </summary>
        private unsafe void DestoryReport()
        {
            Module1.delete(m_pID, 1);
            m_pID = null;
        }
        private unsafe sbyte* m_pID;
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                DestoryReport();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            System.GC.SuppressFinalize(this);
        }
    }

	public class FeedBack
	{
		/// <summary>
		/// Takes the native pointer from the web log wrapper, so that wrapper must not be disposed
		/// while this object is in use.
		/// </summary>
		public unsafe FeedBack(WeblogWrapper webLog)
		{
			m_FileReportWrapper = null;
			m_ReportWrapper = null;
			m_pWebLog = webLog.GetWebLog();
		}
		private unsafe IWebLog* m_pWebLog;
		private FileReportWrapper m_FileReportWrapper;
		private ReportWrapper m_ReportWrapper;

		public unsafe int ReportFile(string name, string path, ref string fileID)
		{
			// One ReportWrapper is created lazily and reused for every report.
			if (m_ReportWrapper == null)
			{
				m_ReportWrapper = new ReportWrapper();
			}
			// A missing file returns -1 before anything is built or sent.
			if (!File.Exists(path))
			{
				return -1;
			}
			m_FileReportWrapper = new FileReportWrapper();
			m_FileReportWrapper.FileDesc = string.Empty;
			m_FileReportWrapper.FileMD5 = string.Empty;
			m_FileReportWrapper.FileName = name;
			m_FileReportWrapper.FilePath = path;
			m_FileReportWrapper.LangCode = string.Empty;
			m_FileReportWrapper.ReportType = "102";
			m_FileReportWrapper.Version = string.Empty;
			int result = m_ReportWrapper.Report(m_FileReportWrapper);
			// The ID is copied only on success; otherwise fileID keeps the caller's value.
			if (result == 0)
			{
				fileID = new string(m_ReportWrapper.GetID());
			}
			return result;
		}
	}
}
