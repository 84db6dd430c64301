// Stand-in for the controller's USB protocol (UsbProtocoll). Neither the device nor its wire
// protocol is here: ProtokollFactory.Connect starts one simulated controller in memory from a few
// hardware facts (see ScuSimulation.txt); everything written to it is stored and read back.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using DataStructSetLib;

namespace UsbProtocoll
{
    /// <summary>
    /// Keeps one simulated controller in memory. ProtokollFactory.Get hands out the current
    /// SimulatedScu, Connect replaces it with one built from key=value settings, and Disconnect
    /// replaces it with an unconnected one. On an unconnected controller IsOpened is false and
    /// every other call throws InvalidOperationException. Settings are applied in order, so a later
    /// key overrides an earlier one. Writes go into the public dictionaries and reads copy from
    /// them. A module number not declared as ModuleN throws ArgumentOutOfRangeException.
    /// </summary>
    public interface IProtokoll
    {
        bool IsOpened();
        CurrentUpdatedValues GetCyclicValues(int activeModul);
        /// <summary>
        /// The module's base data, a SysGrundDatenGenericModule.
        /// </summary>
        object GetModuleById(int moduleNbr);
        /// <summary>
        /// The stored switch parameters of a module: a List of PossitionSwitchData for a position
        /// switch, an OverSpeedStruct for an overspeed switch, null when none are stored.
        /// </summary>
        object ReadParaAsMassData(string cmd, int moduleNbr, byte typ);
        void WriteUserDescription(int moduleNbr, SingleValueString[] descriptions);
        DeviceTypeHeader GetDeviceType();
    }

    public static class PortCmd
    {
        public const string RdUserParaModulSw = "RdUserParaModulSw";
    }

    public static class ProtokollFactory
    {
        private static SimulatedScu scu = new SimulatedScu(null);

        public static IProtokoll Get()
        {
            return scu;
        }

        /// <summary>
        /// Plugs in a simulated controller. Each setting is "key=value": DeviceType, ModuleN (the
        /// ModuleType at number N), a ScuMasterData property or a CurrentUpdatedValues field.
        /// </summary>
        public static SimulatedScu Connect(IEnumerable<string> settings)
        {
            scu = new SimulatedScu(settings);
            return scu;
        }

        public static void Disconnect()
        {
            scu = new SimulatedScu(null);
        }
    }

    public class SimulatedScu : IProtokoll
    {
        private const int LabelLength = 18;
        private readonly bool connected;
        private readonly DateTime powerOn = DateTime.Now;
        private DateTime? lastChange;

        public readonly ScuMasterData Master = new ScuMasterData();
        public readonly CurrentUpdatedValues Measured = new CurrentUpdatedValues();
        public readonly Dictionary<int, ModuleType> Modules = new Dictionary<int, ModuleType>();
        public readonly Dictionary<int, string[]> Labels = new Dictionary<int, string[]>();
        public readonly Dictionary<int, List<PosSwitchListStruct>> PosSwitches = new Dictionary<int, List<PosSwitchListStruct>>();
        public readonly Dictionary<int, OverSpeedStruct> OverSpeeds = new Dictionary<int, OverSpeedStruct>();
        public DeviceTypeHeader DeviceType;
        public double MaxSlip;

        public SimulatedScu(IEnumerable<string> settings)
        {
            connected = settings != null;
            foreach (string line in settings ?? new string[0])
            {
                string[] pair = line.Split(new[] { '=' }, 2);
                if (line.TrimStart().StartsWith("#") || pair.Length < 2)
                {
                    continue;
                }
                string key = pair[0].Trim(), value = pair[1].Trim();
                PropertyInfo property = typeof(ScuMasterData).GetProperty(key);
                FieldInfo field = typeof(CurrentUpdatedValues).GetField(key);
                if (key == "DeviceType")
                {
                    DeviceType = (DeviceTypeHeader)Enum.Parse(typeof(DeviceTypeHeader), value);
                }
                else if (key.StartsWith("Module"))
                {
                    Modules[int.Parse(key.Substring(6))] = (ModuleType)Enum.Parse(typeof(ModuleType), value);
                }
                else if (property != null)
                {
                    property.SetValue(Master, Convert.ChangeType(value, property.PropertyType, CultureInfo.InvariantCulture));
                }
                else if (field != null)
                {
                    field.SetValue(Measured, Convert.ChangeType(value, field.FieldType, CultureInfo.InvariantCulture));
                }
                else
                {
                    throw new ArgumentException("Unknown setting " + key);
                }
            }
        }

        /// <summary>
        /// The controller the protocol is connected to; throws when none is.
        /// </summary>
        internal static SimulatedScu Current
        {
            get
            {
                SimulatedScu scu = (SimulatedScu)ProtokollFactory.Get();
                scu.require();
                return scu;
            }
        }

        private void require()
        {
            if (!connected)
            {
                throw new InvalidOperationException("No controller connected");
            }
        }

        public TimeSpan OperatingTime
        {
            get { return DateTime.Now - powerOn; }
        }

        public string ChangedDate
        {
            get { return lastChange.HasValue ? lastChange.Value.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture) : ""; }
        }

        /// <summary>
        /// The overspeed rows copied, so the stored parameters share no array with a module.
        /// </summary>
        internal static List<SingleValueDouble[]> CopyRows(List<SingleValueDouble[]> rows)
        {
            return rows.Select(row => (SingleValueDouble[])row.Clone()).ToList();
        }

        internal void Changed()
        {
            lastChange = DateTime.Now;
        }

        public bool IsOpened()
        {
            return connected;
        }

        public CurrentUpdatedValues GetCyclicValues(int activeModul)
        {
            require();
            return new CurrentUpdatedValues { currentPossition = Measured.currentPossition, currentDrive = Measured.currentDrive, currentPower = Measured.currentPower };
        }

        internal void checkModule(int moduleNbr)
        {
            require();
            if (!Modules.ContainsKey(moduleNbr))
            {
                throw new ArgumentOutOfRangeException("moduleNbr", moduleNbr, "No module at this number");
            }
        }

        public object GetModuleById(int moduleNbr)
        {
            checkModule(moduleNbr);
            string[] labels;
            if (!Labels.TryGetValue(moduleNbr, out labels))
            {
                labels = Enumerable.Repeat(new string('\0', LabelLength), 3).ToArray();
            }
            return new SysGrundDatenGenericModule
            {
                typ = (int)Modules[moduleNbr],
                au16UserBezeichnung = labels[0],
                au16UserBezeichnungS1 = labels[0],
                au16UserBezeichnungS2 = labels[1],
                au16UserBezeichnungS3 = labels[2],
                grundDaten = new GrundDaten { szVersNummerCPU1 = Master.Cpu1VersNr, szVersNummerCPU2 = Master.Cpu2VersNr }
            };
        }

        public object ReadParaAsMassData(string cmd, int moduleNbr, byte typ)
        {
            checkModule(moduleNbr);
            if (cmd != PortCmd.RdUserParaModulSw)
            {
                throw new ArgumentException("Unknown command " + cmd);
            }
            List<PosSwitchListStruct> switches;
            OverSpeedStruct overSpeed;
            if (PosSwitches.TryGetValue(moduleNbr, out switches))
            {
                return switches.Select(PossitionSwitchData.FromSwitch).ToList();
            }
            if (OverSpeeds.TryGetValue(moduleNbr, out overSpeed))
            {
                overSpeed.switches = CopyRows(overSpeed.switches);
                return overSpeed;
            }
            return null;
        }

        /// <summary>
        /// Stores up to three labels in the device's fixed-width fields, padded with NUL.
        /// </summary>
        public void WriteUserDescription(int moduleNbr, SingleValueString[] descriptions)
        {
            checkModule(moduleNbr);
            string[] labels = new string[3];
            for (int i = 0; i < 3; i++)
            {
                string text = i < descriptions.Length ? descriptions[i].value ?? "" : "";
                labels[i] = text.PadRight(LabelLength, '\0');
            }
            Labels[moduleNbr] = labels;
            Changed();
        }

        public DeviceTypeHeader GetDeviceType()
        {
            require();
            return DeviceType;
        }
    }
}
