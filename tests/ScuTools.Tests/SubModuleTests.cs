/*
 * Exercises the sub-module classes against the simulated unit returned by Controller.Connect. Each
 * test fills a module from the protocol with an identifier and a module number, changes fields,
 * and writes them with WriteData2Device. It then fills a fresh instance to prove the values went
 * through the unit and not just memory. Results are also checked through CopyToStruct snapshots
 * and the string dictionaries of GetStringValCsvExport. The last test checks that a master's JSON
 * loads back every module as its own concrete class.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using DataStructSetLib;
using ModuleUs;
using Newtonsoft.Json;
using UsbProtocoll;
using Xunit;

namespace ScuTools.Tests
{
    // Module numbers of Controller.Connect: 1 PosSwitch, 2 OverSpeed, 3 SSI, 4 ProfiBus,
    // 5 ProfiNet, 6 Sipos, 7 multi module.
    public class SubModuleTests : IDisposable
    {
        /// <summary>
        /// Simulated unit read directly through Labels, MaxSlip and ChangedDate to see what a write
        /// actually sent.
        /// </summary>
        private readonly SimulatedScu scu;

        public SubModuleTests()
        {
            // Invariant culture makes exported numbers use a dot, so expectations such as "2.5"
            // and "12.345E3" hold on any machine locale.
            Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
            scu = Controller.Connect();
        }

        public void Dispose()
        {
            // xUnit builds one instance per test and calls Dispose after each one, failing or not,
            // so every Connect in the constructor is paired with this disconnect.
            ProtokollFactory.Disconnect();
        }

        /// <summary>
        /// The number must be set before filling: the resulting Ident joins the passed string and
        /// the number, e.g. nbr 1 gives "4711-1". Returning the same instance lets construction and
        /// filling share one expression.
        /// </summary>
        private static T Fill<T>(T module, int nbr) where T : ModuleAbstract, IControlUnit
        {
            module.ModuleNbr = nbr;
            module.FillModuleFromProtokoll("4711", 0);
            return module;
        }

        private static SingleValueString Label(string text)
        {
            // The three trailing arguments are the same for every label in these tests.
            return new SingleValueString(text, 0, 18, true);
        }

        /// <summary>
        /// Only the four positions are set and all other fields keep their defaults, so two Points
        /// built from the same numbers compare equal in the read-back checks.
        /// </summary>
        private static PosSwitchListStruct Point(double p1, double p2, double p3, double p4)
        {
            return new PosSwitchListStruct { p1 = new SingleValueDouble(p1), p2 = new SingleValueDouble(p2), p3 = new SingleValueDouble(p3), p4 = new SingleValueDouble(p4) };
        }

        private static SingleValueDouble[] Row(params double[] values)
        {
            return values.Select(v => new SingleValueDouble(v)).ToArray();
        }

        [Fact]
        public void PosSwitchStartsWithThreeEmptySwitchesAndReadsBackWhatItWrote()
        {
            PosSwitch pos = Fill(new PosSwitch(), 1);
            Assert.Equal(ModuleType.PosSwitch, pos.Typ);
            Assert.Equal("4711-1", pos.Ident);
            Assert.Equal("V2.10", pos.VersionCpu1);
            // A freshly filled PosSwitch holds three switches, each equal to a default-constructed
            // one.
            Assert.Equal(3, pos.Switches.Count);
            Assert.All(pos.Switches, s => Assert.Equal(new PosSwitchListStruct(), s));

            PosSwitchListStruct s1 = Point(100, 130, 400, 410);
            s1.invert = true;
            s1.isErrorOut = true;
            PosSwitchListStruct s2 = Point(-5, 5, 20, 60);
            s2.isErrorOutOverWriten = true;
            s2.speedLimitWarning = 1;
            s2.speedLimitH = 2.5;
            s2.speedLimitP = 80;
            // The whole list is replaced; the third switch carries positions only.
            pos.Switches = new List<PosSwitchListStruct> { s1, s2, Point(1, 2, 3, 4) };
            pos.UserDescription = new List<SingleValueString> { Label("Hub"), Label("oben"), Label("unten") };
            pos.WriteData2Device();
            // WriteData2Device leaves one MinSchaltAbstand entry per written switch, here 10, 10
            // and 1 for the three switches.
            Assert.Equal(new List<int> { 10, 10, 1 }, pos.MinSchaltAbstand);

            PosSwitch again = Fill(new PosSwitch(), 1);
            Assert.Equal(new[] { s1, s2, Point(1, 2, 3, 4) }, again.Switches);
            Assert.Equal(new[] { "Hub", "oben", "unten" }, again.UserDescription.Select(d => d.value));

            // The struct keeps only the first label as userDescription, and its second CPU version
            // differs from VersionCpu1 ("V2.10").
            PosSwitchStruct copy = (PosSwitchStruct)again.CopyToStruct();
            Assert.Equal(again.Switches, copy.switches);
            Assert.Equal("Hub", copy.userDescription.value);
            Assert.Equal("V2.11", copy.VersionCpu2);

            // Keys join the switch number, counted from 1, with a field name. For example, s1p3 is
            // p3 of the first switch, which is 400. Booleans export in lower case,
            // isErrorOutOverWriten exports under "isErrorOutOverWrite", and Type reads "ps_Master"
            // rather than the enum name.
            Dictionary<string, string> csv = again.GetStringValCsvExport();
            Assert.Equal("400", csv["s1p3"]);
            Assert.Equal("true", csv["s1invert"]);
            Assert.Equal("true", csv["s1isErrorOut"]);
            Assert.Equal("true", csv["s2isErrorOutOverWrite"]);
            Assert.Equal("-5", csv["s2p1"]);
            Assert.Equal("oben", csv["UserDescriptionS2"]);
            Assert.Equal("ps_Master", csv["Type"]);
        }

        [Fact]
        public void PosSwitchReplaceSwitchAndCopy()
        {
            PosSwitch pos = Fill(new PosSwitch(), 1);
            // The index is zero-based. Index 2 replaces the last of three switches, while 3 is
            // past the end and returns false instead of throwing.
            Assert.True(pos.ReplaceSwitch(2, Point(7, 8, 9, 10)));
            Assert.False(pos.ReplaceSwitch(3, Point(7, 8, 9, 10)));
            Assert.Equal(7, pos.Switches[2].p1.value);

            PosSwitch target = new PosSwitch();
            pos.Copy(ref target);
            Assert.Equal(pos.Switches, target.Switches);
            Assert.Equal("4711-1", target.Ident);
            // Copy shares the UserDescription list itself, so label edits on the target reach the
            // source; switches are only compared by value.
            Assert.Same(pos.UserDescription, target.UserDescription);
            target = null;
            // A null target and a null switch list both throw. After the rejected null, Switches
            // reads as empty rather than holding its previous three switches.
            Assert.Throws<ArgumentNullException>(() => pos.Copy(ref target));
            Assert.Throws<ArgumentNullException>(() => pos.Switches = null);
            Assert.Empty(pos.Switches);
        }

        [Fact]
        public void OverSpeedStartsEmptyAndReadsBackWhatItWrote()
        {
            // Defaults after filling: six switch rows, S3 activated, and the Delay, Unterdrehzahl
            // and Drehrichtungsabhaenging flags all true.
            OverSpeed sos = Fill(new OverSpeed(), 2);
            Assert.Equal(ModuleType.sos_Master, sos.Typ);
            Assert.Equal(6, sos.Switches.Count);
            Assert.Equal(SwitchStatus.activated, sos.S3Activ);
            Assert.True(sos.Delay && sos.Unterdrehzahl && sos.Drehrichtungsabhaenging);

            // Only two rows are written. Reading back two rather than six shows that the row count
            // is stored.
            sos.Switches = new List<SingleValueDouble[]> { Row(1500, 1400, 300, 200, 0.5), Row(12345, 2, 3, 4, 1) };
            sos.Delay = false;
            sos.S2IsErrorOut = true;
            sos.S3IsErrorOutOverWrite = true;
            sos.S1Invert = true;
            sos.S2Activ = SwitchStatus.not_activated;
            sos.Invert = true;
            sos.UserDescription[0] = Label("Motor");
            sos.WriteData2Device();

            OverSpeed again = Fill(new OverSpeed(), 2);
            Assert.Equal(2, again.Switches.Count);
            Assert.Equal(new[] { 1500.0, 1400, 300, 200, 0.5 }, again.Switches[0].Select(v => v.value));
            Assert.False(again.Delay);
            Assert.True(again.S2IsErrorOut && again.S3IsErrorOutOverWrite && again.S1Invert);
            // A flag that was never set stays false through the round trip.
            Assert.False(again.S1IsErrorOut);
            Assert.Equal(SwitchStatus.not_activated, again.S2Activ);
            Assert.True(again.Invert);
            Assert.Equal("Motor", again.UserDescription[0].value);

            OverSpeedStruct copy = (OverSpeedStruct)again.CopyToStruct();
            Assert.Equal("4711-2", copy.id);
            Assert.True(copy.s2_isErrorOut);
            // Editing the struct's row leaves the module at 1500, so CopyToStruct copies rows
            // element by element.
            copy.switches[0][0].value = -1;
            Assert.Equal(1500, again.Switches[0][0].value);

            Dictionary<string, string> csv = again.GetStringValCsvExport();
            // 12345 exports as "12.345E3", while 0.5 stays "0.5". The fifth value of the first row
            // (0.5) appears as s1delay, and the Delay flag appears separately as boolDelay.
            Assert.Equal("12.345E3", csv["s2p1"]);
            Assert.Equal("0.5", csv["s1delay"]);
            Assert.Equal("false", csv["boolDelay"]);
            Assert.Equal("true", csv["s3_isErrorOutOverWrite"]);
            Assert.Equal("Motor", csv["UserDescriptionS1"]);
        }

        [Fact]
        public void OverSpeedSwitchesAreDeepCopiesAndReplaceSwitchChecksTheRange()
        {
            OverSpeed sos = new OverSpeed();
            SingleValueDouble[] row = Row(1, 2, 3, 4, 5);
            sos.Switches = new List<SingleValueDouble[]> { row };
            // Changes to the source row after setting, and to the returned rows after getting,
            // must not reach the stored values: both the setter and the getter copy.
            row[0].value = 99;
            List<SingleValueDouble[]> got = sos.Switches;
            got[0][1].value = 99;
            Assert.Equal(new[] { 1.0, 2, 3, 4, 5 }, sos.Switches[0].Select(v => v.value));

            Assert.True(sos.ReplaceSwitch(0, Row(6, 7, 8, 9, 10)));
            Assert.False(sos.ReplaceSwitch(1, Row(6, 7, 8, 9, 10)));
            Assert.Equal(6, sos.Switches[0][0].value);
            // Rows are limited to five values; a sixth throws from the setter.
            Assert.Throws<IndexOutOfRangeException>(() => sos.Switches = new List<SingleValueDouble[]> { Row(1, 2, 3, 4, 5, 6) });
            Assert.Throws<ArgumentNullException>(() => sos.Switches = null);
        }

        [Fact]
        public void OverSpeedInitEmptyForSingleAndMultiModuleItems()
        {
            OverSpeed sos = new OverSpeed { IsMultiModule = true };
            sos.UserDescription[0] = Label("alt");
            // For a multi-module item, InitEmpty(false) gives two switches with only S1 activated,
            // keeps the existing label and drops the s2_Invert export key.
            sos.InitEmpty(false);
            Assert.Equal(2, sos.Switches.Count);
            Assert.Equal(SwitchStatus.activated, sos.S1Activ);
            Assert.Equal(SwitchStatus.not_activated, sos.S2Activ);
            Assert.Equal(SwitchStatus.not_activated, sos.SwitchStatus[2]);
            Assert.Equal("alt", sos.UserDescription[0].value);
            Assert.False(sos.GetStringValCsvExport().ContainsKey("s2_Invert"));

            sos.IsMultiModule = false;
            // With the flag off and InitEmpty(true), six switches return, S3 is activated again
            // and the first label is reset to empty.
            sos.InitEmpty(true);
            Assert.Equal(6, sos.Switches.Count);
            Assert.Equal(SwitchStatus.activated, sos.S3Activ);
            Assert.Equal("", sos.UserDescription[0].value);
        }

        [Fact]
        public void MultiModuleKeepsItsLabelAndExportsItsModules()
        {
            MultiModule multi = Fill(new MultiModule(), 7);
            Assert.Equal(ModuleType.pos_multi, multi.Typ);
            multi.UserDescription[0] = Label("Box A");
            multi.WriteData2Device();
            // A fresh instance is filled to prove the label was stored on the unit.
            multi = Fill(new MultiModule(), 7);
            Assert.Equal("Box A", multi.UserDescription[0].value);

            OverSpeed sos = Fill(new OverSpeed(), 2);
            // A null slot is allowed. CopyToStruct turns it into an EmptyModuleStruct and marks
            // the contained OverSpeed as IsMultiModule.
            multi.ModuleList = new List<ModuleAbstract> { sos, null };
            MultiModuleStruct copy = (MultiModuleStruct)multi.CopyToStruct();
            Assert.IsType<OverSpeedStruct>(copy.multiModules[0]);
            Assert.IsType<EmptyModuleStruct>(copy.multiModules[1]);
            Assert.True(sos.IsMultiModule);
            Assert.Equal("Box A", copy.userDescription.value);

            // ModuleCount counts the null slot too, module keys are numbered from 1, and the
            // second label exports as "-".
            Dictionary<string, string> csv = multi.GetStringValCsvExport();
            Assert.Equal("2", csv["ModuleCount"]);
            Assert.Equal("4711-2", csv["Module_1_Id"]);
            Assert.Equal("-", csv["UserDescriptionS2"]);
            Assert.Equal("pos_multi", csv["Type"]);
        }

        [Fact]
        public void SsiProfiBusAndProfiNetHaveFixedLabels()
        {
            SSI ssi = Fill(new SSI(), 3);
            Assert.Equal(ModuleType.SSI, ssi.Typ);
            Assert.Equal("SSI", ssi.UserDescription[0].value);
            ssi.WriteData2Device();
            // Labels stored on the unit are NUL-padded, so they are trimmed before comparing.
            Assert.Equal("SSI", scu.Labels[3][0].TrimEnd('\0'));
            Assert.Equal("V2.11", ((SsiStruct)ssi.CopyToStruct()).VersionCpu2);
            Assert.Equal("4711-3", ssi.GetStringValCsvExport()["Id"]);

            ProfiSafeSrc bus = Fill(new ProfiSafeSrc(false), 4);
            Assert.Equal(ModuleType.ModulProfiBus, bus.Typ);
            Assert.Equal(new[] { "ProfiBus", "", "-" }, bus.UserDescription.Select(d => d.value));
            // A filled ProfiBus module reports no change, and writing it sends no labels for
            // module 4.
            Assert.False(bus.HasChanged);
            bus.WriteData2Device();
            Assert.False(scu.Labels.ContainsKey(4));
            Assert.False(((ProfiSafeSrcStruct)bus.CopyToStruct()).isProfiNet);
            Assert.Equal("ProfiBus", bus.GetStringValCsvExport()["UserDescriptionS1"]);
            // The constructor argument alone picks the fixed label, ProfiNet instead of ProfiBus.
            Assert.Equal("ProfiNet", Fill(new ProfiSafeSrc(true), 4).UserDescription[0].value);

            ProfiNet net = Fill(new ProfiNet(true), 5);
            Assert.Equal(ModuleType.ModulProfiNet, net.Typ);
            // ProfiNet's snapshot is an SsiStruct with isProfiNet set.
            Assert.True(((SsiStruct)net.CopyToStruct()).isProfiNet);
            Assert.Equal("ProfiNet", net.GetStringValCsvExport()["UserDescriptionS1"]);
        }

        [Fact]
        public void SiposWritesLabelsAndMaxSlip()
        {
            Sipos sipos = Fill(new Sipos(), 6);
            Assert.Equal(ModuleType.SIPOS, sipos.Typ);
            sipos.UserDescription = new List<SingleValueString> { Label("Antrieb"), Label("b"), Label("c") };
            sipos.MaxSlip = 2.5;
            sipos.WriteData2Device();
            Assert.Equal(2.5, scu.MaxSlip);

            Sipos again = Fill(new Sipos(), 6);
            Assert.Equal("Antrieb", again.UserDescription[0].value);
            Assert.Equal("4711-6", ((SiposStruct)again.CopyToStruct()).id);
            // MaxSlip exports the same text from the writing instance and from one refilled from
            // the unit.
            Assert.Equal("2.5", again.GetStringValCsvExport()["MaxSlip"]);
            Assert.Equal("2.5", sipos.GetStringValCsvExport()["MaxSlip"]);
        }

        [Fact]
        public void JsonOfTheMasterLoadsBackEveryModuleAsItsOwnClass()
        {
            ScuMaster master = new ScuMaster();
            master.FillModuleFromProtokoll();
            master.UserDescription[0] = Label("Kran");
            PosSwitch pos = Fill(new PosSwitch(), 1);
            pos.ReplaceSwitch(0, Point(10, 20, 30, 40));
            pos.UserDescription[2] = Label("S3");
            OverSpeed sos = Fill(new OverSpeed(), 2);
            sos.UserDescription[0] = Label("Motor");
            MultiModule multi = Fill(new MultiModule(), 7);
            multi.UserDescription[0] = Label("Box A");
            // The nested OverSpeed is flagged IsMultiModule and must still come back as an
            // OverSpeed inside the loaded multi module.
            multi.ModuleList.Add(Fill(new OverSpeed { IsMultiModule = true }, 2));
            Sipos sipos = Fill(new Sipos(), 6);
            sipos.MaxSlip = 1.5;
            ModuleAbstract[] subs = { pos, sos, Fill(new SSI(), 3), Fill(new ProfiSafeSrc(false), 4), Fill(new ProfiNet(true), 5), sipos, multi };
            foreach (ModuleAbstract mod in subs)
            {
                master.AddModule(mod);
            }
            // The write happens before GenerateForJson, and the loaded ChangeDate must equal the
            // unit's ChangedDate afterwards.
            pos.WriteData2Device();

            // Deserializing as the abstract base yields a concrete ScuMaster, so the concrete
            // class is chosen from the JSON itself.
            ScuMaster loaded = (ScuMaster)JsonConvert.DeserializeObject<ModuleAbstract>(master.GenerateForJson());
            Assert.Equal("Kran", loaded.UserDescription[0].value);
            Assert.Equal(scu.ChangedDate, loaded.ChangeDate);
            // Modules load in the order AddModule received them.
            Assert.Equal(subs.Select(m => m.GetType()), loaded.Modules.Select(m => m.GetType()));
            for (int i = 0; i < subs.Length; i++)
            {
                // Whole export dictionaries are compared as the per-module equality check, and
                // each loaded module carries three labels.
                Assert.Equal(((IControlUnit)subs[i]).GetStringValCsvExport(), ((IControlUnit)loaded.Modules[i]).GetStringValCsvExport());
                Assert.Equal(3, loaded.Modules[i].UserDescription.Count);
            }
            Assert.Equal(10, ((PosSwitch)loaded.Modules[0]).Switches[0].p1.value);
            Assert.IsType<OverSpeed>(((MultiModule)loaded.Modules[6]).ModuleList.Single());

            // An unknown Typ value gives null instead of an exception.
            Assert.Null(JsonConvert.DeserializeObject<ModuleAbstract>("{\"Typ\": 99}"));
        }
    }
}
