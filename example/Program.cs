/*
 * Drives each wrapper once from top-level statements. It reports the first argument's file through
 * FeedBack and reads the weblog user. It feeds simulated device reports into the connection
 * singleton, checks and fits the environment, and tries a registration. It then downloads the
 * second argument to a temp zip and installs from it. Each singleton's events are subscribed
 * before the call that raises them, so their notices print. Both command-line arguments are
 * required, because indexing args throws IndexOutOfRangeException otherwise.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using DllWrapper.CheckiTunesStore;
using DllWrapper.Connection;
using DllWrapper.FeedBack;
using DllWrapper.Register;
using DllWrapper.TunesCare;
using DllWrapper.Weblog;

// Usage: Example <file to report> <iTunes setup: a zip of .msi files>
WeblogWrapper webLog = new WeblogWrapper();
string fileID = "";
// ReportFile fills fileID through ref. It returns 0 on success and -1 when the file cannot be
// read, leaving fileID as it was.
int result = new FeedBack(webLog).ReportFile(Path.GetFileName(args[0]), args[0], ref fileID);
Console.WriteLine($"Report: result {result}, file ID {fileID}");
webLog.GetUserInfo();
Console.WriteLine($"User GUID {webLog.GetUserGuid()}, user ID {webLog.GetUserID()}");

ConnectionService connection = ConnectionServiceSingleton.Instance();
connection.DeviceStateChangedEvent += (sender, info) => Console.WriteLine($"Device {info.UniqueDeviceID}, handle {info.Handle}: {info.State}");
// Without this, reports still update lock tracking but do not reach the handler.
connection.AcceptStateChangedEvent(true);
DeviceLayer.ReportDeviceMode(new DeviceModeInfo { UniqueDeviceID = "iPhone", Handle = 1, State = DEVICE_STATE.STATE_NOT_UNLOCK });
DeviceLayer.ReportDeviceMode(new DeviceModeInfo { UniqueDeviceID = "iPad", Handle = 2, State = DEVICE_STATE.STATE_NORMAL });
DeviceLayer.ReportDeviceMode(new DeviceModeInfo { UniqueDeviceID = "iPad", Handle = 2, State = DEVICE_STATE.STATE_RECOVERY });
// Handle 1 reads locked because its last report was STATE_NOT_UNLOCK.
Console.WriteLine($"Locked: iPhone {connection.IsDeviceLocked(1)}, iPad {connection.IsDeviceLocked(2)}");
// Returns STATE_NONE if no listed state is matched within 1000 ms.
DEVICE_STATE recovery = connection.WaitForDeviceState(1000, new List<DEVICE_STATE> { DEVICE_STATE.STATE_RECOVERY });
Console.WriteLine($"Waited for recovery: {recovery}");

iTunesEnvFitWrapper envFit = EnvFitWrapperSingleton.Instance();
envFit.iTunesEnvErrorEvent += (sender, errorCode, msg) => Console.WriteLine($"iTunes environment error {errorCode}: {msg}");
envFit.CheckiTunrsFitEvent += (sender, state) => Console.WriteLine($"iTunes environment fitted: {state}");
Console.WriteLine($"iTunes environment: {envFit.CheckTunesEnv()}");
envFit.FitTunesEnv();

RegisterWrapper register = RegisterWrapperSingleton.Instance();
register.CheckRegisterValidEvent += (sender, state) => Console.WriteLine($"Registration: {state}");
register.Register("user@example.com", "1234-5678");

iTunesRepairWrapper repair = RepairWrapperSingleton.Instance();
repair.DownloadProgressChangedEvent += (downSize, allSize) => Console.WriteLine($"Downloaded {downSize} of {allSize}");
repair.InstallProgressChangedEvent += (msiCount, name, progress, total) => Console.WriteLine($"Installing {name}: {progress} of {total}");
string setup = Path.Combine(Path.GetTempPath(), "iTunesSetup.zip");
repair.StartDownloadItunes(args[1], setup);
if (repair.GetDownloadState() == DwonloadStatus.None)
{
    Console.WriteLine($"The download of {args[1]} did not start");
    return;
}
// Spins with no timeout, so it returns only once the state reads Complete.
SpinWait.SpinUntil(() => repair.GetDownloadState() == DwonloadStatus.Complete);
Console.WriteLine("Download complete");
repair.InstallItunes(setup);
