/*
 * Represents a safety bus module whose bus kind is fixed at construction, choosing between a
 * ProfiNet and a ProfiBus label. Filling from the protocol takes only the CPU version strings from
 * the device's generic module data and builds the three user descriptions locally, with that label
 * as the first one. copyToStruct exports the loaded state to a structure and getStringValCsvExport
 * to CSV key-value pairs, where the bus kind decides the Type entry.
 */
using System;
using System.Collections.Generic;
using DataStructSetLib;
using UsbProtocoll;
using System.Xml.Serialization;

namespace Module
{
    /// <summary>
    /// profi safe src class
    /// </summary>
    [Serializable]
    public class ProfiSafeSrc : Module, IControlUnit
    {
        /// <summary>
        /// decription
        /// </summary>
        private string decription = "";

        /// <summary>
        /// the is profi net attribute
        /// </summary>
        private bool isProfiNet = false;

        /// <summary>
        /// verison if cpu 1
        /// </summary>
        private string versionCpu1 = "";
        public string VersionCpu1
        {
            get
            {
                return versionCpu1;
            }
            set
            {
                versionCpu1 = value;
            }
        }

        /// <summary>
        /// version of cpu 2
        /// </summary>
        private string versionCpu2 = "";
        public string VersionCpu2
        {
            get 
            { 
                return versionCpu2;
            }
            set
            {
                versionCpu2 = value;
            }
        }

        /// <summary>
        /// is profi net or not
        /// </summary>
        public bool IsProfiNet
        {
            get
            {
                return isProfiNet;
            }
            set
            {
                isProfiNet = value;
            }
        }

        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="profiNet">is profi net or not</param>
        public ProfiSafeSrc(bool profiNet)
        {
            // The constructor is the only place shown that sets decription, which later becomes
            // the first user description; changing IsProfiNet afterwards leaves the label as
            // chosen here.
            isProfiNet = profiNet;
            if (profiNet)
            {
                decription = "ProfiNet";
            }
            else
            {
                decription = "ProfiBus";
            }
        }

        /// <summary>
        /// copy to defined structure
        /// </summary>
        /// <returns></returns>
        public IModuleStruct copyToStruct()
        {
            // Only the first user description, the bus flag and the CPU versions go into the
            // structure.
            ProfiSafeSrcStruct ptr = new ProfiSafeSrcStruct();
            ptr.userDescription = UserDescription[0];
            ptr.isProfiNet = isProfiNet;
            ptr.VersionCpu1 = VersionCpu1;
            ptr.VersionCpu2 = VersionCpu2;

            return ptr;
        }

        /// <summary>
        /// set change status
        /// </summary>
        /// <param name="hasChangedProperty"></param>
        private void setChange(ref bool hasChangedProperty)
        {
            if (!Init)
            {
                hasChangedProperty = true;
                HasChanged = true;
            }
        }

        public void writeData2Device()
        {
        }

        public Dictionary<string, string> getStringValCsvExport()
        {
            Dictionary<string, string> retDic = new Dictionary<string, string>();
            retDic.Add("Id", this.Ident);
            retDic.Add("Firmware_CPU1", this.VersionCpu1);
            retDic.Add("Firmware_CPU2", this.VersionCpu2);

            // Reads three user descriptions, which fillModuleFromProtokoll sets.
            retDic.Add("UserDescriptionS1", this.UserDescription[0].value);
            retDic.Add("UserDescriptionS2", this.UserDescription[1].value);
            retDic.Add("UserDescriptionS3", this.UserDescription[2].value);            

            // Type is Bus_Net for ProfiNet and Bus_Safe otherwise.
            string bus = "Bus_Safe";
            if (isProfiNet)
            {
                bus =  "Bus_Net";
            }

            retDic.Add("Type", bus + "");

            retDic.Add("TerminalBox", this.KlemmkastenNbr.ToString());

            return retDic;
        }

        /// <summary>
        /// fill the module with protools informations
        /// </summary>
        /// <param name="masterIdent">master identification</param>
        public void fillModuleFromProtokoll(string masterIdent, int exponent, object objTemp = null)
        {
            // Init is set before anything else and cleared at the end, so setChange does not flag
            // the load as a change.
            Init = true;

            IProtokoll protokoll = ProtokollFactory.Get();
            object obj = protokoll.getModuleById(ModuleNbr);

            this.Typ = ModuleTypes.ProfiSafeSrc;

            SysGrundDatenGenericModule ptr = (SysGrundDatenGenericModule)obj;

            // The user descriptions come from the constructor's label, an empty string and a dash
            // rather than from the device; each has min 0 and max 18.
            SingleValueString userDesC = new SingleValueString();
            userDesC.value = this.decription;
            userDesC.max = 18;
            userDesC.min = 0;
            SingleValueString userDesC1 = new SingleValueString();
            userDesC1.value = "";
            userDesC1.max = 18;
            userDesC1.min = 0;
            SingleValueString userDesC2 = new SingleValueString();
            userDesC2.value = "-";
            userDesC2.max = 18;
            userDesC2.min = 0;
            this.UserDescription = new SingleValueString[] { userDesC, userDesC1, userDesC2 };
            this.VersionCpu1 = ptr.grundDaten.szVersNummerCPU1;
            this.VersionCpu2 = ptr.grundDaten.szVersNummerCPU2;

            // Ident is the master ident, a dash and the module number, for example "M1" and 2 give
            // "M1-2".
            this.Ident = masterIdent + "-" + this.ModuleNbr;

            this.Init = false;
        }
    }
}
