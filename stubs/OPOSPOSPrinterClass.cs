// Stand-in for the OPOS POS printer control and its printer: what it prints goes to standard output.
using System;

namespace OposPOSPrinter_CCO
{
    public class OPOSPOSPrinterClass : OposStub.OposDevice
    {
        public int PrintNormal(int station, string data)
        {
            int state = State();
            if (state != 0)
            {
                return state;
            }
            // Stations: 1 journal, 2 receipt, 4 slip.
            if (station != 1 && station != 2 && station != 4)
            {
                return 106;
            }
            Console.Write(data);
            return 0;
        }
    }
}
