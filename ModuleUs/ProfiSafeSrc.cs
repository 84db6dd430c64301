/*
 * Represents a safety source module on ProfiNet or ProfiBus. The constructor flag chooses between
 * them and sets both the first description text and, during the fill, the module type.
 * FillModuleFromProtokoll reads only the CPU firmware versions from the generic module record and
 * builds three fixed description texts, and WriteData2Device sends nothing. CopyToStruct keeps the
 * first description, the bus flag, the versions and the ProfiSafe flag. GetStringValCsvExport
 * exports the ident, versions, descriptions, type name and terminal box.
 */
using System;
using System.Collections.Generic;
using DataStructSetLib;
using ArtikelCodeParser;
using UsbProtocoll;

namespace ModuleUs
{
    [global::System.Serializable]
    public class ProfiSafeSrc : ModuleAbstract, IControlUnit
    {
        /// <summary>
        /// Set once by the constructor and copied into the first description on each fill.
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
        /// Passing true gives the description "ProfiNet" and, on fill, the type ModulProfiNet;
        /// passing false gives "ProfiBus" and ModulProfiBus.
        /// </summary>
        public ProfiSafeSrc(bool profiNet)
        {
            isProfiNet = profiNet;
            
            if (profiNet)
            {
                description = "ProfiNet";
            }
            else
            {
                description = "ProfiBus";
            }
            
        }

        public IModuleStruct CopyToStruct()
        {
            ProfiSafeSrcStruct pSaf = new ProfiSafeSrcStruct();
            // Only the first description is kept, because the other two are the fixed texts "" and
            // "-" that a fill creates again. UserDescription needs at least one entry here.
            pSaf.userDescription = this.UserDescription[0];           
            pSaf.isProfiNet = this.isProfiNet;
            pSaf.VersionCpu1 = VersionCpu1;
            pSaf.VersionCpu2 = VersionCpu2;
            pSaf.isProfiSafe = this.ProfiSafe;
            return pSaf;
        }

        public void WriteData2Device()
        {
            // Nothing is written to the device for this module.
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
        /// Typ follows the network or bus choice made at construction. Neither objTemp nor
        /// exponent is used.
        /// </summary>
        public void FillModuleFromProtokoll(string masterIdent, int exponent, object objTemp = null)
        {
            this.Init = true; //during init status of module no report notification about changes            

            // The cast throws if the record for ModuleNbr is of another type, and Init then stays
            // true.
            SysGrundDatenGenericModule genericModule = (SysGrundDatenGenericModule)ProtokollFactory.Get().GetModuleById(this.ModuleNbr);
            this.Typ = isProfiNet ? ModuleType.ModulProfiNet : ModuleType.ModulProfiBus;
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
            // For example, master "M1" and ModuleNbr 5 give "M1-5".
            this.Ident = masterIdent + "-" + this.ModuleNbr;
            // Cleared last, so the init state ends only after every property has been filled.
            this.Init = false;
        }
    }
}
