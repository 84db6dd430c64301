// Stand-in for the FTDI D2XX USB driver (FTD2XX_NET). No converter hardware is needed: the units
// it lists are named by the environment variable FTD2XX_STUB_UNITS (serial numbers separated by
// commas; no units when unset). An opened unit is a loopback: what is written is queued and read
// back. Written from the calls in FtdiWrapper/Ftdi.cs only.
using System;
using System.Collections.Generic;

namespace FTD2XX_NET
{
    public class FTDI
    {
        public enum FT_STATUS
        {
            FT_OK = 0,
            FT_DEVICE_NOT_FOUND = 2,
            FT_DEVICE_NOT_OPENED = 3,
            FT_INVALID_PARAMETER = 6
        }

        public enum FT_DATA_BITS : byte { FT_BITS_7 = 7, FT_BITS_8 = 8 }

        public enum FT_STOP_BITS : byte { FT_STOP_BITS_1 = 0, FT_STOP_BITS_2 = 2 }

        public enum FT_PARITY : byte { FT_PARITY_NONE = 0, FT_PARITY_ODD = 1, FT_PARITY_EVEN = 2 }

        public enum FT_FLOW_CONTROL : ushort { FT_FLOW_NONE = 0x0000, FT_FLOW_RTS_CTS = 0x0100 }

        /// <summary>
        /// Carries only the serial number, unlike the D2XX driver's node, which also reports flags,
        /// type, ID, location, description and handle.
        /// </summary>
        public class FT_DEVICE_INFO_NODE
        {
            public string SerialNumber;
        }

        public const string UnitsVariable = "FTD2XX_STUB_UNITS";

        private readonly Queue<byte> loopback = new Queue<byte>();
        private string openSerial;

        // What the last successful calls set on the open unit.
        public uint BaudRate { get; private set; }
        public string DataCharacteristics { get; private set; }
        public FT_FLOW_CONTROL FlowControl { get; private set; }
        public uint ReadTimeout { get; private set; }
        public uint WriteTimeout { get; private set; }

        private static List<string> units()
        {
            List<string> list = new List<string>();
            foreach (string serial in (Environment.GetEnvironmentVariable(UnitsVariable) ?? "").Split(','))
            {
                if (serial.Trim().Length > 0)
                {
                    list.Add(serial.Trim());
                }
            }
            return list;
        }

        public FT_STATUS GetNumberOfDevices(ref uint devcount)
        {
            devcount = (uint)units().Count;
            return FT_STATUS.FT_OK;
        }

        public FT_STATUS GetDeviceList(FT_DEVICE_INFO_NODE[] devicelist)
        {
            List<string> list = units();
            if (devicelist.Length < list.Count)
            {
                return FT_STATUS.FT_INVALID_PARAMETER;
            }
            for (int i = 0; i < list.Count; i++)
            {
                devicelist[i] = new FT_DEVICE_INFO_NODE { SerialNumber = list[i] };
            }
            return FT_STATUS.FT_OK;
        }

        public FT_STATUS OpenBySerialNumber(string serialnumber)
        {
            if (!units().Contains(serialnumber))
            {
                return FT_STATUS.FT_DEVICE_NOT_FOUND;
            }
            openSerial = serialnumber;
            loopback.Clear();
            return FT_STATUS.FT_OK;
        }

        public FT_STATUS Close()
        {
            if (openSerial == null)
            {
                return FT_STATUS.FT_DEVICE_NOT_OPENED;
            }
            openSerial = null;
            return FT_STATUS.FT_OK;
        }

        private FT_STATUS opened(Action apply)
        {
            if (openSerial == null)
            {
                return FT_STATUS.FT_DEVICE_NOT_OPENED;
            }
            apply();
            return FT_STATUS.FT_OK;
        }

        public FT_STATUS SetBaudRate(uint baudRate)
        {
            return opened(() => BaudRate = baudRate);
        }

        public FT_STATUS SetDataCharacteristics(FT_DATA_BITS dataBits, FT_STOP_BITS stopBits, FT_PARITY parity)
        {
            return opened(() => DataCharacteristics = string.Format("{0}/{1}/{2}", dataBits, stopBits, parity));
        }

        /// <summary>
        /// The xon and xoff characters are ignored in this stub, unlike the driver, which uses them
        /// for XON/XOFF flow control.
        /// </summary>
        public FT_STATUS SetFlowControl(FT_FLOW_CONTROL flowControl, byte xon, byte xoff)
        {
            return opened(() => FlowControl = flowControl);
        }

        public FT_STATUS SetTimeouts(uint readTimeout, uint writeTimeout)
        {
            return opened(() => { ReadTimeout = readTimeout; WriteTimeout = writeTimeout; });
        }

        public FT_STATUS GetRxBytesAvailable(ref uint rxQueue)
        {
            uint count = (uint)loopback.Count;
            FT_STATUS status = opened(() => { });
            rxQueue = status == FT_STATUS.FT_OK ? count : 0;
            return status;
        }

        public FT_STATUS Read(byte[] dataBuffer, uint numBytesToRead, ref uint numBytesRead)
        {
            if (openSerial == null)
            {
                return FT_STATUS.FT_DEVICE_NOT_OPENED;
            }
            if (dataBuffer.Length < numBytesToRead)
            {
                return FT_STATUS.FT_INVALID_PARAMETER;
            }
            numBytesRead = 0;
            // Returns at once with whatever is queued, possibly zero bytes, unlike the driver,
            // whose Read waits for the requested count until the read timeout; the ReadTimeout
            // stored here plays no part.
            while (numBytesRead < numBytesToRead && loopback.Count > 0)
            {
                dataBuffer[numBytesRead++] = loopback.Dequeue();
            }
            return FT_STATUS.FT_OK;
        }

        public FT_STATUS Write(byte[] dataBuffer, int numBytesToWrite, ref uint numBytesWritten)
        {
            if (openSerial == null)
            {
                return FT_STATUS.FT_DEVICE_NOT_OPENED;
            }
            for (int i = 0; i < numBytesToWrite; i++)
            {
                loopback.Enqueue(dataBuffer[i]);
            }
            numBytesWritten = (uint)numBytesToWrite;
            return FT_STATUS.FT_OK;
        }
    }
}
