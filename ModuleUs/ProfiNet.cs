/*
 * Represents a ProfiNet module that has no parameters of its own: it reads only the CPU firmware
 * versions from the generic module record and fills in fixed description texts. The constructor
 * stores the network flag and sets the text for the first description. FillModuleFromProtokoll
 * sets the type, the descriptions, the versions and the ident, while CopyToStruct and
 * GetStringValCsvExport report that state. WriteData2Device sends nothing.
 */
using System;
using System.Collections.Generic;
using DataStructSetLib;
using ArtikelCodeParser;
using UsbProtocoll;

namespace ModuleUs
{
    [global::System.Serializable]
    public class ProfiNet : ModuleAbstract, IControlUnit
    {
        /// <summary>
        /// Becomes the first user description on each fill.
        /// </summary>
        string description = "";
        bool isProfiNet = false;
        bool profiSafe = false;

        private string versionCpu1 = "";

        private string versionCpu2 = "";

        public string VersionCpu1
        {
            get { return versionCpu1; }
            set { versionCpu1 = value; }
        }

        public string VersionCpu2
        {
            get { return versionCpu2; }
            set { versionCpu2 = value; }
        }

        public bool IsProfiNet
        {
            get { return isProfiNet; }
            set { isProfiNet = value; }
        }

        public bool ProfiSafe
        {
            get { return profiSafe; }
            set { profiSafe = value; }
        }

        /// <summary>
        /// The description is "ProfiNet" whatever value the flag has.
        /// </summary>
        public ProfiNet(bool profiNet)
        {
            isProfiNet = profiNet;
            description = "ProfiNet";
        }

        public IModuleStruct CopyToStruct()
        {
            // The state goes into an SsiStruct, which holds no user description; a later fill
            // rebuilds the fixed texts anyway.
            SsiStruct ssi = new SsiStruct();
            ssi.isProfiNet = this.isProfiNet;
            ssi.VersionCpu1 = VersionCpu1;
            ssi.VersionCpu2 = VersionCpu2;
            ssi.isProfiSafe = this.ProfiSafe;
            return ssi;
        }

        /// <summary>
        /// Nothing is written to the device for this module.
        /// </summary>
        public void WriteData2Device()
        {
            return;
        }

        public Dictionary<string, string> GetStringValCsvExport()
        {
            // Indexes UserDescription 0 to 2, so it relies on the three entries that
            // FillModuleFromProtokoll creates.
            return new Dictionary<string, string> {
                { "Id", Ident },
                { "Firmware_CPU1", this.VersionCpu1 },
                { "Firmware_CPU2", this.VersionCpu2 },
                { "UserDescriptionS1", this.UserDescription[0].value },
                { "UserDescriptionS2", this.UserDescription[1].value },
                { "UserDescriptionS3", this.UserDescription[2].value },
                { "Type", ArtikelCode.GetModulNameByTyp((int)Typ).ToString() },
                { "TerminalBox", KlemmkastenNbr.ToString() }};
        }

        /// <summary>
        /// Typ is always ModulProfiNet here, whatever isProfiNet holds; exponent and objTemp are
        /// not used.
        /// </summary>
        public void FillModuleFromProtokoll(string masterIdent, int exponent, object objTemp = null)
        {
            this.Init = true; //during init status of module no report notification about changes            
            SysGrundDatenGenericModule genericModule = (SysGrundDatenGenericModule)ProtokollFactory.Get().GetModuleById(this.ModuleNbr);
            this.Typ = ModuleType.ModulProfiNet;
            SingleValueString str1 = new SingleValueString
            {
                value = this.description,
                max = 18,
                min = 0
            };
            SingleValueString str2 = new SingleValueString
            {
                value = "",
                max = 18,
                min = 0
            };
            SingleValueString str3 = new SingleValueString
            {
                value = "-",
                max = 18,
                min = 0
            };
            this.UserDescription = new List<SingleValueString>() { str1, str2, str3 };
            this.VersionCpu1 = genericModule.grundDaten.szVersNummerCPU1;
            this.VersionCpu2 = genericModule.grundDaten.szVersNummerCPU2;
            // For example, master "M1" and ModuleNbr 2 give "M1-2".
            this.Ident = masterIdent + "-" + this.ModuleNbr;
            this.Init = false;
        }
    }
}
