using System;
using CybeRa;

var pos = CybeRaOPOS.GetCybeRa("tsx3Scale", "tsx3Print", "tsx3Cash");
string errMsg;

if (pos.OpenPrinter(out errMsg))
{
    pos.Print("Receipt\n");
    pos.ClosePrinter();
}
else
{
    Console.WriteLine("Printer: " + errMsg);
}

if (pos.OpenCash(out errMsg))
{
    pos.OpenCashDrawer();
    pos.CloseCashDrawer();
}
else
{
    Console.WriteLine("Cash drawer: " + errMsg);
}
