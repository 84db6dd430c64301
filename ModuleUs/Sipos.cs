/*
 * Represents a Sipos control module with three user descriptions, two CPU firmware versions and a
 * maximum slip value. FillModuleFromProtokoll loads these from the protocol layer's module record
 * and from a SiposData helper, and the other three methods use the loaded values. WriteData2Device
 * sends the descriptions through the protocol layer and the slip through the same SiposData
 * instance that read it.
 */
using ArtikelCodeParser;
using DataStructSetLib;
using System;
using System.Collections.Generic;
using System.Linq;
using UsbProtocoll;

namespace ModuleUs {
    [Serializable]
    public class Sipos : ModuleAbstract, IControlUnit {
        /// <summary>
        /// Reads and writes the maximum slip; one instance per module serves both directions.
        /// </summary>
        private SiposData siposData = new SiposData();
        private string versionCpu1;
        private string versionCpu2;
        private bool isSafe = true;
        private double maxSlip;

        public string VersionCpu1 {
            get { return versionCpu1; }
            set { this.versionCpu1 = value; }
        }

        public string VersionCpu2 {
            get { return versionCpu2; }
            set { this.versionCpu2 = value; }
        }

        public bool IsSafe {
            get { return isSafe; }
            set { isSafe = value; }
        }

        public double MaxSlip {
            get { return maxSlip; }
            set { maxSlip = value; }
        }

        #region IModule

        public IModuleStruct CopyToStruct() {
            // Unlike SSI, this passes the whole description list and the multi-module flag as well
            // as the first entry.
            IModuleStruct struc = new SiposStruct() {
                userDescription = UserDescription[0],
                userDescriptionSwitches = UserDescription,
                id = Ident,
                IsMultiModuleItem = IsMultiModule,
                VersionCpu1 = VersionCpu1,
                VersionCpu2 = VersionCpu2,
                MaxSlip = maxSlip
            };

            return struc;
        }

        public void FillModuleFromProtokoll(string masterIdent, int exponent, object objTmp = null) {
            // Init stays true while fields are loaded from the device and is cleared only at the
            // end, after the versions and the maximum slip are read.
            Init = true;
            SysGrundDatenGenericModule dat = (SysGrundDatenGenericModule)ProtokollFactory.Get().GetModuleById(ModuleNbr);
            Typ = ModuleType.SIPOS;

            // Every NUL character is removed, e.g. "AB\0\0" becomes "AB"; max 18 and min 0 are
            // carried with each entry as its limits.
            SingleValueString ss1 = new SingleValueString() {
                    value = dat.au16UserBezeichnungS1.Replace("\0", string.Empty),
                    max = 18,
                    min = 0
                };
            SingleValueString ss2 = new SingleValueString() {
                    value = dat.au16UserBezeichnungS2.Replace("\0", string.Empty),
                    max = 18,
                    min = 0
                };
            SingleValueString ss3 = new SingleValueString() {
                    value = dat.au16UserBezeichnungS3.Replace("\0", string.Empty),
                    max = 18,
                    min = 0
                };
            // The list is replaced with exactly three entries, which GetStringValCsvExport relies
            // on when it reads indexes 0 to 2.
            UserDescription = new List<SingleValueString>() { ss1, ss2, ss3 };
            Init = true;
            Ident = masterIdent + "-" + ModuleNbr.ToString();
            VersionCpu1 = dat.grundDaten.szVersNummerCPU1;
            VersionCpu2 = dat.grundDaten.szVersNummerCPU2;
            // The slip comes from SiposData, not from the module record.
            MaxSlip = siposData.RdMaxSlip();
            Init = false;
        }

        public void WriteData2Device() {
            // Descriptions are written before the slip; both come from the current field values,
            // so they must be loaded or set first.
            ProtokollFactory.Get().WriteUserDescription(ModuleNbr, UserDescription.ToArray());
            siposData.WrMaxSlip(maxSlip);
        }

        public System.Collections.Generic.Dictionary<string, string> GetStringValCsvExport() {
            // All three descriptions and the slip are exported; maxSlip.ToString() uses the
            // current culture, so 0.5 may appear as "0,5".
            Dictionary<string, string> csvDatas = new Dictionary<string, string>() {
                {"Id", Ident},
                {"Firmware_CPU1", VersionCpu1},
                {"Firmware_CPU2", VersionCpu2},
                {"UserDescriptionS1", UserDescription[0].value},
                {"UserDescriptionS2", UserDescription[1].value},
                {"UserDescriptionS3", UserDescription[2].value},
                {"Type", ArtikelCode.GetModulNameByTyp((int)Typ).ToString()},
                {"TerminalBox", KlemmkastenNbr.ToString()},
                {"MaxSlip", maxSlip.ToString()}
            };

            return csvDatas;
        }

        #endregion IModule
    }
}
