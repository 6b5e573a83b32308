// Stand-in for the native device layer, which can't be had here, and for the iOS devices behind
// it: ReportDeviceMode plays a device reporting a mode change.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Threading;
using DllWrapper.Connection;

/// <summary>
/// The native listener: whether it passes device mode changes on.
/// </summary>
public struct IConnectListener
{
    public int m_accept;
}

/// <summary>
/// Keeps the last report of each connected device by its handle, and the listeners to pass reports
/// on to.
/// </summary>
public static class DeviceLayer
{
    internal static readonly object s_lock = new object();
    internal static readonly Dictionary<int, DeviceModeInfo> s_devices = new Dictionary<int, DeviceModeInfo>();
    internal static readonly List<IntPtr> s_listeners = new List<IntPtr>();

    /// <summary>
    /// Plays a device reporting a mode change: plugged in, another mode, or unplugged
    /// (STATE_DISCONNECT, which forgets the device). Each listener that accepts passes it on.
    /// </summary>
    public static unsafe void ReportDeviceMode(DeviceModeInfo info)
    {
        IntPtr[] listeners;
        lock (s_lock)
        {
            if (info.State == DEVICE_STATE.STATE_DISCONNECT)
            {
                s_devices.Remove(info.Handle);
            }
            else
            {
                s_devices[info.Handle] = info;
            }
            listeners = s_listeners.ToArray();
            Monitor.PulseAll(s_lock);
        }
        foreach (IntPtr listener in listeners)
        {
            if (Volatile.Read(ref ((IConnectListener*)listener)->m_accept) != 0)
            {
                ConnectionServiceSingleton.Instance().OnDeviceModeChanged(info);
            }
        }
    }
}

internal static unsafe partial class Module1
{
    public static IConnectListener* CreateConnectListener()
    {
        IConnectListener* listener = (IConnectListener*)NativeMemory.AllocZeroed((nuint)sizeof(IConnectListener));
        lock (DeviceLayer.s_lock)
        {
            DeviceLayer.s_listeners.Add((IntPtr)listener);
        }
        return listener;
    }

    public static void AcceptStateChangedEvent(IConnectListener* listener, bool flag)
    {
        Volatile.Write(ref listener->m_accept, flag ? 1 : 0);
    }

    public static bool IsDeviceLocked(int deviceHandle)
    {
        lock (DeviceLayer.s_lock)
        {
            return DeviceLayer.s_devices.TryGetValue(deviceHandle, out DeviceModeInfo info)
                && info.State == DEVICE_STATE.STATE_NOT_UNLOCK;
        }
    }

    /// <summary>
    /// The state of a connected device that is in one of the given states, waiting up to timeout
    /// milliseconds for one to report it; STATE_NONE when the time runs out.
    /// </summary>
    public static int WaitForDeviceState(int timeout, int* states, int count)
    {
        ReadOnlySpan<int> wanted = new ReadOnlySpan<int>(states, count);
        long deadline = Environment.TickCount64 + timeout;
        lock (DeviceLayer.s_lock)
        {
            while (true)
            {
                foreach (DeviceModeInfo device in DeviceLayer.s_devices.Values)
                {
                    if (wanted.Contains((int)device.State))
                    {
                        return (int)device.State;
                    }
                }
                long left = deadline - Environment.TickCount64;
                if (left <= 0 || !Monitor.Wait(DeviceLayer.s_lock, (int)left))
                {
                    return (int)DEVICE_STATE.STATE_NONE;
                }
            }
        }
    }
}
