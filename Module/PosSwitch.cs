/*
 * Holds the configuration of a position switch module: a list of switches, each with position
 * values, an invert flag and an error-output mode, plus three user descriptions and two CPU
 * version strings. fillModuleFromProtokoll loads this state from the device protocol, or falls
 * back to three empty switches when no parameter data comes back. writeData2Device sends each
 * switch through writePosData, keeps the returned values in MinSchaltAbstand, then writes the user
 * descriptions. copyToStruct and getStringValCsvExport turn the loaded state into a structure and
 * into CSV key-value pairs, and the CSV export reads the three user descriptions that the fill
 * sets.
 */
using DataStructSetLib;
using System;
using System.Collections.Generic;
using System.Linq;
using UsbProtocoll;

namespace Module
{
    [Serializable]
    public class PosSwitch : Module, IControlUnit
    {
        /// <summary>
        /// Switches data, wich contains position switch data 
        /// </summary>
        private List<PosSwitchListStruct> switches = new List<PosSwitchListStruct>();

        /// <summary>
        /// hass the switches data changed 
        /// </summary>
        private bool switchesHasChanged = false;

        /// <summary>
        /// One entry per switch, taken from writePosData's return values when data is written to
        /// the device; copyToStruct copies it element by element.
        /// </summary>
        private List<int> minSchaltAbstand = new List<int>();

        /// <summary>
        /// version of CPU1
        /// </summary>
        private string versionCpu1 = null;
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
        /// version of CPU2
        /// </summary>
        private string versionCpu2 = null;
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

        public List<int> MinSchaltAbstand
        {
            get { return minSchaltAbstand; }
            set { minSchaltAbstand = value; }
        }
        /// <summary>
        /// copy to defined modul structure type
        /// </summary>
        /// <returns></returns>
        public IModuleStruct copyToStruct()
        {
            // Builds new lists for the struct, so later Add or Clear calls on this module's lists
            // do not touch the struct's lists. The first user description goes into
            // userDescription, while the whole array is passed as userDescriptionSwitches.
            PosSwitchStruct ptr = new PosSwitchStruct();
            ptr.switches = new List<PosSwitchListStruct>();
           ptr.userDescription = UserDescription[0];
            ptr.userDescriptionSwitches = UserDescription;

            foreach (PosSwitchListStruct single in Switches)
            {
                ptr.switches.Add(single);
            }

            ptr.IsMultiModuleItem = IsMultiModule;
            ptr.MinSchaltAbstand = new List<int>();
            foreach (int single in minSchaltAbstand) { ptr.MinSchaltAbstand.Add(single); }

            ptr.VersionCpu1 = VersionCpu1;
            ptr.VersionCpu2 = VersionCpu2;

            return ptr;
        }

        /// <summary>
        /// copy all attributes to a given target Module
        /// </summary>
        /// <param name="target">target module</param>
        public void copy(ref PosSwitch target)
        {
            // Switches goes through its setter, so the target fills its own list with these
            // entries and is flagged as changed unless it is loading; UserDescription is assigned
            // as the same array reference.
            target.SwitchStatus = this.SwitchStatus;
            target.UserDescription = this.UserDescription;
            target.Ident = this.Ident;
            target.Switches = this.Switches;
        }

        /// <summary>
        /// set the has change attribute 
        /// </summary>
        /// <param name="hasChangedProperty">hasChanged property value</param>
        private void setChange(ref bool hasChangedProperty)
        {
            // While Init is true, as during fillModuleFromProtokoll, nothing is flagged, so
            // loading device data does not count as a user change.
            if (!Init)
            {
                hasChangedProperty = true;
                HasChanged = true;
            }
        }

        /// <summary>
        /// position switch data
        /// </summary>
        public List<PosSwitchListStruct> Switches
        {
            // Copies the entries into the existing list instead of keeping the caller's list, then
            // flags a change. The getter hands out the internal list itself, so Clear or Add
            // through it changes the data without calling setChange.
            set
            {
                switches.Clear();
                foreach (PosSwitchListStruct single in value)
                {
                    switches.Add(single);
                }
                setChange(ref switchesHasChanged);
            }
            get
            {
                return switches;
            }
        }

        /// <summary>
        /// replace position at defined position with new position
        /// </summary>
        /// <param name="pos">postion</param>
        /// <param name="val2Add">new single position</param>
        /// <returns>replace was success or not</returns>
        public bool replaceSwitch(int pos, PosSwitchListStruct val2Add)
        {
            // An out-of-range pos throws inside the try and turns into false with the list and
            // change flags untouched; for example, with three switches, pos 3 returns false.
            bool isSuccess = true;
            try
            {
                this.switches[pos] = val2Add;
                setChange(ref switchesHasChanged);
            }
            catch (Exception)
            {
                isSuccess = false;
            }

            return isSuccess;
        }

        /// <summary>
        /// write position switch data to device
        /// </summary>
        /// <returns>size of possitison switch</returns>
        public List<int> writePosData()
        {
            IProtokoll protokoll = ProtokollFactory.Get();

            List<int> tmpSize = new List<int>();
            int swtichCount = 0;

            // Each switch is sent on its own with a 1-based switch number, wrapped in a
            // one-element list, so the first switch goes out as number 1 and the third as 3. The
            // return value of each writePara call is collected in switch order.
            foreach (PosSwitchListStruct s in Switches)
            { 
                swtichCount += 1;

                List<PosSwitchListStruct> pss = new List<PosSwitchListStruct>();
                pss.Add(s);

                PossitionSwitchData s1 = new PossitionSwitchData();
                tmpSize.Add(s1.writePara(ModuleNbr, swtichCount, s.isErrorOut, s.isErrorOutOverWriten, 2, s.invert, pss));
            }

           
            return tmpSize;
        }

        public void fillModuleFromProtokoll(string masterIdent, int exponent, object objTmp = null)
        {
            IProtokoll protokoll = ProtokollFactory.Get();
            object obj = protokoll.getModuleById(ModuleNbr);
            // The generic module data supplies the three user descriptions, with NUL padding
            // stripped and each given min 0 and max 18, and the two CPU version strings.
            SysGrundDatenGenericModule pos = (SysGrundDatenGenericModule)obj;
            this.Typ = ModuleTypes.PosSwitch;
            SingleValueString userDesC = new SingleValueString();
            userDesC.value = pos.au16UserBezeichnungS1.Replace("\0", string.Empty);
            userDesC.max = 18;
            userDesC.min = 0;
            SingleValueString userDesC1 = new SingleValueString();
            userDesC1.value = pos.au16UserBezeichnungS2.Replace("\0", string.Empty);
            userDesC1.max = 18;
            userDesC1.min = 0;
            SingleValueString userDesC2 = new SingleValueString();
            userDesC2.value = pos.au16UserBezeichnungS3.Replace("\0", string.Empty);
            userDesC2.max = 18;
            userDesC2.min = 0;
            this.UserDescription = new SingleValueString[] { userDesC, userDesC1, userDesC2 };
            this.VersionCpu1 = pos.grundDaten.szVersNummerCPU1;            
            this.VersionCpu2 = pos.grundDaten.szVersNummerCPU2;

            // Init stays true until the end, so setChange ignores the rebuild below; Ident is the
            // master ident, a dash and the module number, for example "M1" and 4 give "M1-4".
            this.Init = true;
            this.Ident = masterIdent + "-" + this.ModuleNbr;

            this.Switches.Clear();

            // Callers can pass parameter data they already read; only when none is given is it
            // requested from the device for this module number and type.
            if (objTmp == null)
            {
                objTmp = protokoll.readParaAsMassData("RdUserParaModulSw", this.ModuleNbr, (byte)this.Typ);
            }
            if (objTmp != null)
            {
                List<PossitionSwitchData> tmpData = (List<PossitionSwitchData>)objTmp;
                // One struct value is reused for every switch and added at the end of each pass.
                PosSwitchListStruct tmpPosSwitch = new PosSwitchListStruct();
                foreach (PossitionSwitchData singleData in tmpData)
                {
                    List<double> switchList = new List<double>();
                    List<double[]> tmpPos = singleData.Possition;
                    // Flattens the position pairs: each array contributes its elements 0 and 1,
                    // and element i of the flat list is written by reflection into the field named
                    // p(i+1). Two pairs {a,b} and {c,d} give p1=a, p2=b, p3=c, p4=d.
                    foreach (double[] singulaePos in tmpPos)
                    {
                        switchList.Add(singulaePos[0]);
                        switchList.Add(singulaePos[1]);
                    }
                    double[] tmpList = switchList.ToArray();

                    for (int i = 1; i <= tmpList.Length; i++)
                    {
                        SingleValueDouble single = new SingleValueDouble();
                        single.value = tmpList[i - 1];
                        tmpPosSwitch.GetType().GetField("p" + i).SetValueForValueType(ref tmpPosSwitch, single);
                    }

                    tmpPosSwitch.invert = singleData.Invert;
                    // Maps the device's error-output code onto the two flags: 1 sets neither, 2
                    // sets isErrorOut and 3 sets isErrorOutOverWriten. Any other code aborts the
                    // fill with an exception, leaving Init true.
                    switch (singleData.ErrAusgangUeberlagert)
                    {
                        case 1:
                            {
                                tmpPosSwitch.isErrorOut = false;
                                tmpPosSwitch.isErrorOutOverWriten = false;
                                break;
                            }
                        case 2:
                            {
                                tmpPosSwitch.isErrorOut = true;
                                tmpPosSwitch.isErrorOutOverWriten = false;
                                break;
                            }
                        case 3:
                            {
                                tmpPosSwitch.isErrorOut = false;
                                tmpPosSwitch.isErrorOutOverWriten = true;
                                break;
                            }
                        default:
                            throw new Exception("Error: not defined");
                    }
                 
                    this.Switches.Add(tmpPosSwitch);
                }
            }
            else
            {
                // Without parameter data the module still gets three switches, each put into its
                // empty state by emptyInit.
                PosSwitchListStruct tmpS1 = new PosSwitchListStruct();
                tmpS1.emptyInit();

                PosSwitchListStruct tmpS2 = new PosSwitchListStruct();
                tmpS2.emptyInit();

                PosSwitchListStruct tmpS3 = new PosSwitchListStruct();
                tmpS3.emptyInit();

                this.Switches.Clear();
                this.Switches.Add(tmpS1);
                this.Switches.Add(tmpS2);
                this.Switches.Add(tmpS3);

            }

            this.Init = false;
        }

        public void writeData2Device()
        {
            // Positions are written before the user descriptions, and the values writePosData
            // returns replace MinSchaltAbstand.
            this.MinSchaltAbstand = writePosData();
            // userDesc               
            IProtokoll protokoll = ProtokollFactory.Get();
            protokoll.writeUserDescription(ModuleNbr, UserDescription);
        }

        public Dictionary<string, string> getStringValCsvExport()
        {
            Dictionary<string, string> retDic = new Dictionary<string, string>();
            retDic.Add("Id", this.Ident);
            retDic.Add("Firmware_CPU1", this.VersionCpu1);
            retDic.Add("Firmware_CPU2", this.VersionCpu2);

            // Needs at least three user descriptions, as fillModuleFromProtokoll creates them.
            retDic.Add("UserDescriptionS1", this.UserDescription[0].value);
            retDic.Add("UserDescriptionS2", this.UserDescription[1].value);
            retDic.Add("UserDescriptionS3", this.UserDescription[2].value);

            retDic.Add("Type", "SRC");

            retDic.Add("TerminalBox", this.KlemmkastenNbr.ToString());

            // Keys are numbered per switch from 1, such as s1p1 to s1p4 and s1invert for the first
            // switch; positions are formatted by getDoubleEng and flags are written as lowercase
            // true or false.
            int swtCount = 1;
            foreach (PosSwitchListStruct single in this.switches)
            { 
                retDic.Add("s" + swtCount + "p1", UsbProtocoll.DataType.getDoubleEng((double)single.p1.Value));
                retDic.Add("s" + swtCount + "p2", UsbProtocoll.DataType.getDoubleEng((double)single.p2.Value));
                retDic.Add("s" + swtCount + "p3", UsbProtocoll.DataType.getDoubleEng((double)single.p3.Value));
                retDic.Add("s" + swtCount + "p4", UsbProtocoll.DataType.getDoubleEng((double)single.p4.Value));
                 string invert = single.invert.ToString().ToLower();
                retDic.Add("s" + swtCount + "invert", invert);
                string isErrorOut = single.isErrorOut.ToString().ToLower();
                retDic.Add("s" + swtCount + "isErrorOut", isErrorOut);
                string isErrorOutOverWrite = single.isErrorOutOverWriten.ToString().ToLower();
                retDic.Add("s" + swtCount + "isErrorOutOverWrite", isErrorOutOverWrite);
                swtCount++;
            }

                return retDic;
        }        
    }
}
