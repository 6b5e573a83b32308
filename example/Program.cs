using System;
using System.IO;
using DllWrapper.FeedBack;
using DllWrapper.Weblog;

// Usage: Example <file to report> <iTunes setup: a zip of .msi files>
WeblogWrapper webLog = new WeblogWrapper();
string fileID = "";
int result = new FeedBack(webLog).ReportFile(Path.GetFileName(args[0]), args[0], ref fileID);
Console.WriteLine($"Report: result {result}, file ID {fileID}");
webLog.GetUserInfo();
Console.WriteLine($"User GUID {webLog.GetUserGuid()}, user ID {webLog.GetUserID()}");
