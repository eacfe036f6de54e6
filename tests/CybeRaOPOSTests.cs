/*
 * Tests the shared CybeRaOPOS instance against the stub devices. Platter sets the weight that the
 * stub scale reads from the environment, Output captures what the stubs write to the console, and
 * OpenScale asserts that the scale opens. Every test gets the same instance, so each one closes
 * its device, and the zero test restores a zero of 0.
 */
using System;
using System.IO;
using CybeRa;
using Xunit;

namespace CybeRa.Tests
{
    // One class, so the tests run one at a time against the one instance; each closes what it opens.
    public class CybeRaOPOSTests
    {
        private static CybeRaOPOS Get()
        {
            return CybeRaOPOS.GetCybeRa("tsx3Scale", "tsx3Print", "tsx3Cash");
        }

        private static void Platter(string weight)
        {
            Environment.SetEnvironmentVariable("OPOS_SCALE_WEIGHT", weight);
        }

        private static CybeRaOPOS OpenScale()
        {
            var pos = Get();
            string errMsg;
            Assert.True(pos.OpenScale(out errMsg), errMsg);
            return pos;
        }

        /// <summary>
        /// Restoring the old writer in finally keeps the redirect from leaking into later tests
        /// when the action throws.
        /// </summary>
        private static string Output(Action action)
        {
            var writer = new StringWriter();
            var console = Console.Out;
            Console.SetOut(writer);
            try
            {
                action();
            }
            finally
            {
                Console.SetOut(console);
            }
            return writer.ToString();
        }

        [Fact]
        public void InstanceIsSharedAndKeepsTheFirstNames()
        {
            var pos = Get();
            Assert.Same(pos, CybeRaOPOS.GetCybeRa("", "", ""));
            string errMsg;
            // The stub's Open fails with 109 on an empty name, so a printer that still opens shows
            // the first names were kept.
            Assert.True(pos.OpenPrinter(out errMsg), errMsg);
            pos.ClosePrinter();
        }

        [Fact]
        public void PrinterOpensOnceAndPrintsUntilClosed()
        {
            var pos = Get();
            string errMsg;
            Assert.True(pos.OpenPrinter(out errMsg), errMsg);
            // A second open returns the stub's already-open code 106, which the message reports.
            Assert.False(pos.OpenPrinter(out errMsg));
            Assert.Equal("Open failed: 106", errMsg);
            Assert.Equal("Line 1\nLine 2\n", Output(() => { pos.Print("Line 1\n"); pos.Print("Line 2\n"); }));
            pos.ClosePrinter();
            // Once the printer is closed, the stub refuses to print with 101 and writes nothing.
            Assert.Equal("", Output(() => pos.Print("Line 3\n")));
        }

        [Fact]
        public void CashDrawerOpensOnlyWhileTheDeviceIsOpen()
        {
            var pos = Get();
            string errMsg;
            Assert.True(pos.OpenCash(out errMsg), errMsg);
            Assert.False(pos.OpenCash(out errMsg));
            Assert.Equal("Open failed: 106", errMsg);
            Assert.Equal("Cash drawer opened" + Environment.NewLine, Output(pos.OpenCashDrawer));
            pos.CloseCashDrawer();
            Assert.Equal("", Output(pos.OpenCashDrawer));
        }

        [Fact]
        public void ScaleWeighs()
        {
            var pos = OpenScale();
            // Cleared first, so the assertion below shows that the read itself set it.
            pos.IsSteady = false;
            Platter("1250");
            Assert.Equal(0, pos.GetData(out int weight, out int tare));
            Assert.Equal((1250, 0), (weight, tare));
            Assert.True(pos.IsSteady);
            pos.CloseScale();
        }

        [Fact]
        public void TareIsTheWeightReadAndClears()
        {
            var pos = OpenScale();
            Platter("300");
            pos.SetTare();
            Platter("1300");
            pos.GetData(out int weight, out int tare);
            // 1300 less the 300 tare gives 1000.
            Assert.Equal((1000, 300), (weight, tare));
            Platter("100");
            pos.SetTare();
            pos.GetData(out weight, out tare);
            // At 100 the stub's net weight is 100 - 0 - 300 = -200, which fails with 114, and the
            // test expects the tare to stay 300.
            Assert.Equal(300, tare);
            pos.ClearTare();
            Platter("1300");
            pos.GetData(out weight, out tare);
            Assert.Equal((1300, 0), (weight, tare));
            pos.CloseScale();
        }

        [Fact]
        public void ZeroReadsZeroAndBelowZeroIsAnUnsteadyError()
        {
            var pos = OpenScale();
            Platter("200");
            pos.SetZero();
            Assert.Equal(0, pos.GetData(out int weight, out int tare));
            Assert.Equal(0, weight);
            Assert.True(pos.IsSteady);
            Platter("100");
            // 100 less the 200 zero is -100, so the stub returns 114 and sends status 16.
            Assert.NotEqual(0, pos.GetData(out weight, out tare));
            Assert.False(pos.IsSteady);
            // Clearing the variable makes the platter read 0, so zeroing again resets the offset
            // for the tests that follow.
            Platter(null);
            pos.SetZero();
            pos.CloseScale();
        }
    }
}
