using System;
using System.Collections.Generic;
using FTD2XX_NET;

namespace FtdiWrapper
{
    /// <summary>
    /// Contract for one converter unit. Deriving from IDisposable lets callers hold it in a using
    /// block.
    /// </summary>
    public interface IFtdiWrapper: IDisposable
    {
        /// <summary>
        /// Ftdi的关闭
        /// </summary>
        void Close(bool closeWatcher);

        /// <summary>
        /// 获取设备列表
        /// </summary>
        List<string> GetDeviceList();

        //ftdi的打开
        bool Open();

        /// <summary>
        /// Read-only through this interface; the setter exists only on Ftdi.
        /// </summary>
        bool IsOpened { get; }

        /// <summary>
        /// 从缓冲区读数据
        /// </summary>
        bool Read(ref byte[] buffer);

        /// <summary>
        /// 写数据到缓冲区
        /// </summary>
        bool Write(byte[] data);

        /// <summary>
        /// ndp290的插拔注册
        /// </summary>
        event DeviceHelper.RegisterNewDeviceFoundEventHandler NewDeviceFound;

        /// <summary>
        /// ndp290的移除注册
        /// </summary>
        event DeviceHelper.RegisterDeviceDisconnectedEventHandler DeviceDisconnected;

        /// <summary>
        /// 备份f当前设备插拔事件
        /// </summary>
        /// <returns>新设备插拔事件</returns>
        DeviceHelper.RegisterNewDeviceFoundEventHandler BackupNewDev();

        /// <summary>
        /// 备份f当前设备移除事件
        /// </summary>
        /// <returns>设备移除事件</returns>
        DeviceHelper.RegisterDeviceDisconnectedEventHandler BackupRemoveDevice();
        
        /// <summary>
        /// USB的状态检查
        /// </summary>
        void StartupCheckUSB();

        //清除所有插拔的委托
        void ClearNewDevDelegat();
        //移除所有设备移除委托
        void ClearDisconnectedDevDelegat();
        //设置设备管道的响应时间
        void SetPipeTimeOut(int time);
        //设备管道响应时间默认
        void SetPipeTimeDefault();

        void SetWatcher(bool enable);

    }
}
