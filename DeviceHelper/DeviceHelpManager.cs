/*
 * Declares the contracts for USB device access: event arguments carrying a device count, handler
 * delegates that take them, an enum of two device kinds, and an interface for wrappers that open,
 * read, write, watch for devices and manage their event handlers.
 */
using System;
using System.Collections.Generic;

namespace DeviceHelper
{

    #region DeviceManager

    public class UsbDeviceInformEventArgs : EventArgs
    {
        /// <summary>
        /// Count of devices reported to handlers; nothing here sets or bounds it.
        /// </summary>
        public int DeviceCount { get; set; }
    }

    public delegate void RegisterNewDeviceFoundEventHandler(object sender, UsbDeviceInformEventArgs e);
    public delegate void RegisterDeviceDisconnectedEventHandler(object sender, UsbDeviceInformEventArgs e);
    public delegate void delHardgefunden(object sender, UsbDeviceInformEventArgs e);
    public delegate void delHardEntfernt(object sender, UsbDeviceInformEventArgs e);

    public enum DeviceEntity
    {
        WinUsb,
        Ftdi
    }

    public interface IDeviceWrapper : IDisposable
    {
        bool IsOpened { get; }
        void Close(bool closeWatcher);
        bool Open();
        /// <summary>
        /// Because the buffer is passed by ref, an implementation may replace the array rather than
        /// only fill it.
        /// </summary>
        bool Read(ref byte[] buffer);
        bool Write(byte[] data);
        event RegisterNewDeviceFoundEventHandler NewDeviceFound;
        event RegisterDeviceDisconnectedEventHandler DeviceDisconnected;
        List<String> GetDeviceList();
        /// <summary>
        /// Returns the handler delegate, which a caller can keep while ClearNewDevDelegat empties
        /// the event.
        /// </summary>
        RegisterNewDeviceFoundEventHandler BackupNewDev();
        RegisterDeviceDisconnectedEventHandler BackupRemoveDevice();
        void StartupCheckUSB();
        void ClearNewDevDelegat();
        void ClearDisconnectedDevDelegat();
        void SetPipeTimeOut(int inTimeOut, int outTimeOut);
        void SetPipeTimeDefault();
        void SetWatcher(bool enable);
    }

    #endregion DeviceManager

}
