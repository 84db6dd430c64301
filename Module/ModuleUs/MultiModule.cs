/*
 * Groups several child modules under one module number and handles serialisation, device writes
 * and CSV export for the group. copyToStruct first flags each child as a multi-module item, then
 * turns it into its own record and wraps all the records in a MultiModuleStruct.
 * fillModuleFromProtokoll loads only the group's own description and identity, with Init set
 * around the work so nothing counts as a user change. The CSV export flattens every child's export
 * under a numbered prefix.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UsbProtocoll;
using DataStructSetLib;

namespace ModuleUs
{
    [Serializable]
    public class MultiModule : ModuleAbstract, IControlUnit
    {
        public List<ModuleAbstract> ModuleList
        {
            get { return moduleList; }
            set { moduleList = value; }
        }

        List<ModuleAbstract> moduleList = new List<ModuleAbstract>();

        public IModuleStruct copyToStruct()
        {
            MultiModuleStruct tmp = new MultiModuleStruct();
            tmp.multiModules = new List<IModuleStruct>();

            // The foreach casts each element to IControlUnit. A null slot passes the cast and
            // becomes an EmptyModuleStruct, so the record keeps one entry per slot, in list order.
            foreach (IControlUnit unit in moduleList)
            {
                if (unit != null)
                {
                    ((ModuleAbstract)unit).IsMultiModule = true;
                    tmp.multiModules.Add(unit.copyToStruct());
                }else
                {
                    tmp.multiModules.Add(new EmptyModuleStruct());
                }
            }

            tmp.userDescription = UserDescription[0];
            tmp.userDescriptionSwitches = UserDescription;

            return tmp;
        }

        /// <summary>
        /// Setzt Hat sich etwas verändert
        /// </summary>
        private void setChange(ref bool hasChangedProperty)
        {
            if (!Init)
            {
                hasChangedProperty = true;
                HasChanged = true;
            }
        }

        public void fillModuleFromProtokoll(String masterIdent, int exponent, object objTmp = null)
        {
            Init = true;
            IProtokoll proto = ProtokollFactory.Get();
            SysGrundDatenGenericModule fullModulParam = (SysGrundDatenGenericModule)proto.getModuleById(ModuleNbr);
            // Typ must be set before readParaAsMassData, which receives it as a byte to select the
            // record.
            Typ = ModuleTypes.MultiModule;

            SingleValueString tmpUserDesc = new SingleValueString();
            // Embedded null characters from the device string are removed before the value is
            // stored in slot 0.
            tmpUserDesc.value = fullModulParam.au16UserBezeichnung.Replace("\0", string.Empty);
            tmpUserDesc.max = 18;
            tmpUserDesc.min = 0;
            UserDescription[0] = tmpUserDesc;

            Init = true;

            // For example, masterIdent "M1" and ModuleNbr 3 give "M1-3".
            Ident = masterIdent + "-" + ModuleNbr;

            if (objTmp == null)
            {
                objTmp = proto.readParaAsMassData("RdUserParaModulSw", this.ModuleNbr, (byte)this.Typ);
            }


            if (objTmp != null)
            {
                try
                {
                    MultiModuleStruct currentRecord = (MultiModuleStruct)objTmp;
                }
                catch (Exception)
                {
                }

            }
            Init = false;
        }

        public void writeData2Device()
        {
            writeMultiData();
            IProtokoll proto = ProtokollFactory.Get();
            proto.writeUserDescription(ModuleNbr, UserDescription.ToArray());
        }

        /// <summary>
        /// Only the user description is sent from here; the child modules are not written.
        /// </summary>
        public void writeMultiData()
        {
            IProtokoll proto = ProtokollFactory.Get();
            proto.writeUserDescription(ModuleNbr, UserDescription.ToArray());
        }

        public Dictionary<string, string> getStringValCsvExport()
        {
            Dictionary<string, string> Return = new Dictionary<string, string>();

            Return.Add("Id", Ident);
            Return.Add("UserDescriptionS1", UserDescription[0].value);
            Return.Add("UserDescriptionS2", "-");
            Return.Add("UserDescriptionS3", "-");
            Return.Add("Type", Typ.ToString());
            Return.Add("TerminalBox", KlemmkastenNbr.ToString());
            // ModuleCount is the raw list length, so it includes empty slots.
            Return.Add("ModuleCount", moduleList.Count.ToString());

            List<Dictionary<string, string>> csvList = new List<Dictionary<string, string>>();

            // An empty slot gives no keys but keeps its number, as copyToStruct keeps its slot.
            foreach (ModuleAbstract unit in moduleList)
            {
                csvList.Add(unit == null ? new Dictionary<string, string>() : ((IControlUnit)unit).getStringValCsvExport());
            }

            int nbr = 1;
            foreach (Dictionary<string, string> tmpDict in csvList)
            {
                foreach (string key in tmpDict.Keys)
                {
                    // Keys from child n get the prefix Module_n_, so the second child's Id becomes
                    // Module_2_Id. This keeps identical keys from different children apart.
                    Return.Add("Module_" + nbr + "_" + key, tmpDict[key]);
                }
                nbr++;
            }

            return Return;
        }
    }
}
