/*
 * Opens the scale, printer and cash drawer in turn through one shared instance. It reads a weight,
 * prints it and opens the drawer, and it prints the error message for any device that fails to
 * open.
 */
using System;
using CybeRa;

var pos = CybeRaOPOS.GetCybeRa("tsx3Scale", "tsx3Print", "tsx3Cash");
string errMsg;
// Starts at 0, so the printer prints 0 when the scale never opens.
int weight = 0;

if (pos.OpenScale(out errMsg))
{
    int tare;
    int result = pos.GetData(out weight, out tare);
    Console.WriteLine("result " + result + ", weight " + weight + ", tare " + tare + ", steady " + pos.IsSteady);
    pos.CloseScale();
}
else
{
    Console.WriteLine("Scale: " + errMsg);
}

if (pos.OpenPrinter(out errMsg))
{
    pos.Print("Weight: " + weight + "\n");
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
