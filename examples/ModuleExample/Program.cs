/*
 * Works only against a SimulatedScu that ProtokollFactory.Connect builds from the lines of a text
 * file. read builds a fresh object tree each time: the master is filled first, then one module is
 * created for each slot from its ModuleType and attached with AddModule. The printing, the writes
 * and the JSON round trip all act on such trees.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DataStructSetLib;
using ModuleUs;
using Newtonsoft.Json;
using UsbProtocoll;

namespace ModuleExample
{
    /// <summary>
    /// Does with the controller what the configuration program would: reads the master and its
    /// modules, changes labels and a switch point, writes them, reads them into fresh objects,
    /// prints the CSV rows, and saves the configuration as JSON and loads it back.
    /// </summary>
    class Program
    {
        static ModuleAbstract create(ModuleType typ)
        {
            switch (typ)
            {
                // The cases match ModuleType values. PosSwitch equals ps_Master (5), so a slot of
                // type 5 gives a PosSwitch, while ps_sil2_Master (6) or PosSwitchFl (16) fall to
                // the default and give a MultiModule.
                case ModuleType.PosSwitch: return new PosSwitch();
                case ModuleType.OverSpeedSw: return new OverSpeed();
                case ModuleType.SSI: return new SSI();
                case ModuleType.ModulProfiBus: return new ProfiSafeSrc(false);
                case ModuleType.ModulProfiNet: return new ProfiNet(true);
                case ModuleType.SIPOS: return new Sipos();
                default: return new MultiModule();
            }
        }

        static ScuMaster read(SimulatedScu scu)
        {
            ScuMaster master = new ScuMaster();
            master.FillModuleFromProtokoll();
            foreach (KeyValuePair<int, ModuleType> slot in scu.Modules)
            {
                ModuleAbstract mod = create(slot.Value);
                mod.ModuleNbr = slot.Key;
                ((IControlUnit)mod).FillModuleFromProtokoll(master.Ident, master.Exponent);
                master.AddModule(mod);
            }
            return master;
        }

        static void print(ScuMaster master)
        {
            foreach (Dictionary<string, string> row in master.GetAllModulesStringValCsvExport())
            {
                // Skips keys starting with "Firmware" and keeps at most nine of the remaining
                // entries per row, in the dictionary's enumeration order.
                Console.WriteLine(string.Join(";", row.Where(c => !c.Key.StartsWith("Firmware")).Take(9).Select(c => c.Key + "=" + c.Value)));
            }
        }

        static void Main(string[] args)
        {
            string file = args.Length > 0 ? args[0] : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ScuSimulation.txt");
            SimulatedScu scu = ProtokollFactory.Connect(File.ReadAllLines(file));

            ScuMaster master = read(scu);
            Console.WriteLine("Read from the controller:");
            print(master);

            master.UserDescription[0] = new SingleValueString("Kran 1", 0, 18, true);
            master.PresetValue = 12.5;
            master.WriteData2Device();
            master.HasToWriteBasicSettings = false;
            master.WriteData2Device();
            PosSwitch pos = master.Modules.OfType<PosSwitch>().First();
            pos.UserDescription[0] = new SingleValueString("Hubwerk oben", 0, 18, true);
            // point is a struct copy, so setting p1 and p2 changes only this local until it is
            // handed to ReplaceSwitch.
            PosSwitchListStruct point = pos.Switches[0];
            point.p1.value = 150;
            point.p2.value = 180;
            pos.ReplaceSwitch(0, point);
            foreach (ModuleAbstract mod in master.Modules)
            {
                master.WriteValuesToDevice(mod.Ident);
            }

            // Reads the same simulated controller into new objects, so the output shows what the
            // writes left on the device rather than the edited objects.
            ScuMaster again = read(scu);
            Console.WriteLine("Written and read again:");
            print(again);

            string json = again.GenerateForJson();
            // The cast throws InvalidCastException unless the deserialized ModuleAbstract is a
            // ScuMaster.
            ScuMaster loaded = (ScuMaster)JsonConvert.DeserializeObject<ModuleAbstract>(json);
            Console.WriteLine("Loaded from JSON ({0} characters):", json.Length);
            print(loaded);
        }
    }
}
