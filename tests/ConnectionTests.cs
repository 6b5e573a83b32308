/*
 * Exercises the connection singleton by pushing device reports through DeviceLayer, as a device
 * would. The tests check what reaches DeviceStateChangedEvent, IsDeviceLocked and
 * WaitForDeviceState. Each test uses its own handles, since the singleton's state carries across
 * tests.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using DllWrapper.Connection;
using Xunit;

public class ConnectionTests
{
    private static void Play(string id, int handle, DEVICE_STATE state)
    {
        DeviceLayer.ReportDeviceMode(new DeviceModeInfo { UniqueDeviceID = id, Handle = handle, State = state });
    }

    [Fact]
    public void ReportsReachTheEventWhileAcceptedAndLockIsAsked()
    {
        ConnectionService connection = ConnectionServiceSingleton.Instance();
        List<DEVICE_STATE> seen = new List<DEVICE_STATE>();
        connection.DeviceStateChangedEvent += (sender, info) => seen.Add(info.State);

        connection.AcceptStateChangedEvent(true);
        Play("locked", 11, DEVICE_STATE.STATE_NOT_UNLOCK);
        Play("normal", 12, DEVICE_STATE.STATE_NORMAL);
        Assert.Equal(new[] { DEVICE_STATE.STATE_NOT_UNLOCK, DEVICE_STATE.STATE_NORMAL }, seen);
        Assert.True(connection.IsDeviceLocked(11));
        Assert.False(connection.IsDeviceLocked(12));

        // With delivery off, the handler sees nothing more, yet the disconnect still clears the
        // lock on handle 11.
        connection.AcceptStateChangedEvent(false);
        Play("locked", 11, DEVICE_STATE.STATE_DISCONNECT);
        Play("normal", 12, DEVICE_STATE.STATE_DISCONNECT);
        Assert.Equal(2, seen.Count);
        Assert.False(connection.IsDeviceLocked(11));
    }

    [Fact]
    public void WaitForDeviceStateGetsAReportOrTimesOut()
    {
        ConnectionService connection = ConnectionServiceSingleton.Instance();
        List<DEVICE_STATE> dfu = new List<DEVICE_STATE> { DEVICE_STATE.STATE_DFU };
        // Fires on a pool thread after about 100 ms, while the wait below is blocking.
        Task.Delay(100).ContinueWith(t => Play("dfu", 21, DEVICE_STATE.STATE_DFU));
        Assert.Equal(DEVICE_STATE.STATE_DFU, connection.WaitForDeviceState(5000, dfu));
        // Disconnecting handle 21 leaves no DFU device, so the next 100 ms wait times out with
        // STATE_NONE.
        Play("dfu", 21, DEVICE_STATE.STATE_DISCONNECT);

        Assert.Equal(DEVICE_STATE.STATE_NONE, connection.WaitForDeviceState(100, dfu));
    }
}
