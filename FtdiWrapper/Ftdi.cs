/*
 * Wraps a single FTDI USB serial unit through FTD2XX_NET. It lists attached units by serial
 * number, opens the first one with a fixed line setup, then moves raw bytes with Read and Write.
 * One FTDI object serves every method, and ftStatus holds the status of the latest driver call, so
 * each call overwrites it. Open only succeeds after GetDeviceList finds a unit, and Read, Write
 * and the timeout setters act on the handle Open leaves. StartupCheckUSB reports the current unit
 * count through the two events, whose handler chains can also be read out or cleared.
 */
using System;
using System.Collections.Generic;
using NLogWrapper;
using FTD2XX_NET;

namespace FtdiWrapper
{
    public class Ftdi : IFtdiWrapper
    {

        /// <summary>
        /// Created with the object and reused across Open, Close and Dispose, so reopening uses the
        /// same driver wrapper.
        /// </summary>
        private FTD2XX_NET.FTDI device = new FTD2XX_NET.FTDI();

        private DeviceHelper.RegisterNewDeviceFoundEventHandler newDeviceFound;
        private DeviceHelper.RegisterDeviceDisconnectedEventHandler deviceDisconnected;

        private static NLogWrapper.INlogger _log = new NLogWrapper.Nlogger("Ftdi");

        /// <summary>
        /// Status of the most recent driver call made through this field; a failed Open leaves the
        /// first failing status here.
        /// </summary>
        private FTD2XX_NET.FTDI.FT_STATUS ftStatus = FTD2XX_NET.FTDI.FT_STATUS.FT_OK;

        private bool isOpened = false;

        public bool IsOpened
        {
            get { return isOpened; }
            set { isOpened = value; }
        }

        /// <summary>
        /// Explicit add/remove store handlers in private fields, so the Backup methods can return
        /// the chains and the Clear methods can reset them.
        /// </summary>
        public event DeviceHelper.RegisterNewDeviceFoundEventHandler NewDeviceFound
        {
            add { this.newDeviceFound += value; }
            remove { this.newDeviceFound -= value; }
        }

        public event DeviceHelper.RegisterDeviceDisconnectedEventHandler DeviceDisconnected
        {
            add { this.deviceDisconnected += value; }
            remove { this.deviceDisconnected -= value; }
        }

        /// <summary>
        /// 备份f当前设备插拔事件
        /// </summary>
        /// <returns>新设备插拔事件</returns>
        public DeviceHelper.RegisterNewDeviceFoundEventHandler BackupNewDev()
        {
            //返回当前新设备事件
            return this.newDeviceFound;
        }

        /// <summary>
        /// 备份当前设备移除事件
        /// </summary>
        /// <returns>设备移除事件</returns>
        public DeviceHelper.RegisterDeviceDisconnectedEventHandler BackupRemoveDevice()
        {
            //返回当前设备移除事件
            return this.deviceDisconnected;
        }

        //移除所有设备移除委托
        public void ClearDisconnectedDevDelegat()
        {
            //清除设备移除所有委托
            this.deviceDisconnected = (DeviceHelper.RegisterDeviceDisconnectedEventHandler)Delegate.RemoveAll(deviceDisconnected, deviceDisconnected);

        }

        //清除所有插拔的委托
        public void ClearNewDevDelegat()
        {
            //清除插拔所有委托
            this.newDeviceFound = (DeviceHelper.RegisterNewDeviceFoundEventHandler)Delegate.RemoveAll(newDeviceFound, newDeviceFound);

        }

        public void Close(bool closeWatcher)
        {
            device.Close();
        }


        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            // Releases the driver handle, so the unit is free again.
            if (disposing)
            {
                device.Close();
            }
        }

        /// <summary>
        /// An empty list is returned when no unit is attached or the list call does not return
        /// FT_OK.
        /// </summary>
        public List<string> GetDeviceList()
        {
            List<string> deviceName = new List<string>();
            uint deviceCount = 0;
            // The returned status is not stored, and deviceCount stays at 0 unless the driver
            // fills it, giving a zero-length array.
            device.GetNumberOfDevices(ref deviceCount);
            FTD2XX_NET.FTDI.FT_DEVICE_INFO_NODE[] devList = new FTD2XX_NET.FTDI.FT_DEVICE_INFO_NODE[deviceCount];
            ftStatus = device.GetDeviceList(devList);
            if (ftStatus == FTD2XX_NET.FTDI.FT_STATUS.FT_OK) {
                foreach (var item in devList) {
                    deviceName.Add(item.SerialNumber.ToString());
                }
            }
            return deviceName;
        }

        /// <summary>
        /// ftdi的打开
        /// </summary>
        public bool Open()
        {
            bool isSuccess = false;
            // The whole list is built only to pick its first entry; with two units attached, the
            // one listed first is opened.
            List<string> deviceList = GetDeviceList();
            if (deviceList.Count == 0)
            {
                return isSuccess;
            }
            //Open by serial number
            ftStatus = device.OpenBySerialNumber(deviceList[0]);
            if (ftStatus == FTD2XX_NET.FTDI.FT_STATUS.FT_OK)
            {
                // Each setup step runs only if the previous one returned FT_OK: 9600 baud, 8 data
                // bits, 1 stop bit, no parity, RTS/CTS flow, then timeouts.
                ftStatus = device.SetBaudRate(9600);
                if (ftStatus == FTD2XX_NET.FTDI.FT_STATUS.FT_OK)
                {
                    ftStatus = device.SetDataCharacteristics(FTD2XX_NET.FTDI.FT_DATA_BITS.FT_BITS_8, FTD2XX_NET.FTDI.FT_STOP_BITS.FT_STOP_BITS_1, FTD2XX_NET.FTDI.FT_PARITY.FT_PARITY_NONE);
                    if (ftStatus == FTD2XX_NET.FTDI.FT_STATUS.FT_OK)
                    {
                        // 0x11 and 0x13 are passed as the library's Xon and Xoff arguments.
                        ftStatus = device.SetFlowControl(FTD2XX_NET.FTDI.FT_FLOW_CONTROL.FT_FLOW_RTS_CTS, 0x11, 0x13);
                        if (ftStatus == FTD2XX_NET.FTDI.FT_STATUS.FT_OK)
                        {
                            // Read timeout of 5000 ms, matching what SetPipeTimeDefault restores.
                            ftStatus = device.SetTimeouts(5000, 0);
                            if (ftStatus == FTD2XX_NET.FTDI.FT_STATUS.FT_OK)
                            {
                                isSuccess = true;
                            }
                        }
                    }
                }
                // A unit whose line could not be set is closed again, so a later Open finds it
                // free; ftStatus keeps the failure.
                if (!isSuccess)
                {
                    device.Close();
                }
            }
            return isSuccess;
        }

        public bool Read(ref byte[] buffer)
        {
            bool isSuccess = false;
            uint numRxBytesAvailable = 0;
            // A failure here is only logged; the read below still runs with whatever count is in
            // numRxBytesAvailable.
            ftStatus = device.GetRxBytesAvailable(ref numRxBytesAvailable);
            if (ftStatus != FTD2XX_NET.FTDI.FT_STATUS.FT_OK) {
                _log.LogError("Ftdi: GetRxBytesAvailable error");
            }
            uint numBytesRead = 0;
            // Asks for exactly the bytes reported as waiting. numBytesRead is not passed back, so
            // the return value only reports the driver status.
            ftStatus = device.Read(buffer, numRxBytesAvailable, ref numBytesRead);
            if (ftStatus == FTD2XX_NET.FTDI.FT_STATUS.FT_OK)
            {
                isSuccess = true;
            }
            return isSuccess;
        }

        public void SetPipeTimeDefault()
        {
            device.SetTimeouts(5000, 0);
        }

        public void SetPipeTimeOut(int time)
        {
            // The int is cast to uint, so a negative value such as -1 becomes 4294967295 ms.
            device.SetTimeouts((uint)time, 0);
        }

        public void SetWatcher(bool enable)
        {
        }

        /// <summary>
        /// USB的状态检查
        /// </summary>
        public void StartupCheckUSB()
        {
            DeviceHelper.UsbDeviceInformEventArgs usbDeviceEventArgs = new DeviceHelper.UsbDeviceInformEventArgs();
            // The unit count is read once for the event data and listed again for the branch
            // below.
            int deviceCount = GetDeviceList().Count;
            usbDeviceEventArgs.DeviceCount = deviceCount;
            //获取设备数量
            if (GetDeviceList().Count > 0)
            {
                //触发新设别检测到的回调
                if (newDeviceFound != null)
                {
                    newDeviceFound(this, usbDeviceEventArgs);
                }
            }
            else
            {
                //触发设备移除的回调
                if (deviceDisconnected != null)
                {
                    deviceDisconnected(this, usbDeviceEventArgs);
                }
            }
        }

        public bool Write(byte[] data)
        {
            bool isSuccess = false;
            uint numBytesWritten = 0;
            // The whole array is written. A null array throws at data.Length before the driver is
            // called, and true reflects only FT_OK, not numBytesWritten.
            ftStatus = device.Write(data, data.Length, ref numBytesWritten);
            if (ftStatus == FTD2XX_NET.FTDI.FT_STATUS.FT_OK)
            {
                isSuccess = true;
            }
            return isSuccess;
        }
    }
}
