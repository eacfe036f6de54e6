/*
 * Drives a scale, a receipt printer and a cash drawer through their OPOS control objects, all held
 * by one shared instance. GetCybeRa creates that instance on its first call and stores the three
 * device names that the Open methods later pass to each control's Open. Each device is opened as
 * Open, then ClaimDevice, then enabling it, and each Close method reverses that: disable, release,
 * close. Status events from the scale keep IsSteady current, and callers can read it alongside
 * GetData.
 */
using System;

namespace CybeRa
{
    public class CybeRaOPOS
    {
        #region Fields

        /// <summary>
        /// The default device names are replaced only by the GetCybeRa call that creates the
        /// instance.
        /// </summary>
        protected static string _scaleName = "tsx3Scale";

        protected static string _printerName = "tsx3Print";

        protected static string _cashName = "tsx3Cash";

        /// <summary>
        /// This single shared instance is returned by every successful GetCybeRa call.
        /// </summary>
        private static CybeRaOPOS _cybeRaOPOS = null;

        /// <summary>
        /// This field is null if creating the control threw in the constructor. The Open methods
        /// check for null, but the tare, zero and read methods expect a scale already opened
        /// through OpenScale.
        /// </summary>
        private OposScale_CCO.OPOSScaleClass _scale;

        private OposPOSPrinter_CCO.OPOSPOSPrinterClass _printer;

        private OposCashDrawer_CCO.OPOSCashDrawerClass _cash;

        /// <summary>
        /// Scale_StatusUpdateEvent writes this value whenever the scale reports a status.
        /// </summary>
        public bool IsSteady { get; set; }

        #endregion

        #region TSX3ceャゥ{鳅

        // O家ンベ焊]hㄑ跑’小D

        /// <summary>
        /// 玜芠tTSX3锣NiH块J矪ン计
        /// </summary>
        public static CybeRaOPOS GetCybeRa(string scaleName, string printerName, string cashName)
        {
            // If anything throws, the message is appended to test.txt in the working directory and
            // null is returned.
            try
            {
                // Names are stored only when the instance is first created. For example,
                // GetCybeRa("a","b","c") followed by GetCybeRa("x","y","z") returns the same
                // object, and the names stay a, b and c.
                if (_cybeRaOPOS == null)
                {
                    _cybeRaOPOS = new CybeRaOPOS();
                    _scaleName = scaleName;
                    _printerName = printerName;
                    _cashName = cashName;
                }
                return _cybeRaOPOS;
            }
            catch (Exception ex)
            {
                System.IO.File.AppendAllText("test.txt", ex.Message);
                return null;
            }
        }

        /// <summary>
        /// い砫env䥿
        /// </summary>
        private CybeRaOPOS()
        {
            // Each control is created in its own try block, so a failure to create one leaves that
            // field null without stopping the other two.
            try
            {
                if (_scale == null)
                {
                    _scale = new OposScale_CCO.OPOSScaleClass();
                    // The handler is attached once, when the control is created, so reopening the
                    // scale does not add it again.
                    _scale.StatusUpdateEvent += new OposScale_CCO._IOPOSScaleEvents_StatusUpdateEventEventHandler(Scale_StatusUpdateEvent);
                }
            }
            catch 
            {
                _scale = null;
            }
            try
            {
                if (_printer == null)
                {
                    _printer = new OposPOSPrinter_CCO.OPOSPOSPrinterClass();
                }
            }
            catch
            {
                _printer = null;
            }
            try
            {
                if (_cash == null)
                {
                    _cash = new OposCashDrawer_CCO.OPOSCashDrawerClass();
                }
            }
            catch
            {
                _cash = null;
            }
        }

        #endregion

        #region 虫t参Bk

        public bool OpenScale(out string errMsg)
        {
            errMsg = string.Empty;

            var result = false;
            if (_scale == null)
            {
                errMsg = "Scale control not created";
                return result;
            }
            // A return code of 0 means success; any other code is put into errMsg as a number.
            int rec = _scale.Open(_scaleName);
            if (rec == 0)
            {
                // This waits up to 2000 ms to get exclusive use of the device.
                int rc = _scale.ClaimDevice(2000);
                if (rc == 0)
                {
                    // Status events and the live weight read by GetData need StatusNotify 2
                    // (enabled) before the scale is enabled.
                    _scale.StatusNotify = 2;
                    _scale.DeviceEnabled = true;
                    // DeviceEnabled is read back to confirm it took effect. If it did not,
                    // CloseScale disables, releases and closes the device.
                    if (_scale.DeviceEnabled)
                    {
                        result = true;

                    }
                    else
                    {
                        errMsg = "DeviceEnabled failed: false";
                        CloseScale();
                    }
                }
                else
                {
                    errMsg = "ClaimDevice failed: " + rc;
                    // The claim did not succeed, so only Close is needed here and ReleaseDevice is
                    // skipped.
                    _scale.Close();
                }

            }
            else
            {
                // Open failed, so there is nothing to close.
                errMsg = "Open failed: " + rec;
            }

            return result;
        }

        // vCㄏノ_am
        public void CloseScale()
        {
            // This runs all three shutdown steps whether or not OpenScale got past Open.
            if (_scale != null)
            {
                _scale.DeviceEnabled = false;
                _scale.ReleaseDevice();
                _scale.Close();
            }
        }
        /// <summary>
        /// 玡篶
        /// </summary>
        public void ClearTare()
        {
            // Setting the tare to 0 means later readings are no longer reduced by a container
            // weight.
            _scale.TareWeight = 0;
        }

        /// <summary>
        /// ]m玡篶
        /// </summary>
        public void SetTare()
        {
            int weight;
            // Waits up to 2000 ms for a reading, and the weight read becomes the tare; a failed
            // read leaves the tare as it was.
            int re = _scale.ReadWeight(out weight, 2000);
            if (re == 0)
            {
                _scale.TareWeight = weight;
            }
        }

        public void SetZero()
        {
            _scale.ZeroScale();
        }
        /// <summary>
        /// 眔芠z
        /// </summary>
        private void Scale_StatusUpdateEvent(int Data)
        {
            // Only status values 11 and 13 count as steady; any other status sets IsSteady to
            // false.
            IsSteady = Data == 11 || Data == 13;
        }

        /// <summary>
        /// 玡眔惠crゼね翴
        /// </summary>
        public int GetData(out int decWeight, out int tareWeight)
        {
            // The weight returned by ReadWeight, which waits up to 200 ms, is thrown away. The
            // method returns ReadWeight's result code, while decWeight comes from ScaleLiveWeight
            // and tareWeight from TareWeight, so both outputs are filled even when the code is not
            // 0.
            int r = _scale.ReadWeight(out _, 200);
            decWeight = _scale.ScaleLiveWeight;

            tareWeight = _scale.TareWeight;

            return r;
        }

        /// <summary>
        /// This follows the same open, claim and enable sequence and the same error messages as
        /// OpenScale, but without setting StatusNotify.
        /// </summary>
        public bool OpenPrinter(out string errMsg)
        {
            errMsg = string.Empty;

            var result = false;
            if (_printer == null)
            {
                errMsg = "Printer control not created";
                return result;
            }
            int rec = _printer.Open(_printerName);
            if (rec == 0)
            {
                int rc = _printer.ClaimDevice(2000);
                if (rc == 0)
                {
                    _printer.DeviceEnabled = true;
                    if (_printer.DeviceEnabled)
                    {
                        result = true;

                    }
                    else
                    {
                        errMsg = "DeviceEnabled failed: false";
                        ClosePrinter();
                    }
                }
                else
                {
                    errMsg = "ClaimDevice failed: " + rc;
                    _printer.Close();
                }

            }
            else
            {
                errMsg = "Open failed: " + rec;
            }

            return result;
        }

        public void Print(string text)
        {
            // Prints on the receipt station (2); the printer must have been opened through
            // OpenPrinter first.
            _printer.PrintNormal(2, text);
        }

        /// <summary>
        /// This disables, releases and closes the printer; it does not track whether the printer
        /// was opened.
        /// </summary>
        public void ClosePrinter()
        {
            if (_printer != null)
            {
                _printer.DeviceEnabled = false;
                _printer.ReleaseDevice();
                _printer.Close();

            }
        }

        /// <summary>
        /// This follows the same open, claim and enable sequence as OpenPrinter, using the cash
        /// drawer name.
        /// </summary>
        public bool OpenCash(out string errMsg)
        {
            errMsg = string.Empty;

            var result = false;
            if (_cash == null)
            {
                errMsg = "Cash drawer control not created";
                return result;
            }
            int rec = _cash.Open(_cashName);
            if (rec == 0)
            {
                int rc = _cash.ClaimDevice(2000);
                if (rc == 0)
                {
                    _cash.DeviceEnabled = true;
                    if (_cash.DeviceEnabled)
                    {
                        result = true;

                    }
                    else
                    {
                        errMsg = "DeviceEnabled failed: false";
                        CloseCashDrawer();
                    }
                }
                else
                {
                    errMsg = "ClaimDevice failed: " + rc;
                    _cash.Close();
                }

            }
            else
            {
                errMsg = "Open failed: " + rec;
            }

            return result;
        }

        /// <summary>
        /// Nothing happens if the control was not created; otherwise the drawer must already have
        /// been opened and enabled through OpenCash.
        /// </summary>
        public void OpenCashDrawer()
        {
            if (_cash != null)
            {
               
                _cash.OpenDrawer();
            }
        }
        /// <summary>
        /// This ends the session with the control that OpenCash started; it sends no command to the
        /// drawer itself.
        /// </summary>
        public void CloseCashDrawer()
        {
            if (_cash != null)
            {
                _cash.DeviceEnabled = false;
                _cash.ReleaseDevice();
                _cash.Close();
            }
        }
        #endregion
    }
}
