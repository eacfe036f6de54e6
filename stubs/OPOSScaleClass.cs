// Stand-in for the OPOS scale control and its scale. The gross weight on the platter, in
// thousandths of the unit, is read from OPOS_SCALE_WEIGHT at each read (unset: empty platter).
using System;

namespace OposScale_CCO
{
    public delegate void _IOPOSScaleEvents_StatusUpdateEventEventHandler(int Data);

    public class OPOSScaleClass : OposStub.OposDevice
    {
        private int _zero;

        private int _statusNotify;

        public event _IOPOSScaleEvents_StatusUpdateEventEventHandler StatusUpdateEvent;

        public int TareWeight { get; set; }

        public int ScaleLiveWeight { get; private set; }

        /// <summary>
        /// 2 turns status events and the live weight on; taken only while the scale is not enabled.
        /// </summary>
        public int StatusNotify
        {
            set
            {
                if (!DeviceEnabled)
                {
                    _statusNotify = value;
                }
            }
        }

        public int ReadWeight(out int weightData, int timeout)
        {
            weightData = 0;
            int state = State();
            if (state != 0)
            {
                return state;
            }
            int weight = Platter() - _zero - TareWeight;
            if (weight < 0)
            {
                Notify(16, 0);
                return 114;
            }
            weightData = weight;
            Notify(weight == 0 ? 13 : 11, weight);
            return 0;
        }

        public int ZeroScale()
        {
            int state = State();
            if (state == 0)
            {
                _zero = Platter();
            }
            return state;
        }

        private static int Platter()
        {
            string weight = Environment.GetEnvironmentVariable("OPOS_SCALE_WEIGHT");
            return string.IsNullOrEmpty(weight) ? 0 : int.Parse(weight);
        }

        private void Notify(int status, int liveWeight)
        {
            if (_statusNotify == 2)
            {
                ScaleLiveWeight = liveWeight;
                StatusUpdateEvent?.Invoke(status);
            }
        }
    }
}
