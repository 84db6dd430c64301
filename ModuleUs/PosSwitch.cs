/*
 * Holds a position switch module: its switch list, three user description texts, two CPU firmware
 * versions and the per-switch results of the last write. FillModuleFromProtokoll loads the module
 * through the protocol object from ProtokollFactory.Get(). It reads the generic module record
 * first, then the stored switch parameters, and builds a three-switch empty template when no
 * parameters arrive. Edits go through Switches or ReplaceSwitch, and both of them call SetChange
 * on the shared change flag. WriteData2Device sends each switch separately through WritePosData
 * and then sends the descriptions. CopyToStruct and GetStringValCsvExport turn the same state into
 * a serialisable struct or CSV key/value pairs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DataStructSetLib;
using UsbProtocoll;
using ArtikelCodeParser;
using NLogWrapper;

namespace ModuleUs
{
    /// <summary>
    /// This class represent the Position switch module.
    /// </summary>
    [global::System.Serializable]
    public class PosSwitch : ModuleAbstract, IControlUnit
    {
        #region private variables
        /// <summary>
        /// Passed by reference to SetChange whenever the whole switch list is assigned or one entry
        /// is replaced.
        /// </summary>
        private bool switchesHasChanged = false;

        /// <summary>
        /// Filled from the generic module record during FillModuleFromProtokoll and passed on by
        /// CopyToStruct and the CSV export.
        /// </summary>
        private string versionCpu1;
        
        private string versionCpu2;

        /// <summary>
        /// The Switches setter refills this same list instance instead of replacing it, so any
        /// reference obtained from the getter sees the new content.
        /// </summary>
        private List<PosSwitchListStruct> switches = new List<PosSwitchListStruct>();

        /// <summary>
        /// Holds one entry per switch, in switch order: the value WritePara returned for that
        /// switch during the last WriteData2Device.
        /// </summary>
        private List<int> minSchaltAbstand = new List<int>();
        #endregion

        #region public properties

        /// <summary>
        /// Cpu 1 software version of the module 
        /// </summary>
        public string VersionCpu1
        {
            get { return versionCpu1; }
            set { versionCpu1 = value; }
        }

        /// <summary>
        /// Cpu 2 software version of the module 
        /// </summary>
        public string VersionCpu2
        {
            get { return versionCpu2; }
            set { versionCpu2 = value; }
        }

        /// <summary>
        /// WriteData2Device replaces this list as a whole; the setter keeps the given list object
        /// itself.
        /// </summary>
        public List<int> MinSchaltAbstand
        {
            get { return minSchaltAbstand; }
            set { minSchaltAbstand = value; }
        }

        /// <summary>
        /// Copy data to a language independent struct so that it can save in xml.
        /// </summary>
        /// <returns></returns>
        public IModuleStruct CopyToStruct()
        {
            // Switches and MinSchaltAbstand are copied into new lists, so later adds or removals
            // on this module do not change the struct's lists. The description list is handed over
            // as the same reference, and element 0 is also stored on its own, so UserDescription
            // must hold at least one entry.
            PosSwitchStruct pos = new PosSwitchStruct();
            pos.switches = new List<PosSwitchListStruct>();
            pos.userDescription = UserDescription[0];
            pos.userDescriptionSwitches = UserDescription;
            pos.switches.AddRange(Switches);
            pos.IsMultiModuleItem = IsMultiModule;

            pos.MinSchaltAbstand = new List<int>();
            pos.MinSchaltAbstand.AddRange(minSchaltAbstand);
            pos.VersionCpu1 = this.VersionCpu1;
            pos.VersionCpu2 = this.VersionCpu2;

            return pos;
        }

        /// <summary>
        /// Values of these object is copy into the target
        /// </summary>
        public void Copy(ref PosSwitch target)
        {
            if (target == null)
            {
                throw new ArgumentNullException("target");
            }
            // Switches goes through the target's setter, which copies the entries into the
            // target's own list and flags a change there. UserDescription is assigned as the same
            // list reference, so both objects share it afterwards.
            target.SwitchStatus = SwitchStatus;
            target.UserDescription = this.UserDescription;
            target.Ident = this.Ident;
            target.Switches = this.Switches;        
        }

        /// <summary>
        /// Set all switches points
        /// </summary>
        public List<PosSwitchListStruct> Switches
        {
            get { return switches; }
            set
            {
                switches.Clear();
                if (value == null)
                {
                    throw new ArgumentNullException("value");
                }
                // Entries are copied one at a time into the existing list, and the change flag is
                // set once after all of them are in.
                foreach (PosSwitchListStruct pos in value)
                {
                    switches.Add(pos);
                }
                // Only a full assignment reaches SetChange; calling Add or Clear on the list
                // returned by the getter, as FillModuleFromProtokoll does, marks no change.
                SetChange(ref switchesHasChanged);
            }
        }
        #endregion


        /// <summary>
        /// Overwrites the entry at a zero-based index and flags a change. An out-of-range index,
        /// for example 3 on a three-switch list, throws inside the try; the method then returns
        /// false and the list stays unchanged.
        /// </summary>
        public bool ReplaceSwitch(int pos, PosSwitchListStruct val2Add)
        {
            bool retVal = true;
            try
            {
                switches[pos] = val2Add;
                SetChange(ref switchesHasChanged);
            }
            catch (Exception)
            {
                retVal = false;
            }
            return retVal;
        }
        #region private methods

        /// <summary>
        /// 53 Fill all switches with user made settings
        /// </summary>
        public List<int> WritePosData()
        {
            // Each switch is written in its own call, and the switch number is 1-based, so the
            // third entry is sent as switch 3. The result holds one WritePara return value per
            // switch, in list order.
            List<int> returnVal = new List<int>();
            int counter = 0;
            foreach (PosSwitchListStruct item in Switches)
            {
                counter++; // because has to be started at 1

                // This local list hides the switches field and holds only the current entry.
                List<PosSwitchListStruct> switches = new List<PosSwitchListStruct>();
                switches.Add(item);
                PossitionSwitchData posSwitchData = new PossitionSwitchData();
                returnVal.Add(posSwitchData.WritePara(ModuleNbr, counter, item.isErrorOut, item.isErrorOutOverWriten, 2, item.invert, switches));
            }
            return returnVal;
        }
        #endregion

        #region interface from IControlUnit

        public void FillModuleFromProtokoll(string masterIdent, int exponent, object objTmp = null)
        {
            // Fetches the generic module record by ModuleNbr; the cast throws if the protocol
            // returns a record of another type.
            IProtokoll prot = ProtokollFactory.Get();
            SysGrundDatenGenericModule smGenModule = (SysGrundDatenGenericModule)prot.GetModuleById(this.ModuleNbr);

            // Typ is set before the parameter read because it is passed as a byte in that read and
            // checked against the result below.
            Typ = ModuleType.PosSwitch;
            // Each description comes from the device with its NUL characters removed and carries
            // the bounds 0 and 18.
            SingleValueString str1 = new SingleValueString
            {
                value = smGenModule.au16UserBezeichnungS1.Replace("\0", string.Empty),
                max = 18,
                min = 0
            };
            SingleValueString str2 = new SingleValueString
            {
                value = smGenModule.au16UserBezeichnungS2.Replace("\0", string.Empty),
                max = 18,
                min = 0
            };
            SingleValueString str3 = new SingleValueString
            {
                value = smGenModule.au16UserBezeichnungS3.Replace("\0", string.Empty),
                max = 18,
                min = 0
            };
            this.UserDescription = new List<SingleValueString>() { str1, str2, str3 };
            VersionCpu1 = smGenModule.grundDaten.szVersNummerCPU1;
            VersionCpu2 = smGenModule.grundDaten.szVersNummerCPU2;
            // Init stays true for the whole fill and is cleared at the end of the method.
            this.Init = true;
            // For example, master ident "M1" and ModuleNbr 4 give "M1-4".
            this.Ident = String.Format("{0}-{1}", masterIdent, this.ModuleNbr);

            // Clears the list in place without calling SetChange, so loading is not counted as a
            // user change.
            Switches.Clear();

            // When the caller passes parameter data, no read takes place and that data is used as
            // it is.
            if (objTmp == null)
            {
                // A failed read is passed on. Only a module that stores no data gets the
                // three-empty-switch template, so no template overwrites the device's switches.
                objTmp = prot.ReadParaAsMassData(PortCmd.RdUserParaModulSw, this.ModuleNbr,(byte)Typ);
                if (((objTmp is OverSpeedStruct) && (Typ != ModuleType.OverSpeedSw)) ||
                    ((objTmp is PosSwitchStruct) && (Typ != ModuleType.PosSwitch)) ||
                    ((objTmp is OverSpeedStruct) && (Typ != ModuleType.OverSpeedSwFl)) ||
                    ((objTmp is PosSwitchStruct) && (Typ != ModuleType.PosSwitchFl)) ||
                    ((objTmp is PosSwitchStruct) && (Typ != ModuleType.PosSwitchSIL)) ||
                    ((objTmp is PosSwitchStruct) && (Typ != ModuleType.PosSwitchFlSIL)) ||
                    ((objTmp is PosSwitchStruct) && (Typ != ModuleType.PosSwitchSIL_enDat)) ||
                    ((objTmp is PosSwitchStruct) && (Typ != ModuleType.PosSwitchFlSIL_enDat)) ||
                    ((objTmp is OverSpeedStruct) && (Typ != ModuleType.OverSpeedSwSIL)) ||
                    ((objTmp is OverSpeedStruct) && (Typ != ModuleType.OverSpeedSwFlSIL)) ||
                    ((objTmp is OverSpeedStruct) && (Typ != ModuleType.OverSpeedSwSIL_enDat)) ||
                    ((objTmp is OverSpeedStruct) && (Typ != ModuleType.OverSpeedSwFlSIL_enDat)))
                {
                    objTmp = null;
                }
            }

            if (objTmp != null)
            {
                // The data is treated as a list of per-switch records; each record becomes one
                // PosSwitchListStruct in Switches, in the same order.
                List<PossitionSwitchData> posSw = (List<PossitionSwitchData>)objTmp;

                foreach (PossitionSwitchData item in posSw)
                {
                    // A new struct for each entry, so no field keeps a value of the previous one.
                    PosSwitchListStruct temp = new PosSwitchListStruct();
                    List<double> listOfPos = new List<double>();
                    // Each Possition entry contributes its first two values, flattened in order,
                    // so the pairs (a0, a1) and (b0, b1) give the positions {a0, a1, b0, b1}.
                    foreach (double[] pos in item.Possition)
                    {
                        listOfPos.Add(pos[0]);
                        listOfPos.Add(pos[1]);
                    }
                    double[] positions = listOfPos.ToArray();
                    

                    // Value k (counted from 1) is stored by reflection into the field named "p" +
                    // k, so positions[0] fills p1 and positions[3] fills p4.
                    for (int pos = 1; pos <= positions.Length; pos++)
                    {
                        SingleValueDouble posValue = new SingleValueDouble();
                        posValue.value = positions[pos - 1];
                        HlpExtension.SetValueForValueType<PosSwitchListStruct>(
                            typeof(PosSwitchListStruct).GetField("p" + pos.ToString()), ref temp, posValue);

                    }
                    temp.invert = item.Invert;
                    // The device's error-output mode maps to two flags. NichtUeberlagert clears
                    // both flags, HighAktiv sets only isErrorOut, and Ueberlagert sets only
                    // isErrorOutOverWriten. Any other code throws and stops the fill.
                    switch ((ErrAusgangUeberlagert)(item.ErrAusgangUeberlagert))
                    {

                        case ErrAusgangUeberlagert.NichtUeberlagert:
                            temp.isErrorOut = false;
                            temp.isErrorOutOverWriten = false;
                            break;
                        case ErrAusgangUeberlagert.HighAktiv:
                            temp.isErrorOut = true;
                            temp.isErrorOutOverWriten = false;
                            break;
                        case ErrAusgangUeberlagert.Ueberlagert:
                            temp.isErrorOut = false;
                            temp.isErrorOutOverWriten = true;
                            break;
                        default:
                            throw new Exception("Error: not defined");                            
                    }
                    temp.speedLimitWarning = item.SpeedLimitWarning;

                    // The speed limits are copied only when a warning is set. Otherwise they stay 0.
                    if (item.SpeedLimitWarning > 0)
                    {
                        temp.speedLimitH = item.SpeedLimitH;
                        temp.speedLimitP = item.SpeedLimitP;
                    }
          
                    // Added straight to the list, again without SetChange.
                    Switches.Add(temp);             
                }
            }
            else
            {
                // module acts return, that it does not store parameter for switch function, 
                //create template with uncticed switch function always
                PosSwitchListStruct sw1 = new PosSwitchListStruct();
                // EmptyInit resets each template entry, so the list ends with exactly three blank
                // switches.
                sw1.EmptyInit();

                PosSwitchListStruct sw2 = new PosSwitchListStruct();
                sw2.EmptyInit();

                PosSwitchListStruct sw3 = new PosSwitchListStruct();
                sw3.EmptyInit();

                Switches.Clear();

                Switches.Add(sw1);
                Switches.Add(sw2);
                Switches.Add(sw3);

            }
            // This is reached only when the fill completes; an exception above leaves Init set to
            // true.
            this.Init = false;
        }

        public void WriteData2Device()
        {
            // The switch parameters are written first and their per-switch results are stored in
            // MinSchaltAbstand; after that, the descriptions go out in a single call.
            this.MinSchaltAbstand = WritePosData();
            ProtokollFactory.Get().WriteUserDescription(ModuleNbr, UserDescription.ToArray());
        }

        public Dictionary<string, string> GetStringValCsvExport()
        {
            // Switch keys are built as "s", then the switch number starting at 1, then the field
            // name. The second switch, for example, yields s2p1 to s2p4, s2invert, s2isErrorOut
            // and s2isErrorOutOverWrite. Booleans are lowercased to "true" or "false".
            // UserDescription needs at least three entries, or the indexing below throws.
            Dictionary<string, string> ret = new Dictionary<string, string>();
            ret.Add("Id", Ident);
            ret.Add("Firmware_CPU1", this.VersionCpu1);
            ret.Add("Firmware_CPU2", this.VersionCpu2);
            ret.Add("UserDescriptionS1", this.UserDescription[0].value);
            ret.Add("UserDescriptionS2", this.UserDescription[1].value);
            ret.Add("UserDescriptionS3", this.UserDescription[2].value);
            ret.Add("Type", ArtikelCode.GetModulNameByTyp((int)Typ).ToString());
            ret.Add("TerminalBox", KlemmkastenNbr.ToString());
            int i = 1;
            foreach (var item in this.switches)
            {
                ret.Add("s" + i + "p1", DataType.GetDoubleEng(item.p1.Value));
                ret.Add("s" + i + "p2", DataType.GetDoubleEng(item.p2.Value));
                ret.Add("s" + i + "p3", DataType.GetDoubleEng(item.p3.Value));
                ret.Add("s" + i + "p4", DataType.GetDoubleEng(item.p4.Value));
                ret.Add("s" + i+ "invert", item.invert.ToString().ToLower());
                ret.Add("s" + i + "isErrorOut", item.isErrorOut.ToString().ToLower());
                ret.Add("s" + i+ "isErrorOutOverWrite", item.isErrorOutOverWriten.ToString().ToLower());

                i++;
            }
            return ret;
        }
        #endregion
    }
}
