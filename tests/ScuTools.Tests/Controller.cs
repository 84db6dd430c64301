/*
 * Connects a simulated controller with a fixed baseline: device type UsSlimKompakt, article code
 * USC42-I-DD-A, machine number 4711, operating mode 2 and modules 1 to 7, each of a different
 * module type.
 */
using System.Collections.Generic;
using UsbProtocoll;

namespace ScuTools.Tests
{
    // Plugs a simulated controller into the UsbProtocoll stand-in.
    internal static class Controller
    {
        public static SimulatedScu Connect(params string[] extra)
        {
            List<string> settings = new List<string>
            {
                "DeviceType=UsSlimKompakt", "ArtikelCode=USC42-I-DD-A", "MaschNr=4711", "Cpu1VersNr=V2.10",
                "Cpu2VersNr=V2.11", "Typ=1", "Betriebsart=2", "PosSpeedEnable=true", "Einheit=mm",
                "Module1=PosSwitch", "Module2=OverSpeedSw", "Module3=SSI", "Module4=ModulProfiBus",
                "Module5=ModulProfiNet", "Module6=SIPOS", "Module7=pos_multi"
            };
            // The extras come after the baseline, and settings are applied in order, so
            // "Betriebsart=3" overrides the baseline's 2.
            settings.AddRange(extra);
            return ProtokollFactory.Connect(settings);
        }
    }
}
