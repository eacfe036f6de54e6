// Stand-in for what the OPOS controls share: open, claim, enable, release and close, with the
// OPOS result codes. The real controls are Windows COM controls that do not run here.
namespace OposStub
{
    public abstract class OposDevice
    {
        private bool _open;

        private bool _claimed;

        private bool _enabled;

        public bool DeviceEnabled
        {
            get { return _enabled; }
            set { _enabled = value && _claimed; }
        }

        public int Open(string deviceName)
        {
            if (_open)
            {
                return 106;
            }
            if (string.IsNullOrEmpty(deviceName))
            {
                return 109;
            }
            _open = true;
            return 0;
        }

        public int ClaimDevice(int timeout)
        {
            if (!_open)
            {
                return 101;
            }
            _claimed = true;
            return 0;
        }

        public int ReleaseDevice()
        {
            if (!_claimed)
            {
                return _open ? 103 : 101;
            }
            _claimed = _enabled = false;
            return 0;
        }

        public int Close()
        {
            if (!_open)
            {
                return 101;
            }
            _open = _claimed = _enabled = false;
            return 0;
        }

        /// <summary>
        /// 0 when the device may work, else the result code that refuses the call.
        /// </summary>
        protected int State()
        {
            return !_open ? 101 : _enabled ? 0 : 105;
        }
    }
}
