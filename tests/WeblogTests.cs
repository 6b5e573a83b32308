/*
 * Checks the weblog user data and the operation log it appends under the temp directory. It also
 * checks the FeedBack file report, which derives a file ID from the file's content.
 */
using System;
using System.IO;
using DllWrapper.FeedBack;
using DllWrapper.Weblog;
using Xunit;

// The tests share the singletons and the stand-ins' state, so they run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class WeblogTests
{
    [Fact]
    public void UserInfoIsFilledAndOperationsAreRecorded()
    {
        using WeblogWrapper webLog = new WeblogWrapper();
        // GetUserInfo is called before reading the GUID and ID, as in the example.
        webLog.GetUserInfo();
        Assert.True(Guid.TryParse(webLog.GetUserGuid(), out _));
        Assert.Equal(Environment.UserName, webLog.GetUserID());

        webLog.SendUserOperation(UserOperation.USER_OPERATION_STARTUP);
        string[] log = File.ReadAllLines(Path.Combine(Path.GetTempPath(), "DllWrapper", "weblog.log"));
        // The log's last line holds the user GUID and the operation's number.
        Assert.Equal(webLog.GetUserGuid() + " 10201", log[^1]);
    }

    [Fact]
    public void ReportFileGivesTheFilesMD5AsItsID()
    {
        string path = Path.GetTempFileName();
        File.WriteAllText(path, "hello");
        FeedBack feedBack = new FeedBack(new WeblogWrapper());
        string fileID = "unset";

        Assert.Equal(0, feedBack.ReportFile("report.txt", path, ref fileID));
        Assert.Equal("5d41402abc4b2a76b9719d911017c592", fileID);

        // A missing file returns -1 and leaves the ref argument holding its previous value.
        Assert.Equal(-1, feedBack.ReportFile("report.txt", path + ".missing", ref fileID));
        Assert.Equal("5d41402abc4b2a76b9719d911017c592", fileID);
    }
}
