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
            Assert.True(pos.OpenPrinter(out errMsg), errMsg);
            pos.ClosePrinter();
        }

        [Fact]
        public void PrinterOpensOnceUntilClosed()
        {
            var pos = Get();
            string errMsg;
            Assert.True(pos.OpenPrinter(out errMsg), errMsg);
            Assert.False(pos.OpenPrinter(out errMsg));
            Assert.Equal("Open failed: 106", errMsg);
            pos.ClosePrinter();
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
    }
}
