// Stand-in for the native web log and feedback library and the statistics and feedback servers
// behind it, which can't be had here. The user GUID is made once and kept in a file, the user ID
// is the name of the user running the program, each operation is appended to a log file, and a
// reported file is copied into the stand-ins' folder.
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Security.Cryptography;

/// <summary>
/// The native web log: the user's GUID and ID as the native strings that it hands out.
/// </summary>
public struct IWebLog
{
    public std.@string m_userGuid;
    public std.wstring m_userID;
}

/// <summary>
/// The native description of a file to report, as NUL-terminated wide strings.
/// </summary>
public unsafe struct MFileInfo
{
    public char* FileDesc;
    public char* FileMD5;
    public char* FileName;
    public char* FilePath;
    public char* LangCode;
    public char* ReportType;
    public char* Version;
}

internal static unsafe partial class Module1
{
    public static IWebLog* CreateExportObj()
    {
        string guidFile = Path.Combine(Folder(), "guid.txt");
        if (!File.Exists(guidFile))
        {
            File.WriteAllText(guidFile, Guid.NewGuid().ToString());
        }
        IWebLog* webLog = (IWebLog*)NativeMemory.AllocZeroed((nuint)sizeof(IWebLog));
        std.@string.Assign(&webLog->m_userGuid, File.ReadAllText(guidFile));
        std.wstring.Assign(&webLog->m_userID, Environment.UserName);
        return webLog;
    }

    public static void DestroyExportObj(IWebLog* webLog)
    {
        std.wstring.Free((byte*)&webLog->m_userGuid, 1);
        std.wstring.Free((byte*)&webLog->m_userID, 2);
        NativeMemory.Free(webLog);
    }

    public static std.@string* GetUserGuid(IWebLog* webLog)
    {
        return &webLog->m_userGuid;
    }

    public static std.wstring* GetUserID(IWebLog* webLog)
    {
        return &webLog->m_userID;
    }

    /// <summary>
    /// Appends the user's GUID and the operation's number as one line to the log file.
    /// </summary>
    public static void SendUserOperation(IWebLog* webLog, int operation)
    {
        string guid = StringConverter.ToCSharpString(&webLog->m_userGuid, 65001);
        File.AppendAllText(Path.Combine(Folder(), "weblog.log"), guid + " " + operation + "\n");
    }

    /// <summary>
    /// Keeps a copy of the file under its name and gives back its MD5, in hex, as the file's ID;
    /// 1 when the file can't be read.
    /// </summary>
    public static int ReportFile(MFileInfo* info, sbyte** id)
    {
        byte[] data;
        try
        {
            data = File.ReadAllBytes(new string(info->FilePath));
        }
        catch (IOException)
        {
            return 1;
        }
        catch (UnauthorizedAccessException)
        {
            return 1;
        }
        File.WriteAllBytes(Path.Combine(Folder(), new string(info->FileName)), data);
        *id = NewString(Convert.ToHexStringLower(MD5.HashData(data)));
        return 0;
    }
}
