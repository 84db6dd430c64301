/*
 * Defines module type codes and a module class that loads a user description and two CPU firmware
 * version strings through the protocol factory, then hands them out as a struct copy, a CSV export
 * dictionary and a device write. fillModuleFromProtokoll has to run first, because it fills
 * UserDescription[0] and both versions that the other methods read. The Init flag stays true while
 * loading, so setChange does not mark the object as changed during that time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DataStructSetLib;
using System.Xml.Serialization;
using UsbProtocoll;

namespace ModuleUs
{
    public enum ModuleTypes
    {
        NA = 0x00,
        ScuMaster = 0x01,
        PosSwitch = 0x02,
        OverSpeed = 0x03,
        ProfiSafeSrc = 0x32,
        Ssi = 0x33,
        MultiModule = 0x34,
        LwlBase = 0xC8,
    }

    [Serializable]
    public class SSI : ModuleAbstract, IControlUnit
    {
        private string versionCpu1;
        private string versionCpu2;

        public string VersionCpu1
        {
            get { return this.versionCpu1; }
            set { versionCpu1 = value; }
        }

        public string VersionCpu2
        {
            get { return this.versionCpu2; }
            set { versionCpu2 = value; }
        }

        public IModuleStruct copyToStruct()
        {
            // Only the first user description slot and the two version strings go into the struct.
            SsiStruct zeroStruct = new SsiStruct
            {
                userDescription = UserDescription[0],

                VersionCpu1 = VersionCpu1,
                VersionCpu2 = VersionCpu2,
            };
            return zeroStruct;
        }

        private void setChange(ref bool hasChangedProperty)
        {
            // A change is flagged only when Init is false, so edits made while
            // fillModuleFromProtokoll runs are not counted.
            if (!Init)
            {
                hasChangedProperty = true;
                HasChanged = true;
            }
        }

        public void writeData2Device()
        {
            ProtokollFactory.Get().writeUserDescription(ModuleNbr, UserDescription.ToArray());
        }

        public Dictionary<string, string> getStringValCsvExport()
        {
            var returnData = new Dictionary<string, String>
            {
                {"Id", Ident},
                {"Firmware_CPU1", VersionCpu1},
                {"Firmware_CPU2", VersionCpu2},
                {"Type", ""},
            };
            returnData.Add("TerminalBox", KlemmkastenNbr.ToString());
            returnData.Add("UserDescriptionS1", UserDescription[0].value);
            // Only the first description slot is exported, and the second and third columns are
            // filled with a dash.
            returnData.Add("UserDescriptionS2", "-");
            returnData.Add("UserDescriptionS3", "-");
            return returnData;
        }

        public void fillModuleFromProtokoll(string masterIdent, int exponent, object obj = null)
        {
            // Init is set before any value is assigned, so the load is not counted as a user
            // change.
            Init = true;
            SingleValueString tempUserDescription = new SingleValueString();

            tempUserDescription.value = "SSI";
            tempUserDescription.max = 18;
            tempUserDescription.min = 0;
            // Slot 0 is reset to the default text "SSI" with bounds 0 and 18 before the device is
            // queried.
            UserDescription[0] = tempUserDescription;

            Typ = ModuleTypes.Ssi;
            // For example, masterIdent "0" and ModuleNbr 5 give "0-5".
            Ident = masterIdent + "-" + ModuleNbr;

            // The cast throws InvalidCastException if the returned object is of another type.
            var modul = (SysGrundDatenGenericModule)ProtokollFactory.Get().getModuleById(ModuleNbr);

            VersionCpu1 = modul.grundDaten.szVersNummerCPU1;
            VersionCpu2 = modul.grundDaten.szVersNummerCPU2;

            Init = false;
        }
    }
}
