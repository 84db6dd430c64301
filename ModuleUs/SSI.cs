/*
 * Represents an SSI control module that keeps a single user description and two CPU firmware
 * versions. FillModuleFromProtokoll sets the description, type and ident, and reads the versions
 * from the protocol layer's module record. CopyToStruct, GetStringValCsvExport and
 * WriteData2Device then work on those values.
 */
using ArtikelCodeParser;
using DataStructSetLib;
using System;
using System.Collections.Generic;
using UsbProtocoll;

namespace ModuleUs {
    [Serializable]
    public class SSI : ModuleAbstract, IControlUnit {
        private string versionCpu1;
        private string versionCpu2;

        public string VersionCpu1 {
            get { return versionCpu1; }
            set { this.versionCpu1 = value; }
        }

        public string VersionCpu2 {
            get { return versionCpu2; }
            set { this.versionCpu2 = value; }
        }

        #region IModule

        public IModuleStruct CopyToStruct() {
            // Only the first description goes into the struct.
            IModuleStruct struc = new SsiStruct() {
                userDescription = UserDescription[0],
                VersionCpu1 = VersionCpu1,
                VersionCpu2 = VersionCpu2
            };

            return struc;
        }

        public void WriteData2Device() {
            ProtokollFactory.Get().WriteUserDescription(ModuleNbr, UserDescription.ToArray());
        }

        public System.Collections.Generic.Dictionary<string, string> GetStringValCsvExport() {
            Dictionary<string, string> csvDatas = new Dictionary<string, string>() {
                {"Id", Ident},
                {"Firmware_CPU1", VersionCpu1},
                {"Firmware_CPU2", VersionCpu2},
                {"Type", ArtikelCode.GetModulNameByTyp((int)Typ).ToString()}
            };
            csvDatas.Add("TerminalBox", KlemmkastenNbr.ToString());
            csvDatas.Add("UserDescriptionS1", UserDescription[0].value);
            // The SSI has one description, so S2 and S3 are exported as "-" to keep those columns
            // filled.
            csvDatas.Add("UserDescriptionS2", "-");
            csvDatas.Add("UserDescriptionS3", "-");

            return csvDatas;
        }

        public void FillModuleFromProtokoll(string masterIdent, int exponent, object obj = null) {
            Init = true;
            // This overwrites entry 0, so UserDescription must already hold an element; the text
            // is fixed to "SSI" instead of read from the device.
            UserDescription[0] = new SingleValueString() { value = ModuleType.SSI.ToString().ToUpperInvariant(), max = 18, min = 0 };
            Typ = ModuleType.SSI;
            // The master ident is joined to the module number, e.g. master "3" and module 5 give
            // "3-5".
            Ident = masterIdent + "-" + ModuleNbr.ToString();
            // The cast throws if the protocol returns a record of another type for this module
            // number.
            SysGrundDatenGenericModule dat = (SysGrundDatenGenericModule)ProtokollFactory.Get().GetModuleById(ModuleNbr);
            VersionCpu1 = dat.grundDaten.szVersNummerCPU1;
            VersionCpu2 = dat.grundDaten.szVersNummerCPU2;
            Init = false;
        }

        #endregion IModule
    }
}
