/*
 * Exercises the Ftdi wrapper over the driver class, whose units come from an environment variable
 * that each test sets and Dispose clears. The tests cover listing serial numbers, opening with
 * fixed line settings, reading back written bytes, startup detection events, handler backup and
 * clearing, and read timeouts. They read the wrapper's private driver field to check the settings
 * it applied.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using DeviceHelper;
using FtdiWrapper;
using Xunit;

namespace ScuTools.Tests
{
    // The driver stand-in lists the units named in FTD2XX_STUB_UNITS.
    public class FtdiTests : IDisposable
    {
        private readonly Ftdi ftdi = new Ftdi();

        private static void Units(string serials)
        {
            // Null removes the variable, so the driver then lists no units.
            Environment.SetEnvironmentVariable(FTD2XX_NET.FTDI.UnitsVariable, serials);
        }

        private FTD2XX_NET.FTDI Driver()
        {
            return (FTD2XX_NET.FTDI)typeof(Ftdi).GetField("device", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(ftdi);
        }

        public void Dispose()
        {
            // xUnit creates a new instance for each test and disposes it afterwards, so each test
            // starts with no units and a fresh wrapper.
            Units(null);
            ftdi.Dispose();
        }

        [Fact]
        public void GetDeviceListGivesTheSerialNumbersOrNothing()
        {
            Assert.Empty(ftdi.GetDeviceList());
            Units("FT01,FT02");
            Assert.Equal(new List<string> { "FT01", "FT02" }, ftdi.GetDeviceList());
        }

        [Fact]
        public void OpenSetsTheLineOfTheFirstUnitAndCloseEndsIt()
        {
            Assert.False(ftdi.Open());
            Units("FT01");
            Assert.True(ftdi.Open());
            FTD2XX_NET.FTDI driver = Driver();
            // Open configures the first unit for 9600 baud, 8 data bits, 1 stop bit, no parity and
            // RTS/CTS flow control, with a read timeout of 5000 and a write timeout of 0.
            Assert.Equal(9600u, driver.BaudRate);
            Assert.Equal("FT_BITS_8/FT_STOP_BITS_1/FT_PARITY_NONE", driver.DataCharacteristics);
            Assert.Equal(FTD2XX_NET.FTDI.FT_FLOW_CONTROL.FT_FLOW_RTS_CTS, driver.FlowControl);
            Assert.Equal(5000u, driver.ReadTimeout);
            Assert.Equal(0u, driver.WriteTimeout);
            ftdi.Close(true);
            // After Close(true), and after Dispose below, Write and Read report false instead of
            // throwing.
            Assert.False(ftdi.Write(new byte[] { 1 }));
            byte[] buffer = new byte[4];
            Assert.False(ftdi.Read(ref buffer));

            Assert.True(ftdi.Open());
            ftdi.Dispose();
            Assert.False(ftdi.Write(new byte[] { 1 }));
        }

        [Fact]
        public void WrittenBytesAreReadBack()
        {
            Units("FT01");
            Assert.True(ftdi.Open());
            Assert.True(ftdi.Write(new byte[] { 0x10, 0x20, 0x30 }));
            byte[] buffer = new byte[8];
            Assert.True(ftdi.Read(ref buffer));
            // Read fills the buffer from the front with the bytes written and leaves the rest
            // zero.
            Assert.Equal(new byte[] { 0x10, 0x20, 0x30, 0, 0, 0, 0, 0 }, buffer);
            // Nothing queued: zero bytes are requested and the read still succeeds.
            Assert.True(ftdi.Read(ref buffer));
            Assert.Throws<NullReferenceException>(() => ftdi.Write(null));
        }

        [Fact]
        public void StartupCheckRaisesFoundWithTheCountOrDisconnected()
        {
            int found = -1, lost = -1;
            ftdi.NewDeviceFound += (s, e) => found = e.DeviceCount;
            ftdi.DeviceDisconnected += (s, e) => lost = e.DeviceCount;
            ftdi.StartupCheckUSB();
            Assert.Equal(-1, found);
            // With no units the check raises only DeviceDisconnected, with a count of 0.
            Assert.Equal(0, lost);
            Units("FT01,FT02,FT03");
            // lost is reset so that the second check can show no disconnect is raised when units
            // exist.
            lost = -1;
            ftdi.StartupCheckUSB();
            Assert.Equal(3, found);
            Assert.Equal(-1, lost);
        }

        [Fact]
        public void BackupReturnsTheHandlersAndClearRemovesThem()
        {
            int calls = 0;
            RegisterNewDeviceFoundEventHandler onFound = (s, e) => calls++;
            RegisterDeviceDisconnectedEventHandler onLost = (s, e) => calls += 10;
            ftdi.NewDeviceFound += onFound;
            ftdi.DeviceDisconnected += onLost;
            // Assert.Same shows that the backup returns the very delegate that was added.
            Assert.Same(onFound, ftdi.BackupNewDev());
            Assert.Same(onLost, ftdi.BackupRemoveDevice());

            ftdi.ClearNewDevDelegat();
            ftdi.ClearDisconnectedDevDelegat();
            Assert.Null(ftdi.BackupNewDev());
            Assert.Null(ftdi.BackupRemoveDevice());
            ftdi.StartupCheckUSB();
            Units("FT01");
            ftdi.StartupCheckUSB();
            // Cleared handlers get no call from either check, the one without units or the one
            // with a unit.
            Assert.Equal(0, calls);
        }

        [Fact]
        public void PipeTimeoutIsSetAndRestored()
        {
            Units("FT01");
            Assert.True(ftdi.Open());
            ftdi.SetPipeTimeOut(250);
            Assert.Equal(250u, Driver().ReadTimeout);
            ftdi.SetPipeTimeOut(-1);
            // -1 arrives as uint.MaxValue, the same 32 bits read as unsigned, and
            // SetPipeTimeDefault restores 5000.
            Assert.Equal(uint.MaxValue, Driver().ReadTimeout);
            ftdi.SetPipeTimeDefault();
            Assert.Equal(5000u, Driver().ReadTimeout);
        }
    }
}
