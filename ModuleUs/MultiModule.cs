/*
 * Represents a combination box that holds several child modules in ModuleList, where a null entry
 * stands for an empty position. CopyToStruct and the CSV export walk the children in order and
 * keep every position, so child n stays child n in both outputs. Filling from the device reads
 * only the box's own type and first description, and the device write sends only the descriptions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DataStructSetLib;
using UsbProtocoll;
using System.Web;

namespace ModuleUs
{
    [Serializable]
    public class MultiModule : ModuleAbstract, IControlUnit
    {

        #region Fields
        List<ModuleAbstract> moduleList = new List<ModuleAbstract>();
        #endregion
        #region Properties
        public List<ModuleAbstract> ModuleList
        {
            get { return moduleList; }
            set { moduleList = value; }
        }
        #endregion

        /// <summary>
        /// Flags every child as a multi-module item before copying it, so an OverSpeed child
        /// reports IsMultiModuleItem true. This changes the children themselves, not just the
        /// output. Null entries become EmptyModuleStruct placeholders.
        /// </summary>
        public IModuleStruct CopyToStruct()
        {
            MultiModuleStruct retval = new MultiModuleStruct();
            retval.multiModules = new List<IModuleStruct>();            
            // The foreach casts each entry to IControlUnit, so a non-null child that does not
            // implement it throws InvalidCastException.
            foreach (IControlUnit item in moduleList)
            {
                if (item != null)
                {
                    ((ModuleAbstract)item).IsMultiModule = true;
                    retval.multiModules.Add(item.CopyToStruct());
                }
                else
                    retval.multiModules.Add(new EmptyModuleStruct());
            }

            // Slot 0 is sent alone as userDescription, and the whole list as
            // userDescriptionSwitches.
            retval.userDescription = UserDescription[0];
            retval.userDescriptionSwitches = UserDescription;
            
            return retval;
            
        }

        /// <summary>
        /// Init is true for the whole fill, so the assignments below mark no changes. Ident joins
        /// the master ident and the module number; for example, master "A" and module 3 give "A-3".
        /// </summary>
        public void FillModuleFromProtokoll(string masterIdent, int exponent, object objTmp = null)
        {
            Init = true;

            IProtokoll prot = ProtokollFactory.Get();
            SysGrundDatenGenericModule moduleGrundData = (SysGrundDatenGenericModule)prot.GetModuleById(ModuleNbr);
            #region A_Fix

            Typ = (ModuleType)moduleGrundData.typ;

            SingleValueString sv1 = new SingleValueString();
            // NUL characters are removed from the device string. The max of 18 and min of 0 are
            // the bounds carried with the value.
            sv1.value = moduleGrundData.au16UserBezeichnung.Replace("\0", string.Empty);
            sv1.max = 18;
            sv1.min = 0;
            UserDescription[0] = sv1;

            #endregion
            Init = true;
            Ident = masterIdent + "-" + ModuleNbr.ToString();
            if (objTmp == null)
            {
                objTmp = prot.ReadParaAsMassData(PortCmd.RdUserParaModulSw, ModuleNbr, (byte)Typ);
            }

            if (objTmp != null)
            {
                try
                {
                    MultiModuleStruct multi = (MultiModuleStruct)objTmp;
                }
                catch (Exception)
                {

                }
            }
            Init = false;
        }

        public void WriteData2Device()
        {
            WriteMultiData();
            ProtokollFactory.Get().WriteUserDescription(ModuleNbr, UserDescription.ToArray());
        }


        public void WriteMultiData()
        {
            ProtokollFactory.Get().WriteUserDescription(ModuleNbr, UserDescription.ToArray());
        }

        /// <summary>
        /// The box's own keys come first. Each child's keys follow with a Module_n_ prefix, where n
        /// counts from 1 in list order, so the second child's Id becomes Module_2_Id. The prefix
        /// keeps child keys apart, since Dictionary.Add throws on a repeated key.
        /// </summary>
        public Dictionary<string, string> GetStringValCsvExport()
        {
            Dictionary<string, string> retval = new Dictionary<string, string>();

            retval.Add("Id", Ident);

            retval.Add("UserDescriptionS1", UserDescription[0].value);
            retval.Add("UserDescriptionS2", "-");
            retval.Add("UserDescriptionS3", "-");
            retval.Add("Type", ArtikelCodeParser.ArtikelCode.GetModulNameByTyp((int)Typ).ToString());
            retval.Add("TerminalBox", KlemmkastenNbr.ToString());

            // MainTab: Number of modules in this combination box
            retval.Add("ModuleCount", moduleList.Count.ToString());

            List<Dictionary<string, string>> slaveList = new List<Dictionary<string, string>>();

            // A null entry in ModuleList gives no keys but keeps its number, as CopyToStruct
            // keeps its slot.
            foreach (ModuleAbstract module in moduleList)
                slaveList.Add(module == null ? new Dictionary<string, string>() : (module as IControlUnit).GetStringValCsvExport());

            int moduleNumber = 1;

            foreach (var slave in slaveList)
            {
                foreach (string key in slave.Keys)
                {
                    retval.Add("Module_" + moduleNumber.ToString() + "_" + key, slave[key]);
                }
                moduleNumber++;
            }

            return retval;
        }
    }
}
