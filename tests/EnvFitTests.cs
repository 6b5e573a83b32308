/*
 * Checks how the environment check and fit react to what lies under ProgramFiles, by pointing that
 * variable at a temporary directory. CheckAndFit collects the check's result and the events both
 * calls raise, in the order they are raised.
 */
using System;
using System.Collections.Generic;
using System.IO;
using DllWrapper.CheckiTunesStore;
using Xunit;

public class EnvFitTests
{
    private static List<string> CheckAndFit(string programFiles, out TunesEnvResult result)
    {
        string saved = Environment.GetEnvironmentVariable("ProgramFiles");
        // The check reads this variable, so the temp directory decides what it finds. The finally
        // block restores the saved value, and a null saved value removes the variable again.
        Environment.SetEnvironmentVariable("ProgramFiles", programFiles);
        iTunesEnvFitWrapper envFit = EnvFitWrapperSingleton.Instance();
        List<string> events = new List<string>();
        CheckiTunrsFitEventHandler fitted = (sender, state) => events.Add("fit " + state);
        iTunesEnvErrorEventHandler error = (sender, code, msg) => events.Add("error " + code);
        envFit.CheckiTunrsFitEvent += fitted;
        envFit.iTunesEnvErrorEvent += error;
        try
        {
            result = envFit.CheckTunesEnv();
            envFit.FitTunesEnv();
        }
        finally
        {
            // Unhooking keeps these handlers from firing in later tests, since the singleton lives
            // on.
            envFit.CheckiTunrsFitEvent -= fitted;
            envFit.iTunesEnvErrorEvent -= error;
            Environment.SetEnvironmentVariable("ProgramFiles", saved);
        }
        return events;
    }

    [Fact]
    public void ITunesFromTheStoreIsFoundAndFitted()
    {
        string programFiles = Directory.CreateTempSubdirectory().FullName;
        Directory.CreateDirectory(Path.Combine(programFiles, "WindowsApps", "AppleInc.iTunes_12.13.0.9_x64"));

        List<string> events = CheckAndFit(programFiles, out TunesEnvResult result);

        Assert.Equal(TunesEnvResult.TAG_TUNES_ENV_RESULT_HAS_ITUNES_FROM_STORE, result);
        Assert.Equal(new[] { "fit True" }, events);
    }

    [Fact]
    public void NoITunesReportsTheErrorThenAFailedFit()
    {
        List<string> events = CheckAndFit(Directory.CreateTempSubdirectory().FullName, out TunesEnvResult result);

        Assert.Equal(TunesEnvResult.TAG_TUNES_ENV_RESULT_NO_ITUNES, result);
        // The check raises the error before the fit raises its failure.
        Assert.Equal(new[] { "error 2", "fit False" }, events);
    }
}
