/*
 * Drives the FtdiWrapper's Ftdi class from a console. Handlers print the unit count when a unit is
 * connected or disconnected. The using block disposes the Ftdi both after Close(true) and on the
 * early return when Open fails.
 */
using System;
using System.Text;
using FtdiWrapper;

namespace FtdiExample
{
    /// <summary>
    /// Lists the units, opens the first, writes and reads back, checks the USB state and closes.
    /// </summary>
    class Program
    {
        static void Main()
        {
            using (Ftdi ftdi = new Ftdi())
            {
                ftdi.NewDeviceFound += (s, e) => Console.WriteLine("NewDeviceFound: " + e.DeviceCount + " unit(s)");
                ftdi.DeviceDisconnected += (s, e) => Console.WriteLine("DeviceDisconnected: " + e.DeviceCount + " unit(s)");
                Console.WriteLine("Units: " + string.Join(", ", ftdi.GetDeviceList()));
                ftdi.StartupCheckUSB();
                if (!ftdi.Open())
                {
                    Console.WriteLine("Open failed");
                    return;
                }
                Console.WriteLine("Write: " + ftdi.Write(Encoding.ASCII.GetBytes("SCU?")));
                byte[] buffer = new byte[64];
                // Bytes of the 64-byte buffer that are not filled stay zero and are trimmed from
                // the text, so a short reply prints without padding.
                Console.WriteLine("Read: " + ftdi.Read(ref buffer) + " " + Encoding.ASCII.GetString(buffer).TrimEnd('\0'));
                ftdi.Close(true);
            }
        }
    }
}
