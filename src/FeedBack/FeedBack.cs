/*
 * Uploads a file report through native code. FeedBack.ReportFile checks that the file exists, then
 * fills a FileReportWrapper, whose setters copy each string into a zeroed native MFileInfo. It
 * passes that to a ReportWrapper kept across calls. ReportWrapper frees the previous report's ID
 * before each new call and holds the ID the native side returns until the next report or Dispose.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using DllWrapper.Weblog;

namespace DllWrapper.FeedBack
{
    public class FileReportWrapper
    {
        public unsafe FileReportWrapper()
        {
            // The zeroed allocation makes every string field start as a null pointer, so the first
            // Store frees nothing.
            m_pInfo = (MFileInfo*)NativeMemory.AllocZeroed((nuint)sizeof(MFileInfo));
        }

        public unsafe string FileDesc { set { Store(&m_pInfo->FileDesc, value); } }
        public unsafe string FileMD5 { set { Store(&m_pInfo->FileMD5, value); } }
        public unsafe string FileName { set { Store(&m_pInfo->FileName, value); } }
        public unsafe string FilePath { set { Store(&m_pInfo->FilePath, value); } }
        public unsafe string LangCode { set { Store(&m_pInfo->LangCode, value); } }
        public unsafe string ReportType { set { Store(&m_pInfo->ReportType, value); } }
        public unsafe string Version { set { Store(&m_pInfo->Version, value); } }

        /// <summary>
        /// Replaces a field's native wide string with a copy of value.
        /// </summary>
        private static unsafe void Store(char** field, string value)
        {
            // Frees the old copy before storing the new one, so setting a field twice doesn't keep
            // both; a null value stores a null pointer.
            Marshal.FreeHGlobal((IntPtr)(*field));
            *field = (char*)Marshal.StringToHGlobalUni(value);
        }

        public unsafe MFileInfo* Info
        {
            get { return m_pInfo; }
        }

        private unsafe MFileInfo* m_pInfo;
    }

    public class ReportWrapper : IDisposable
    {
        /// <summary>
        /// Hands the file info to the native report call and returns its result, 0 on success; the
        /// ID that it gives back replaces an earlier one.
        /// </summary>
        public unsafe int Report(FileReportWrapper fileInfo)
        {
            // Releases the previous ID first, so a pointer from an earlier GetID must not be used
            // after this call.
            DestroyReport();
            sbyte* id = null;
            // id starts null, and the native call writes the new ID's address into it; that
            // address is kept even when the result is not 0.
            int result = Module1.ReportFile(fileInfo.Info, &id);
            m_pID = id;
            return result;
        }

        public unsafe sbyte* GetID()
        {
            return m_pID;
        }

        private unsafe void DestroyReport()
        {
            Module1.delete(m_pID, 1);
            m_pID = null;
        }
        private unsafe sbyte* m_pID;
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                DestroyReport();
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
			if (m_ReportWrapper == null)
			{
				m_ReportWrapper = new ReportWrapper();
			}
			// A missing file returns -1 without any native call and leaves fileID unchanged.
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
			if (result == 0)
			{
				// fileID is set only on success, read from the native NUL-terminated byte string.
				fileID = new string(m_ReportWrapper.GetID());
			}
			return result;
		}
	}
}
