/*
 * Extends the device record with the int handle and the DEVICE_STATE that ConnectionService uses
 * to decide whether the device is kept or dropped.
 */
namespace DllWrapper.Connection
{
    public class DeviceModeInfo : DeviceInfo
    {
        private int _Handle;
        private DEVICE_STATE _State;

        public DEVICE_STATE State
        {
            get { return this._State; }
            set { this._State = value; }
        }
        public int Handle
        {
            get { return this._Handle; }
            set { this._Handle = value; }
        }
    }
}
