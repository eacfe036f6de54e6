// Stand-in for the OPOS cash drawer control and its drawer: opening it writes one line to standard output.
using System;

namespace OposCashDrawer_CCO
{
    public class OPOSCashDrawerClass : OposStub.OposDevice
    {
        public int OpenDrawer()
        {
            int state = State();
            if (state == 0)
            {
                Console.WriteLine("Cash drawer opened");
            }
            return state;
        }
    }
}
