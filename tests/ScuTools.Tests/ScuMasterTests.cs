/*
 * Runs ScuMaster against the simulated controller. Each test connects a controller with chosen
 * settings and reads a master with FillModuleFromProtokoll. It then changes properties, writes
 * them back with WriteData2Device or WriteValuesToDevice, and reads a fresh master to see what
 * reached the device. Which fields are written depends on the operating mode, on
 * HasToWriteBasicSettings and on the device type, and the change date shows whether any write
 * happened. Other tests cover the CSV export, the struct copy, decimal counting and cyclic values.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading;
using DataStructSetLib;
using ModuleUs;
using UsbProtocoll;
using Xunit;

namespace ScuTools.Tests
{
    public class ScuMasterTests : IDisposable
    {
        public ScuMasterTests()
        {
            // Fixes the culture so that number texts in settings and assertions use '.' as the
            // decimal separator.
            Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
        }

        public void Dispose()
        {
            // Disconnecting after each test means a test that connects nothing, such as the first
            // check in UpdateCurrentValues, runs without a controller.
            ProtokollFactory.Disconnect();
        }

        private static ScuMaster Filled()
        {
            ScuMaster master = new ScuMaster();
            // Each call reads a new master, so a master filled after a write shows what the device
            // stored.
            master.FillModuleFromProtokoll();
            return master;
        }

        private static MasterRangeSettings Range(double lower, double upper, double lowerKalib, double upperKalib)
        {
            MasterRangeSettings range = new MasterRangeSettings();
            range.LowerBorder.value = lower;
            range.UpperBorder.value = upper;
            range.LowerKalibPos.value = lowerKalib;
            range.UpperKalibPos.value = upperKalib;
            return range;
        }

        [Fact]
        public void FillReadsTheMasterFromTheDevice()
        {
            Controller.Connect("Betriebsart=3", "Hysterese=0.5", "ObereSysGrenze=3000", "StromPos1=4.5", "InkrementImpuls=1024");
            ScuMaster master = Filled();
            Assert.Equal("4711", master.Ident);
            // Ident and MaschinenNr both come from the MaschNr setting, 4711.
            Assert.Equal("4711", master.MaschinenNr);
            Assert.Equal(ModuleType.scuMaster, master.Typ);
            Assert.Equal("USC42-I-DD-A", master.ArticelCode);
            Assert.Equal("V2.11", master.VersionCpu2);
            Assert.Equal(3, master.Betriebsart);
            // Mode 3 with PosSpeedEnable true gives driveDreh, while mode 2 with it false gives
            // drivePosGeber below.
            Assert.Equal(DriveSelect.driveDreh, master.DriveSelect);
            Assert.Equal(0.5, master.Hysterese.value);
            Assert.Equal(3000, master.RangeSettings.UpperBorder.value);
            Assert.Equal(4.5, master.Pos1.value);
            Assert.Equal(ImpulsSelect.imp1024, master.ImpulsSelect);
            Assert.Equal("mm", master.Unit);
            Assert.Equal("", master.UserDescription[0].value ?? "");
            // The label length of 18 matches the simulated device's field width. An unwritten
            // label may read as null, hence the fallback.
            Assert.Equal(18, master.UserDescription[0].max);
            // The machine number goes into the logging configuration.
            Assert.Equal("4711", NLog.LogManager.Configuration.Variables["SerialNr"].ToString());

            Controller.Connect("PosSpeedEnable=false");
            Assert.Equal(DriveSelect.drivePosGeber, Filled().DriveSelect);
        }

        [Fact]
        public void BasicSettingsInPositionAndFlowModeWriteBordersPresetFactorAndUnit()
        {
            foreach (string mode in new[] { "2", "4" })
            {
                // The mode chosen on the master is the one written, not the one read.
                SimulatedScu scu = Controller.Connect("Betriebsart=2");
                ScuMaster master = Filled();
                master.Betriebsart = ushort.Parse(mode);
                master.RangeSettings = Range(-10, 250.5, 1, 200);
                master.PresetValue = 12.5;
                master.Factor = new SingleValueDouble(2.5);
                master.Unit = "inch";
                master.Hysterese = new SingleValueDouble(3);
                // In both modes the write covers borders, preset, factor and unit, and the
                // hysteresis set to 3 must still read back as 0.
                master.WriteData2Device();

                ScuMaster again = Filled();
                Assert.Equal(-10, again.RangeSettings.LowerBorder.value);
                Assert.Equal(250.5, again.RangeSettings.UpperBorder.value);
                Assert.Equal(12.5, again.PresetValue);
                Assert.Equal(2.5, again.Factor.value);
                Assert.Equal("inch", again.Unit);
                Assert.Equal(int.Parse(mode), again.Betriebsart);
                // Position and flow mode leave calibration points and hysteresis alone.
                Assert.Equal(0, again.RangeSettings.UpperKalibPos.value);
                Assert.Equal(0, again.Hysterese.value);
                // Any write stamps the simulated device's change date, so a non-empty date proves
                // that something was written.
                Assert.NotEqual("", scu.ChangedDate);
            }
        }

        [Fact]
        public void BasicSettingsInSpeedModeWriteRangeHysteresisAndNMaxButNoPreset()
        {
            Controller.Connect("Betriebsart=3");
            ScuMaster master = Filled();
            master.RangeSettings = Range(0, 1500, 100, 1400);
            master.Hysterese = new SingleValueDouble(5);
            master.NMax = new SingleValueDouble(1800);
            master.PresetValue = 7;
            // In speed mode the preset of 7 is not written and reads back as 0, while the
            // calibration points, hysteresis and NMax are written.
            master.WriteData2Device();

            ScuMaster again = Filled();
            Assert.Equal(1400, again.RangeSettings.UpperKalibPos.value);
            Assert.Equal(100, again.RangeSettings.LowerKalibPos.value);
            Assert.Equal(1500, again.RangeSettings.UpperBorder.value);
            Assert.Equal(5, again.Hysterese.value);
            Assert.Equal(1800, again.NMax.value);
            Assert.Equal(0, again.PresetValue);
        }

        [Fact]
        public void BasicSettingsInAnyOtherModeWriteNothing()
        {
            SimulatedScu scu = Controller.Connect("Betriebsart=5");
            ScuMaster master = Filled();
            master.RangeSettings = Range(0, 99, 0, 0);
            master.UserDescription[0] = new SingleValueString("Presse", 0, 18, true);
            master.WriteData2Device();
            Assert.Equal(0, Filled().RangeSettings.UpperBorder.value);
            // Mode 5 writes neither the range nor the user description, so the change date stays
            // empty.
            Assert.Equal("", scu.ChangedDate);
        }

        [Fact]
        public void OptionsTabWritesOutputPresetResetInputOutputAndName()
        {
            Controller.Connect();
            ScuMaster master = Filled();
            // Turning HasToWriteBasicSettings off makes the write take the options path, and
            // ViewModi is enableOptions for the baseline controller.
            master.HasToWriteBasicSettings = false;
            Assert.Equal(ViewModi.enableOptions, master.ViewModi);
            master.Pos1 = new SingleValueDouble(4.12345);
            master.Pos2 = new SingleValueDouble(19.5);
            master.NMax = new SingleValueDouble(900);
            master.IoEnabled = false;
            master.Overflow = false;
            master.PosSpeedEnabled = false;
            master.ImpulsSelect = ImpulsSelect.imp512;
            master.PresetEnable = true;
            master.PresetValue = 33;
            master.ResetSettings = new ResetValues { resetOverResetIn = true };
            master.InputData = new ParaInput { presetAktiv = true, highActive = true, inputTi = 20 };
            master.OutputData = new ParaOutput { outTo = 3, outT = 4 };
            master.UserDescription[0] = new SingleValueString("Kran 2", 0, 18, true);
            master.WriteData2Device();

            ScuMaster again = Filled();
            // Pos1 comes back with three decimals, so 4.12345 reads as 4.123.
            Assert.Equal(4.123, again.Pos1.value);
            Assert.Equal(19.5, again.Pos2.value);
            Assert.Equal(900, again.NMax.value);
            Assert.False(again.IoEnabled);
            Assert.False(again.Overflow);
            // PosSpeedEnabled false reads back as the drivePosGeber drive.
            Assert.Equal(DriveSelect.drivePosGeber, again.DriveSelect);
            Assert.Equal(ImpulsSelect.imp512, again.ImpulsSelect);
            Assert.True(again.PresetEnable);
            Assert.Equal(33, again.PresetValue);
            Assert.True(again.ResetSettings.resetOverResetIn);
            Assert.False(again.ResetSettings.resetOverPowerIn);
            Assert.Equal(new ParaInput { presetAktiv = true, highActive = true, inputTi = 20 }, again.InputData);
            Assert.Equal(new ParaOutput { outTo = 3, outT = 4 }, again.OutputData);
            Assert.Equal("Kran 2", again.UserDescription[0].value);
        }

        [Fact]
        public void OptionsTabSkipsPresetInSpeedModeAndResetAndOutputOnUnsafeDevices()
        {
            // NOTDEF as the device type suppresses the reset and output writes, and mode 3
            // suppresses the preset, while the input settings are still written.
            Controller.Connect("Betriebsart=3", "DeviceType=NOTDEF");
            ScuMaster master = Filled();
            master.HasToWriteBasicSettings = false;
            master.PresetEnable = true;
            master.PresetValue = 33;
            master.ResetSettings = new ResetValues { resetOverPowerIn = true };
            master.OutputData = new ParaOutput { outTo = 3 };
            master.InputData = new ParaInput { resetAktiv = true };
            master.WriteData2Device();

            ScuMaster again = Filled();
            Assert.False(again.PresetEnable);
            Assert.Equal(0, again.PresetValue);
            Assert.False(again.ResetSettings.resetOverPowerIn);
            Assert.Equal(0, again.OutputData.outTo);
            Assert.True(again.InputData.resetAktiv);
        }

        [Fact]
        public void WriteValuesToDeviceWritesTheMasterOrTheSubModuleWithThatId()
        {
            SimulatedScu scu = Controller.Connect();
            ScuMaster master = Filled();
            PosSwitch pos = new PosSwitch { ModuleNbr = 1 };
            // The module takes the master's id, so its id becomes 4711-1.
            pos.FillModuleFromProtokoll(master.Ident, 0);
            master.AddModule(pos);
            pos.UserDescription[1] = new SingleValueString("Hub", 0, 18, true);
            master.UserDescription[0] = new SingleValueString("Master", 0, 18, true);
            master.HasToWriteBasicSettings = false;

            // Ids are the machine number for the master and machine number, hyphen, module number
            // for sub-modules. 4711-9 matches neither, so nothing is written.
            master.WriteValuesToDevice("4711-9");
            Assert.Equal("", scu.ChangedDate);

            master.WriteValuesToDevice("4711-1");
            // The simulated device pads labels to 18 characters with NUL, hence TrimEnd. Writing
            // the sub-module leaves the master's name unset.
            Assert.Equal("Hub", scu.Labels[1][1].TrimEnd('\0'));
            Assert.Null(scu.Master.UserBeZeichnung);

            master.WriteValuesToDevice("4711");
            Assert.Equal("Master", scu.Master.UserBeZeichnung);
        }

        [Fact]
        public void CsvExportOfTheMasterAndOfAllModules()
        {
            Controller.Connect("ObereSysGrenze=12345", "StromPos1=0.00042");
            ScuMaster master = Filled();
            Dictionary<string, string> row = master.GetStringValCsvExport();
            Assert.Equal("4711", row["Id"]);
            Assert.Equal("scuMaster", row["Type"]);
            // Numbers are exported in engineering notation with exponents in multiples of 3: 12345
            // becomes 12.345E3 and 0.00042 becomes 420E-6.
            Assert.Equal("12.345E3", row["UpperBorder"]);
            Assert.Equal("420E-6", row["pos1"]);
            Assert.Equal("true", row["posSpeedEnabled"]);
            Assert.Equal("0", row["DriveSelect"]);
            Assert.Equal("USC42-I-DD-A", row["DeviceType"]);
            // Nothing has been written yet, so the change date is empty, and just after connecting
            // the export shows 0:00 operating hours.
            Assert.Equal("", row["ZeitStempelLaetzteAenderung"]);
            Assert.Equal("0:00", row["CsvBetriebsstunden"]);

            SSI ssi = new SSI { ModuleNbr = 3 };
            ssi.FillModuleFromProtokoll(master.Ident, 0);
            master.AddModule(ssi);
            // There is one row for the master and one for each added module, in that order.
            List<Dictionary<string, string>> rows = master.GetAllModulesStringValCsvExport();
            Assert.Equal(2, rows.Count);
            Assert.Equal("4711", rows[0]["Id"]);
            Assert.Equal("4711-3", rows[1]["Id"]);

            // Without a controller the change date and operating hours fall back.
            ProtokollFactory.Disconnect();
            row = master.GetStringValCsvExport();
            Assert.Equal("", row["ZeitStempelLaetzteAenderung"]);
            Assert.Equal("0:00", row["CsvBetriebsstunden"]);
        }

        [Fact]
        public void CopyToStructStoresTheDriveFlagAsReadAndTheSubModuleIds()
        {
            Controller.Connect();
            ScuMaster master = Filled();
            PosSwitch pos = new PosSwitch { ModuleNbr = 1, KlemmkastenNbr = 2 };
            pos.FillModuleFromProtokoll(master.Ident, 0);
            master.AddModule(pos);
            ScuMasterStruct copy = (ScuMasterStruct)master.CopyToStruct();
            Assert.True(copy.posSpeedEnabled);
            Assert.Equal("4711", copy.id);
            Assert.Equal("USC42-I-DD-A", copy.articelCode);
            // Each sub-module entry carries its id, its module type and its klemmkastenNbr.
            Assert.Equal(new ScuMasterSubModules { id = "4711-1", moduleType = ModuleType.PosSwitch, klemmkastenNbr = 2 }, copy.subModuleIds[0]);

            master.DriveSelect = DriveSelect.drivePosGeber;
            // posSpeedEnabled follows DriveSelect at the time of the copy, so drivePosGeber gives
            // false.
            Assert.False(((ScuMasterStruct)master.CopyToStruct()).posSpeedEnabled);
        }

        [Fact]
        public void DetermineExponentTakesTheMostDecimalsOfTheCurrentCulture()
        {
            ScuMaster master = new ScuMaster();
            // Counts the decimals after the culture's separator and returns the largest count:
            // 10.125 has 3, and an empty text counts as 0.
            Assert.Equal(3, master.DetermineExponent("1.25", "3", "0.5", "10.125"));
            Assert.Equal(0, master.DetermineExponent("", "3", "7", "8"));
            Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
            // Under de-DE the separator is a comma, so 2,5 gives 1 and 1.25 adds no more than
            // that.
            Assert.Equal(1, master.DetermineExponent("1.25", "2,5", "0", "1"));
            Assert.Throws<ArgumentNullException>(() => master.DetermineExponent("1", "2", null, "3"));
        }

        [Fact]
        public void UpdateCurrentValuesReadsTheMeasuredValuesOnlyWhenConnected()
        {
            ScuMaster master = new ScuMaster();
            // Without a controller the read returns a zero position instead of throwing.
            Assert.Equal(0, master.UpdateCurrentValues().currentPossition);
            Controller.Connect("currentPossition=12.5", "currentDrive=300");
            // After Connect, CurrentVals gives the values set by the currentPossition and
            // currentDrive settings.
            CurrentUpdatedValues values = master.CurrentVals;
            Assert.Equal(12.5, values.currentPossition);
            Assert.Equal(300, values.currentDrive);
        }
    }
}
