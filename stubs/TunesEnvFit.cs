// Stand-in for the native iTunes environment-fit manager, which can't be had here, and for the
// Windows and iTunes installation that it looks at: the folder that the ProgramFiles environment
// variable names.
using System;
using System.IO;
using System.Runtime.InteropServices;
using DllWrapper.CheckiTunesStore;

namespace TunesEnvFit
{
    public struct IiTunesEnvFitCallback
    {
        public int m_unused;
    }

    public struct IiTunesEnvFitManager
    {
        public int m_unused;
    }
}

internal static unsafe partial class Module1
{
    public static TunesEnvFit.IiTunesEnvFitManager* CreateiTunesEnvFitManager()
    {
        return (TunesEnvFit.IiTunesEnvFitManager*)NativeMemory.AllocZeroed((nuint)sizeof(TunesEnvFit.IiTunesEnvFitManager));
    }

    public static void DestroyiTunesEnvFitManager(TunesEnvFit.IiTunesEnvFitManager* manager)
    {
        NativeMemory.Free(manager);
    }

    /// <summary>
    /// iTunes/iTunes.exe under ProgramFiles is iTunes, a WindowsApps/AppleInc.iTunes_* folder there
    /// is iTunes from the Store, and neither is no iTunes.
    /// </summary>
    public static int CheckTunesEnv(TunesEnvFit.IiTunesEnvFitManager* manager)
    {
        string programFiles = Environment.GetEnvironmentVariable("ProgramFiles");
        if (string.IsNullOrEmpty(programFiles))
        {
            return (int)TunesEnvResult.TAG_TUNES_ENV_RESULT_NO_ITUNES;
        }
        if (File.Exists(Path.Combine(programFiles, "iTunes", "iTunes.exe")))
        {
            return (int)TunesEnvResult.TAG_TUNES_ENV_RESULT_HAS_ITUNES;
        }
        string windowsApps = Path.Combine(programFiles, "WindowsApps");
        if (Directory.Exists(windowsApps) && Directory.GetDirectories(windowsApps, "AppleInc.iTunes_*").Length > 0)
        {
            return (int)TunesEnvResult.TAG_TUNES_ENV_RESULT_HAS_ITUNES_FROM_STORE;
        }
        return (int)TunesEnvResult.TAG_TUNES_ENV_RESULT_NO_ITUNES;
    }

    /// <summary>
    /// Succeeds where iTunes is found; where none is, reports the error and then a failed fit.
    /// </summary>
    public static void FitTunesEnv(TunesEnvFit.IiTunesEnvFitManager* manager)
    {
        int result = CheckTunesEnv(manager);
        bool found = result != (int)TunesEnvResult.TAG_TUNES_ENV_RESULT_NO_ITUNES;
        if (!found)
        {
            EnvFitWrapperSingleton.Instance().OnTunesEnvError(result, "iTunes is not installed");
        }
        EnvFitWrapperSingleton.Instance().OnFittedTunesEnv(found);
    }
}
