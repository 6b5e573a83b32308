/*
 * Tracks connected devices and forwards their mode changes. Instance() creates the one shared
 * ConnectionService under a mutex, and AcceptStateChangedEvent creates the native listener on
 * first use and switches delivery on or off. Each change that reaches OnDeviceModeChanged first
 * adds or removes the device in a map keyed by UniqueDeviceID, then raises
 * DeviceStateChangedEvent. IsDeviceLocked and WaitForDeviceState query the native side directly,
 * without the map.
 */
using System.Collections.Generic;
using System.Threading;

public class ConnectionServiceSingleton
{
    protected static DllWrapper.Connection.ConnectionService _instance;
    protected static Mutex _mut = new Mutex();

    protected ConnectionServiceSingleton()
    {
    }

    public static DllWrapper.Connection.ConnectionService Instance()
    {
        // The same double-checked creation as the other singletons: the outer test avoids the
        // mutex, and the inner one stops a second construction.
        if (_instance == null)
        {
            _mut.WaitOne();
            try
            {
                if (_instance == null)
                {
                    _instance = new DllWrapper.Connection.ConnectionService();
                }
            }
            finally
            {
                _mut.ReleaseMutex();
            }
        }
        return _instance;
    }
}

namespace DllWrapper.Connection
{
    /// <summary>
    /// Values are not contiguous (1 to 6, then 44, 55, 88), so code must not treat them as a range.
    /// </summary>
    public enum DEVICE_STATE
    {
        STATE_NONE = -1,
        STATE_NORMAL = 1,
        STATE_DISCONNECT = 2,
        STATE_DFU = 3,
        STATE_NOT_DFU = 4,
        STATE_RECOVERY = 5,
        STATE_NOT_RECOVERY = 6,
        STATE_TRUST = 44,
        STATE_NOT_TRUST = 55,
        STATE_NOT_UNLOCK = 88,
    }

    public delegate void DeviceStateChangedEventHandler(object sender, DeviceModeInfo info);

    public class ConnectionService : ConnectionServiceSingleton
    {
        private unsafe IConnectListener* m_pListener;

        // 保存当前设备
        private Dictionary<string, DeviceModeInfo> m_Devices;
        public event DeviceStateChangedEventHandler DeviceStateChangedEvent;

        public unsafe ConnectionService()
        {
            m_pListener = null;

            m_Devices = new Dictionary<string, DeviceModeInfo>();
        }

        public void OnDeviceModeChanged(DeviceModeInfo info)
        {
            // Only these three states remove a device; every other state, STATE_NONE, STATE_TRUST
            // and STATE_NOT_UNLOCK included, adds it.
            if (info.State != DEVICE_STATE.STATE_DISCONNECT
                && info.State != DEVICE_STATE.STATE_NOT_DFU
                && info.State != DEVICE_STATE.STATE_NOT_RECOVERY)
            {
                AddDevice(info);
            }
            else
            {
                RemoveDevice(info);
            }

            // The map is updated before handlers run, and the local copy guards against a handler
            // being removed between the null check and the call.
            DeviceStateChangedEventHandler evt = this.DeviceStateChangedEvent;
            if (evt != null)
            {
                evt(this, info);
            }
        }

        /// <summary>
        /// Creates the native listener on the first call, then tells it whether to pass device
        /// mode changes on to OnDeviceModeChanged.
        /// </summary>
        public unsafe void AcceptStateChangedEvent(bool flag)
        {
            if (m_pListener == null)
            {
                m_pListener = Module1.CreateConnectListener();
            }
            Module1.AcceptStateChangedEvent(m_pListener, flag);
        }

        /// <summary>
        /// True when the device with that handle last reported STATE_NOT_UNLOCK.
        /// </summary>
        public bool IsDeviceLocked(int deviceHandle)
        {
            return Module1.IsDeviceLocked(deviceHandle);
        }

        /// <summary>
        /// The state of a device in one of the given states, waiting up to timeout milliseconds for
        /// one; STATE_NONE when the time runs out.
        /// </summary>
        public unsafe DEVICE_STATE WaitForDeviceState(int timeout, List<DEVICE_STATE> state)
        {
            // The list is copied to an array and pinned so the native side gets a stable int
            // pointer, which works because the enum's underlying type is int; a null list throws
            // at ToArray.
            DEVICE_STATE[] states = state.ToArray();
            fixed (DEVICE_STATE* pStates = states)
            {
                return (DEVICE_STATE)Module1.WaitForDeviceState(timeout, (int*)pStates, states.Length);
            }
        }


        protected void AddDevice(DeviceModeInfo info)
        {
            // A repeated ID leaves the first stored record in place, so a later state change for
            // the same device does not replace it.
            if (!m_Devices.ContainsKey(info.UniqueDeviceID))
            {
                m_Devices.Add(info.UniqueDeviceID, info);
            }
        }

        protected void RemoveDevice(DeviceModeInfo info)
        {
            // Removing an ID that isn't present does nothing.
            if (m_Devices.ContainsKey(info.UniqueDeviceID))
            {
                m_Devices.Remove(info.UniqueDeviceID);
            }
        }

    }
}
