/*
 * Models an overspeed switch module: three outputs S1 to S3 with activation states, per-output
 * error and invert flags, module-wide options, and a list of switch rows of up to five values.
 * FillModuleFromProtokoll loads everything from the device with Init set, so nothing is marked
 * changed, and falls back to InitEmpty defaults when no usable OverSpeedStruct comes back. Setters
 * record edits through SetChange. CopyToStruct packs the state into an OverSpeedStruct that
 * WritePosData sends through SgsOverspeedData. GetStringValCsvExport flattens the same state into
 * keys for export.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DataStructSetLib;
using UsbProtocoll;
using System.Web;
using Tools;

namespace ModuleUs
{
    [Serializable]
    public class OverSpeed : ModuleAbstract, IControlUnit
    {
        #region Fields
        /// <summary>
        /// Per-property change flags, each passed by ref to SetChange from its setter.
        /// </summary>
        bool invertHasChanged = false;
        bool unterdrehzahlHasChanged = false;
        bool drehrichtungsabhaengingHasChanged = false;
        bool delayHasChanged = false;
        bool s1ActivHasChanged = false;
        bool s2ActivHasChanged = false;
        bool s3ActivHasChanged = false;
        bool switchesHasChanged = false;
        bool invert = false;
        bool s1Invert = false;
        SgsGrenzwerte sgsGrenzwerte;
        string versionCpu1;
        string versionCpu2;
        bool s2Invert = false;
        bool s3Invert = false;
        bool s1IsErrorOut = false;
        bool s2IsErrorOut = false;
        bool s3IsErrorOut = false;
        bool s1IsErrorOutOverWrite = false;
        bool s2IsErrorOutOverWrite = false;
        bool s3IsErrorOutOverWrite = false;
        bool unterdrehzahl = false;
        bool drehrichtungsabhaenging = false;
        bool delay = false;
        SwitchStatus s1Activ;
        SwitchStatus s2Activ;
        SwitchStatus s3Activ;
        /// <summary>
        /// Sends the parameter struct to the device in WritePosData.
        /// </summary>
        SgsOverspeedData sgsOver = new UsbProtocoll.SgsOverspeedData();
        /// <summary>
        /// The Switches getter and setter copy each row into a five-element array, so a row longer
        /// than five throws there.
        /// </summary>
        List<SingleValueDouble[]> switches = new List<SingleValueDouble[]>();
        #endregion
        #region Properties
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

        public SgsGrenzwerte SgsGrenzwerte
        {
            get
            {
                return sgsGrenzwerte;
            }
            set
            {
                sgsGrenzwerte = value;
            }
        }

        /// <summary>
        /// Sets defaults used for a new module or when the device holds no parameters. A
        /// multi-module item gets two zeroed rows with only S1 active. A standalone module gets six
        /// rows with S1 to S3 active.
        /// </summary>
        public void InitEmpty(bool isUserDescEmpty)
        {
            // These setters mark changes only while Init is false. When called from
            // FillModuleFromProtokoll, they mark nothing.
            S1Activ = DataStructSetLib.SwitchStatus.activated;
            if (!IsMultiModule)
            {
                S2Activ = DataStructSetLib.SwitchStatus.activated;
                S3Activ = DataStructSetLib.SwitchStatus.activated;
            }
            else
            {
                S2Activ = DataStructSetLib.SwitchStatus.not_activated;
                S3Activ = DataStructSetLib.SwitchStatus.not_activated;
            }
            Delay = true;
            Invert = false;
            Drehrichtungsabhaenging = true;
            Unterdrehzahl = true;
            List<SingleValueDouble[]> emptySwitches = new List<SingleValueDouble[]>();


            SingleValueDouble[] emptyRow = new SingleValueDouble[5];
            emptyRow[0].value = 0;
            emptyRow[1].value = 0;
            emptyRow[2].value = 0;
            emptyRow[3].value = 0;
            emptyRow[4].value = 0;

            // The same array is added several times, but the Switches setter clones every row into
            // its own array, so the stored rows share nothing.
            emptySwitches.Add(emptyRow);
            emptySwitches.Add(emptyRow);

            if (!IsMultiModule)
            {
                emptySwitches.Add(emptyRow);
                emptySwitches.Add(emptyRow);
                emptySwitches.Add(emptyRow);
                emptySwitches.Add(emptyRow);
            }

            Switches = emptySwitches;


            // With false, descriptions already read from the device are kept.
            if (isUserDescEmpty == true)
            {
                SingleValueString sv1 = new SingleValueString();
                sv1.value = "";
                sv1.max = 18;
                sv1.min = 0;
                UserDescription[0] = sv1;
            }
        }

        public bool S1Invert
        {
            get
            {
                return s1Invert;
            }
            set
            {
                s1Invert = value;
            }
        }

        public bool S2Invert
        {
            get
            {
                return s2Invert;
            }
            set
            {
                s2Invert = value;
            }
        }

        public bool S3Invert
        {
            get
            {
                return s3Invert;
            }
            set
            {
                s3Invert = value;
            }
        }

        public bool S1IsErrorOut
        {
            get
            {
                return s1IsErrorOut;
            }
            set
            {
                s1IsErrorOut = value;
            }
        }

        public bool S2IsErrorOut
        {
            get
            {
                return s2IsErrorOut;
            }
            set
            {
                s2IsErrorOut = value;
            }
        }

        public bool S3IsErrorOut
        {
            get
            {
                return s3IsErrorOut;
            }
            set
            {
                s3IsErrorOut = value;
            }
        }

        public bool S1IsErrorOutOverWrite
        {
            get
            {
                return s1IsErrorOutOverWrite;
            }
            set
            {
                s1IsErrorOutOverWrite = value;
            }
        }

        public bool S2IsErrorOutOverWrite
        {
            get
            {
                return s2IsErrorOutOverWrite;
            }
            set
            {
                s2IsErrorOutOverWrite = value;
            }
        }

        public bool S3IsErrorOutOverWrite
        {
            get
            {
                return s3IsErrorOutOverWrite;
            }
            set
            {
                s3IsErrorOutOverWrite = value;
            }
        }
        #endregion

        /// <summary>
        /// Switches is read through its getter, so the struct gets cloned rows, not the module's
        /// own arrays.
        /// </summary>
        public IModuleStruct CopyToStruct()
        {
            OverSpeedStruct sosGrenzmagnet = new OverSpeedStruct();

            sosGrenzmagnet.delay = Delay;
            sosGrenzmagnet.invert = Invert;
            sosGrenzmagnet.drehrichtungsabhaenging = Drehrichtungsabhaenging;
            sosGrenzmagnet.unterdrehzahl = Unterdrehzahl;
            sosGrenzmagnet.s1Activ = S1Activ;
            sosGrenzmagnet.s2Activ = S2Activ;
            sosGrenzmagnet.s3Activ = S3Activ;
            sosGrenzmagnet.userDescription = UserDescription[0];
            sosGrenzmagnet.userDescriptionSwitches = UserDescription;
            sosGrenzmagnet.switches = Switches;
            sosGrenzmagnet.id = Ident;

            sosGrenzmagnet.s1_isErrorOut = s1IsErrorOut;
            sosGrenzmagnet.s2_isErrorOut = s2IsErrorOut;
            sosGrenzmagnet.s3_isErrorOut = s3IsErrorOut;
            sosGrenzmagnet.s1_isErrorOutOverWrite = s1IsErrorOutOverWrite;
            sosGrenzmagnet.s2_isErrorOutOverWrite = s2IsErrorOutOverWrite;
            sosGrenzmagnet.s3_isErrorOutOverWrite = s3IsErrorOutOverWrite;
            sosGrenzmagnet.s1_Invert = s1Invert;
            sosGrenzmagnet.s2_Invert = s2Invert;
            sosGrenzmagnet.s3_Invert = s3Invert;
            sosGrenzmagnet.IsMultiModuleItem = IsMultiModule;
            sosGrenzmagnet.SgsGrenzwerte = sgsGrenzwerte;

            sosGrenzmagnet.VersionCpu1 = VersionCpu1;
            sosGrenzmagnet.VersionCpu2 = VersionCpu2;

            return sosGrenzmagnet;
        }


        /// <summary>
        /// Order matters. Init goes true first, then the descriptions and Ident are set and the
        /// parameter block is read and cast. Next, either the device values or the InitEmpty
        /// defaults are applied, and Init goes false only at the end. An objTmp passed in by the
        /// caller skips the read and the type check and only goes through the cast.
        /// </summary>
        public void FillModuleFromProtokoll(string masterIdent, int exponent, object objTmp = null)
        {
            Init = true;
            IProtokoll prot = ProtokollFactory.Get();
            SysGrundDatenGenericModule moduleGrundData = (SysGrundDatenGenericModule)prot.GetModuleById(ModuleNbr);
            #region A_Fix

            // The type is set to sos_Master whatever the device reports, and the read below sends
            // it as its type byte.
            Typ = ModuleType.sos_Master;

            SingleValueString sv1 = new SingleValueString();
            sv1.value = moduleGrundData.au16UserBezeichnungS1.Replace("\0", string.Empty);
            sv1.max = 18;
            sv1.min = 0;

            SingleValueString sv2 = new SingleValueString();
            sv2.value = moduleGrundData.au16UserBezeichnungS2.Replace("\0", string.Empty);
            sv2.max = 18;
            sv2.min = 0;

            SingleValueString sv3 = new SingleValueString();
            sv3.value = moduleGrundData.au16UserBezeichnungS3.Replace("\0", string.Empty);
            sv3.max = 18;
            sv3.min = 0;

            // Assigning a new list goes through the setter, but Init is true, so no change is
            // marked.
            UserDescription = new List<SingleValueString>() { sv1, sv2, sv3 };

            #endregion
            Init = true;
            Ident = masterIdent + "-" + ModuleNbr.ToString();

            Switches.Clear();
            if (objTmp == null)
            {
                // A failed read is passed on, so no default template overwrites the device's
                // parameters.
                objTmp = prot.ReadParaAsMassData(PortCmd.RdUserParaModulSw, ModuleNbr, (byte)Typ);
                // Typ is sos_Master at this point, so an OverSpeedStruct result is kept and a
                // PosSwitchStruct result is dropped to null.
                if ((objTmp is OverSpeedStruct && Typ != ModuleType.sos_Master) || (objTmp is PosSwitchStruct && Typ != ModuleType.ps_Master))
                    objTmp = null;
            }

            // Set true before the cast and reset by the catch. It stays false when nothing was
            // read or objTmp is not an OverSpeedStruct, which sends the method to InitEmpty.
            bool paraRdSuccess = false;
            OverSpeedStruct sos = new OverSpeedStruct();
            if (objTmp != null)
            {
                try
                {
                    paraRdSuccess = true;

                    sos = (OverSpeedStruct)objTmp;
                }
                catch (Exception)
                {
                    paraRdSuccess = false;
                }
            }

            if (paraRdSuccess)
            {
                #region B_Fix
                Typ = ModuleType.sos_Master;
                // Outputs and Invert are taken from what the device returned.
                S1Activ = sos.s1Activ;
                S2Activ = sos.s2Activ;
                S3Activ = sos.s3Activ;
                Invert = sos.invert;
                Drehrichtungsabhaenging = sos.drehrichtungsabhaenging;
                Unterdrehzahl = sos.unterdrehzahl;
                Delay = sos.delay;
                #endregion
                // Assigned to the field, not through Switches, so the module keeps the struct's
                // own list and rows, without cloning or padding to five values.
                switches = sos.switches;
            }
            else
                InitEmpty(false);

            #region Z_Fix
            // Runs on both paths. Without parameters, these values come from a new, default
            // OverSpeedStruct.
            s1IsErrorOut = sos.s1_isErrorOut;
            s2IsErrorOut = sos.s2_isErrorOut;
            s3IsErrorOut = sos.s3_isErrorOut;
            s1IsErrorOutOverWrite = sos.s1_isErrorOutOverWrite;
            s2IsErrorOutOverWrite = sos.s2_isErrorOutOverWrite;
            s3IsErrorOutOverWrite = sos.s3_isErrorOutOverWrite;
            s1Invert = sos.s1_Invert;
            s2Invert = sos.s2_Invert;
            s3Invert = sos.s3_Invert;

            // Read from the module base data, not from the parameter block.
            VersionCpu1 = moduleGrundData.grundDaten.szVersNummerCPU1;
            VersionCpu2 = moduleGrundData.grundDaten.szVersNummerCPU2;

            #endregion
            Init = false;
        }
        /// <summary>
        /// Each of these setters stores the value and then calls SetChange, so an edit made outside
        /// loading marks both its own flag and HasChanged.
        /// </summary>
        public bool Invert
        {
            get
            {
                return invert;
            }
            set
            {
                invert = value;
                SetChange(ref invertHasChanged);
            }
        }

        public bool Unterdrehzahl
        {
            get
            {
                return unterdrehzahl;
            }
            set
            {
                unterdrehzahl = value;
                SetChange(ref unterdrehzahlHasChanged);
            }

        }

        public bool Drehrichtungsabhaenging
        {
            get
            {
                return drehrichtungsabhaenging;
            }
            set
            {
                drehrichtungsabhaenging = value;
                SetChange(ref drehrichtungsabhaengingHasChanged);
            }

        }
        public bool Delay
        {
            get
            {
                return delay;
            }
            set
            {
                delay = value;
                SetChange(ref delayHasChanged);
            }

        }


        /// <summary>
        /// Also mirrored into the base SwitchStatus list at index 0. S2 and S3 use indexes 1 and 2,
        /// and this class never touches index 3.
        /// </summary>
        public SwitchStatus S1Activ
        {
            get
            {
                return s1Activ;
            }
            set
            {
                s1Activ = value;
                SwitchStatus[0] = value;
                SetChange(ref s1ActivHasChanged);
            }
        }

        public SwitchStatus S2Activ
        {
            get
            {
                return s2Activ;
            }
            set
            {
                s2Activ = value;
                SwitchStatus[1] = value;
                SetChange(ref s2ActivHasChanged);
            }
        }
        public SwitchStatus S3Activ
        {
            get
            {
                return s3Activ;
            }
            set
            {
                s3Activ = value;
                SwitchStatus[2] = value;
                SetChange(ref s3ActivHasChanged);
            }
        }

        /// <summary>
        /// Returns false instead of throwing when pos is out of range or the row is longer than
        /// five. The row is stored as a copy, as the Switches setter does.
        /// </summary>
        public bool ReplaceSwitch(int pos, SingleValueDouble[] val2Add)
        {
            // Example: a three-value row fills slots 0 to 2 and leaves slots 3 and 4 at their
            // defaults. A null row, or a pos at or past the row count, is caught and gives false.
            // Array.Copy copies the elements as they are, without DeepClone.
            bool retVal = true;
            try
            {
                SingleValueDouble[] row = new SingleValueDouble[5];
                Array.Copy(val2Add, row, val2Add.Length);
                switches[pos] = row;
                SetChange(ref switchesHasChanged);
            }
            catch (Exception)
            {
                retVal = false;
            }
            return retVal;
        }

        /// <summary>
        /// The getter builds a new list of new five-element arrays, with each value passed through
        /// DeepClone, so changes to what it returns leave the stored rows as they are.
        /// </summary>
        public List<SingleValueDouble[]> Switches
        {
            get
            {
                DeepCopy _deepCopy = new DeepCopy();
                List<SingleValueDouble[]> retVal = new List<SingleValueDouble[]>();
                
                foreach (SingleValueDouble[] item in switches)
                {
                    SingleValueDouble[] sv = new SingleValueDouble[5];
                    var i = 0;
                    foreach (var instance in item)
                    {
                        sv[i] = _deepCopy.DeepClone(instance);
                        i++;
                    }

                    retVal.Add(sv);
                }
                return retVal;

            }
            set
            {
                DeepCopy _deepCopy = new DeepCopy();
                // The stored rows are cleared before the null check, so a null value leaves the
                // module with no rows and then throws ArgumentNullException.
                switches.Clear();

                if (value == null)
                    throw new ArgumentNullException("value");

                foreach (SingleValueDouble[] item in value)
                {
                    SingleValueDouble[] sv = new SingleValueDouble[5];
                    var i = 0;
                    foreach (var instance in item)
                    {
                        sv[i] = _deepCopy.DeepClone(instance);
                        i++;
                    }

                    switches.Add(sv);

                    // Called once per row, so an empty list clears the rows without marking a
                    // change.
                    SetChange(ref switchesHasChanged);
                }

            }
        }

        /// <summary>
        /// Sends the parameter struct first, then the three descriptions.
        /// </summary>
        public void WriteData2Device()
        {
            WritePosData();
            ProtokollFactory.Get().WriteUserDescription(ModuleNbr, UserDescription.ToArray());
        }

        public void WritePosData()
        {
            // CopyToStruct builds an OverSpeedStruct, so this cast holds.
            sgsOver.WriteOverspeedPara(ModuleNbr, (OverSpeedStruct)CopyToStruct());
        }

        /// <summary>
        /// Module keys come first, then one group per stored row, then the per-output flags. A
        /// multi-module item exports these flags for S1 only.
        /// </summary>
        public Dictionary<string, string> GetStringValCsvExport()
        {
            Dictionary<string, string> retval = new Dictionary<string, string>();

            retval.Add("Id", Ident);

            retval.Add("Firmware_CPU1", VersionCpu1);
            retval.Add("Firmware_CPU2", VersionCpu2);
            retval.Add("UserDescriptionS1", UserDescription[0].value);
            retval.Add("UserDescriptionS2", UserDescription[1].value);
            retval.Add("UserDescriptionS3", UserDescription[2].value);
            retval.Add("Type", ArtikelCodeParser.ArtikelCode.GetModulNameByTyp((int)Typ).ToString());
            retval.Add("TerminalBox", KlemmkastenNbr.ToString());

            // Masterfunktionalität
            retval.Add("boolDelay", Delay.ToString().ToLower());
            // Booleans here and below are written in lower case, as true or false.
            retval.Add("boolDreh", Drehrichtungsabhaenging.ToString().ToLower());
            retval.Add("boolUnter", Unterdrehzahl.ToString().ToLower());

            // Rows and values are both numbered from 1. For the second row, values 1 to 4 become
            // s2p1 to s2p4, formatted by DataType.GetDoubleEng, and value 5 becomes s2delay as
            // plain ToString. With the six default rows, the row keys run from s1 to s6.
            int sIndex = 1;
            // The first index specifies the channelId
            foreach (SingleValueDouble[] channel in switches)
            {
                // The second index specifies the parameter
                int pIndex = 1;
                foreach (SingleValueDouble value in channel)
                {
                    if (pIndex == 5)
                    {
                        retval.Add("s" + sIndex.ToString() + "delay", value.value.ToString());
                    }
                    else
                    {
                        retval.Add("s" + sIndex.ToString() + "p" + pIndex.ToString(), DataType.GetDoubleEng(value.value));
                    }
                    pIndex++;
                }
                sIndex++;
            }

            // Ausgang nicht aktiv bei Fehler
            retval.Add("s1_isErrorOut", s1IsErrorOut.ToString().ToLower());
            if (!IsMultiModule)
            {
                retval.Add("s2_isErrorOut", s2IsErrorOut.ToString().ToLower());
                retval.Add("s3_isErrorOut", s3IsErrorOut.ToString().ToLower());
            }

            // Sollabstand bis Fehler
            retval.Add("s1_isErrorOutOverWrite", s1IsErrorOutOverWrite.ToString().ToLower());
            if (!IsMultiModule)
            {
                retval.Add("s2_isErrorOutOverWrite", s2IsErrorOutOverWrite.ToString().ToLower());
                retval.Add("s3_isErrorOutOverWrite", s3IsErrorOutOverWrite.ToString().ToLower());
            }

            // Ausgang invertieren
            retval.Add("s1_Invert", s1Invert.ToString().ToLower());
            if (!IsMultiModule)
            {
                retval.Add("s2_Invert", s2Invert.ToString().ToLower());
                retval.Add("s3_Invert", s3Invert.ToString().ToLower());
            }

            return retval;
        }




    }
}
