/*
 * Plain holder for one device's identity and status strings. Each property reads and writes its
 * own private field with no checks, so any value, null included, is stored as given, and every
 * field starts null.
 */
namespace DllWrapper.Connection
{
    /// <summary>
    /// Base of DeviceModeInfo. ConnectionService keys its device map on UniqueDeviceID, so that
    /// property must be set before a record reaches it.
    /// </summary>
    public class DeviceInfo
    {
        private string _DeviceName;
        private string _DeviceClass;
        private string _ProductType;
        private string _ProductVersion;
        private string _SerialNumber;
        /// <summary>
        /// Used as the dictionary key in ConnectionService: a null value makes its add or lookup
        /// throw ArgumentNullException, and two records with the same value count as one device.
        /// </summary>
        private string _UniqueDeviceID;
        private string _UniqueChipID;
        private string _BuildVersion;
        private string _FirmwareVersion;
        private string _ActivationState;
        private string _PhoneNumber;

        public string DeviceName
        {
            get { return this._DeviceName; }
            set { this._DeviceName = value; }
        }
        public string DeviceClass
        {
            get { return this._DeviceClass; }
            set { this._DeviceClass = value; }
        }
        public string ProductType
        {
            get { return this._ProductType; }
            set { this._ProductType = value; }
        }
        public string ProductVersion
        {
            get { return this._ProductVersion; }
            set { this._ProductVersion = value; }
        }
        public string SerialNumber
        {
            get { return this._SerialNumber; }
            set { this._SerialNumber = value; }
        }
        public string UniqueDeviceID
        {
            get { return this._UniqueDeviceID; }
            set { this._UniqueDeviceID = value; }
        }
        public string UniqueChipID
        {
            get { return this._UniqueChipID; }
            set { this._UniqueChipID = value; }
        }
        public string BuildVersion
        {
            get { return this._BuildVersion; }
            set { this._BuildVersion = value; }
        }
        public string FirmwareVersion
        {
            get { return this._FirmwareVersion; }
            set { this._FirmwareVersion = value; }
        }
        public string ActivationState
        {
            get { return this._ActivationState; }
            set { this._ActivationState = value; }
        }
        public string PhoneNumber
        {
            get { return this._PhoneNumber; }
            set { this._PhoneNumber = value; }
        }
    }
}
