/*
 * Holds the settings of a master unit together with its list of sub-units, and moves them between
 * the device, a storable struct and a CSV key/value export. fillModuleFromProtokoll reads
 * everything into masterData with one call, then initSysTemSettings, initBasicSettingsTab and
 * initOptionsTab copy it into fields and properties. The write path runs the other way:
 * writeData2Device calls writeMasterData, which copies the properties back into masterData before
 * the basic write or writeOptionTab reads from it. Change tracking is shared state: tracking
 * setters call setChange, which flags a change only while Init is false. copyToStruct and the CSV
 * methods read the current values without touching the device, except where noted.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using DataStructSetLib;
using UsbProtocoll;

namespace Module
{
    /// <summary>
    /// XmlInclude tells XmlSerializer which derived types may appear where a member is declared
    /// with a base type, such as sub-units held as Module, so they can be written and read back
    /// with their real type.
    /// </summary>
    [Serializable]
    [XmlInclude(typeof(PosSwitch))]
    [XmlInclude(typeof(SSI))]
    [XmlInclude(typeof(DataStructSetLib.PosSwitchListStruct))]
    [XmlInclude(typeof(OverSpeed))]
    [XmlInclude(typeof(ProfiSafeSrc))]
    public class ScuMaster : Module, IControlUnit
    {
        /// <summary>
        /// Each of these flags is set to true by setChange when its matching setter runs while Init
        /// is false. The Unit flag, unitHasChanged, is declared further down next to IoEnabled.
        /// </summary>
        private bool hystereseHasChanged = false;
        private bool rangeSettingsHasChanged = false;
        private bool nMaxHasChanged = false;
        private bool pos1HasChanged = false;
        private bool pos2HasChanged = false;
        private bool ioEnabledHasChanged = false;
        private bool posSpeedEnabledHasChanged = false;
        private bool overflowEnabledHasChanged = false;
        private bool impulsSelectHasChanged = false;
        private bool driveSelectHasChanged = false;
        private bool factorExponentHasChanged = false;
        /// <summary>
        /// Only carried through: copyToStruct stores it as selectedTab.
        /// </summary>
        private int selectedTabPage = 0;
        /// <summary>
        /// Only carried through: copyToStruct stores it as fromExport.
        /// </summary>
        private bool fromExport = false;
        private DataStructSetLib.ViewModi viewModi;

        /// <summary>
        /// The sub-units of this master. Modules exposes this same list, and addModule appends to
        /// it. copyToStruct, writeValuesToDevice and getAllModulesStringValCsvExport iterate it in
        /// order.
        /// </summary>
        List<Module> module = new List<Module>();
        String firmwareVersionNbr = "";
        String kennung = "";
        bool optionInkrementAktiv = false;
        public bool OptionInkrementAktiv
        {
            get { return optionInkrementAktiv; }
            set { optionInkrementAktiv = value; }
        }
        SgsGrenzwerte sgsGrenzwerte = new SgsGrenzwerte();
        public SgsGrenzwerte SgsGrenzwerte
        {
            get { return sgsGrenzwerte; }
            set { sgsGrenzwerte = value; }
        }
        ScuSpeed sgsSpeedValues = new ScuSpeed();
        public ScuSpeed SgsSpeedValues
        {
            get { return sgsSpeedValues; }
            set { sgsSpeedValues = value; }
        }
        public string Kennung
        {
            get { return kennung; }
            set { kennung = value; }
        }

        ParaInput inputData = new ParaInput();
        public ParaInput InputData
        {
            get { return inputData; }
            set { inputData = value; }
        }
        ParaOutput outputData = new ParaOutput();
        public ParaOutput OutputData
        {
            get { return outputData; }
            set { outputData = value; }
        }
        ScuRessolution ressolution = new ScuRessolution();

        public ScuRessolution Ressolution
        {
            get { return ressolution; }
            set { ressolution = value; }
        }
        ResetValues resetSettings = new ResetValues();

        public ResetValues ResetSettings
        {
            get { return resetSettings; }
            set { resetSettings = value; }
        }
        /// <summary>
        /// The device-side data object. readMasterData fills it on load, and every write in this
        /// class sends values taken from it. writeMasterData must therefore update it before any
        /// write method reads it.
        /// </summary>
        UsbProtocoll.ScuMasterData masterData = new UsbProtocoll.ScuMasterData();
        String betriebsstunden = "";
        String lastChangeDateValue = "";
        String articelCode = "";
        String versionCpu1 = "";
        String versionCpu2 = "";
        String maschinenNr = "";

        /// <summary>
        /// Chooses the write path in writeData2Device: true takes the basic-settings write for the
        /// current Betriebsart, false takes writeOptionTab. The setter further down also switches
        /// ViewModi.
        /// </summary>
        bool hasToWriteBasicSettings = true;
        /// <summary>
        /// Both values are loaded from masterData in fillModuleFromProtokoll. writeOptionTab sends
        /// them, with presetEnable encoded as 0xAA or 0x55.
        /// </summary>
        bool presetEnable = false;
        double presetValue = 0;
        /// <summary>
        /// Set directly on load. The Factor setter below does no change tracking, unlike
        /// FactorExponent.
        /// </summary>
        SingleValueDouble factor = new SingleValueDouble();

        public bool FromExport
        {
            get { return fromExport; }
            set { fromExport = value; }
        }
 
        public int SelectedTabPage
        {
            get { return selectedTabPage; }
            set { selectedTabPage = value; }
        }
        ushort betriebsart = 0;
        public ushort Betriebsart
        {
            get { return betriebsart; }
            set { betriebsart = value; }
        }
        public ScuMaster()
            : base()
        {
            // The master always uses module number 0.
            ModuleNbr = 0;
        }
        public String CsvBetriebsstunden
        {
            get { return betriebsstunden; }
            set { betriebsstunden = value; }
        }
        public String CsvLastChangeDateValue
        {
            get { return lastChangeDateValue; }
            set { lastChangeDateValue = value; }
        }

        public String FirmwareVersionNbr
        {
            get { return firmwareVersionNbr; }
            set { firmwareVersionNbr = value; }
        }
        public UsbProtocoll.ScuMasterData MasterData
        {
            get { return masterData; }
            set { masterData = value; }
        }
        public bool PresetEnable
        {
            get { return presetEnable; }
            set { presetEnable = value; }
        }
        public double PresetValue
        {
            get { return presetValue; }
            set { presetValue = value; }
        }
        /// <summary>
        /// Holds the exponent read from the device by initSysTemSettings and exported under
        /// "exponent". writeMasterData sends 0 instead of this value.
        /// </summary>
        public int Exponent
        {
            get { return exponent; }
            set { exponent = value; }
        }
        public String ArticelCode
        {
            get { return articelCode; }
            set { articelCode = value; }
        }
        public String VersionCpu1
        {
            get { return versionCpu1; }
            set { versionCpu1 = value; }
        }
        public String VersionCpu2
        {
            get { return versionCpu2; }
            set { versionCpu2 = value; }
        }
        /// <summary>
        /// The raw device type number. initSysTemSettings also casts it into the inherited Typ.
        /// </summary>
        ushort typ = 0;
        public ushort Modultyp
        {
            get { return typ; }
            set { typ = value; }
        }
        public String MaschinenNr
        {
            get { return maschinenNr; }
            set { maschinenNr = value; }
        }

        /// <summary>
        /// Builds a storable snapshot; reference-type members such as RangeSettings and the lists
        /// are assigned, not copied.
        /// </summary>
        public DataStructSetLib.IModuleStruct copyToStruct()
        {
            ScuMasterStruct mStruct = new ScuMasterStruct();

            // Both strings come from the Csv fields of this object, not from a device read.
            mStruct.LastChangeDateValue = CsvLastChangeDateValue;
            mStruct.Betriebsstunden = betriebsstunden;

            mStruct.posSpeedEnabled = PosSpeedEnabled;
            mStruct.nMax = NMax;
            mStruct.driveSelect = DriveSelect;
            mStruct.scuViewMode = ViewModi;
            mStruct.Betriebsart = Betriebsart;
            mStruct.SgsGrenzwerte = SgsGrenzwerte;
            mStruct.scuSpeedValues = SgsSpeedValues;
            // The stored posSpeedEnabled is taken from DriveSelect, overriding the value copied
            // above: Drive gives true, anything else false, as initBasicSettingsTab maps it.
            if (DriveSelect == DriveSelect.Drive)
            {
                mStruct.posSpeedEnabled = true;
            }
            else
            {
                mStruct.posSpeedEnabled = false;
            }

            mStruct.errorLog = ErrorLog;
            mStruct.hour = Hour;
            mStruct.id = Ident;
            mStruct.impulsSelect = ImpulsSelect;
            mStruct.log = Log;
            mStruct.logSettings = LogSettings;
            mStruct.optSelect = OptSelect;
            mStruct.pos1 = Pos1;
            mStruct.pos2 = Pos2;
            mStruct.unit = Unit;
            mStruct.hysterese = Hysterese;
            mStruct.rangeSettings = RangeSettings;
            mStruct.userDescription = UserDescription[0];

            // A new list on every call, so the struct never shares this list with an earlier
            // snapshot.
            mStruct.subModuleIds = new List<ScuMasterSubModules>();
            // These are taken from the fields, not the properties. The result is the same, because
            // the matching getters return the fields unchanged.
            mStruct.factor = factor;
            mStruct.k1ClickCount = k1Click;
            mStruct.k2ClickCount = k2Click;
            mStruct.ioEnabled = ioEnabled;
            mStruct.overFlow = Overflow;
            mStruct.kalibOk = KalibOk;
            // Sub-units are stored only as id, type name and terminal box number.
            foreach (Module mod in Modules)
            {
                ScuMasterSubModules mod1 = new ScuMasterSubModules();
                mod1.id = mod.Ident;
                mod1.moduleType = mod.Typ.ToString();
                mod1.klemmkastenNbr = mod.KlemmkastenNbr;
                mStruct.subModuleIds.Add(mod1);
            }
            mStruct.kalibCalculationMethod = KalibCalulationMethod;

            mStruct.articelCode = articelCode;
            mStruct.maschinenNr = maschinenNr;
            mStruct.VersionCpu1 = VersionCpu1;
            mStruct.VersionCpu2 = VersionCpu2;

            mStruct.presetValue = presetValue;
            mStruct.presetEnabled = PresetEnable;
            mStruct.ResetSettings = ResetSettings;
            mStruct.firmwareVersionNbr = FirmwareVersionNbr;
            mStruct.Kennung = Kennung;
            mStruct.selectedTab = SelectedTabPage;
            mStruct.fromExport = FromExport;
            mStruct.Ressolution = Ressolution;
            mStruct.Output = OutputData;
            mStruct.Input = InputData;

            mStruct.OptionInkrementAktiv = OptionInkrementAktiv;
           // The struct also carries ViewModi and OptionInkrementAktiv, which are not written to
           // the device by writeMasterData.
           return mStruct;
        }
        /// <summary>
        /// Returns a fresh empty CurrentUpdatedValues when the connection is closed.
        /// </summary>
        public DataStructSetLib.CurrentUpdatedValues updateCurrentValues()
        {
            // Gets the protocol object for each call; whether it is open decides between live
            // values and an empty result.
            IProtokoll usb = ProtokollFactory.Get();
           
            CurrentUpdatedValues vals = new CurrentUpdatedValues();
            if (usb.isOpened())
            {
                // Replaces the fresh instance created above, so the caller receives whatever
                // getCyclicValues returns.
                vals = usb.getCyclicValues();
            }
            return vals;
        }
        /// <summary>
        /// None of these three values is filled by loading or by a device read here.
        /// getStringValCsvExport exports each one by casting its Value to double.
        /// </summary>
        SingleValueDouble currentPower = new SingleValueDouble();
        public DataStructSetLib.SingleValueDouble CurrentPower
        {
            get { return currentPower; }
            set { currentPower = value; }
        }

        SingleValueDouble currentDrive = new SingleValueDouble();

        public SingleValueDouble CurrentDrive
        {
            get { return currentDrive; }
            set { currentDrive = value; }
        }
        SingleValueDouble currentPossition = new SingleValueDouble();

        public SingleValueDouble CurrentPossition
        {
            get { return currentPossition; }
            set { currentPossition = value; }
        }
        /// <summary>
        /// Only assigning a new MasterRangeSettings through this setter flags a change. Changing
        /// members of the object the getter returns does not call setChange.
        /// </summary>
        MasterRangeSettings rangeSettings = new MasterRangeSettings();

        public MasterRangeSettings RangeSettings
        {
            get { return rangeSettings; }
            set
            {
                rangeSettings = value;
                setChange(ref rangeSettingsHasChanged);
            }
        }
        SingleValueDouble hysterese = new SingleValueDouble();
        SingleValueDouble nMax = new SingleValueDouble();
        SingleValueDouble pos1 = new SingleValueDouble();
        SingleValueDouble pos2 = new SingleValueDouble();
        ImpulsSelect impulsSelect;
        /// <summary>
        /// Starts as Power until initBasicSettingsTab maps PosSpeedEnable onto it.
        /// </summary>
        DriveSelect driveSelect = DriveSelect.Power;
        OptSelect optSelect;
        string unit = "";

        /// <summary>
        /// Cache for the last cyclic read. The CurrentVals getter overwrites it on every access.
        /// </summary>
        CurrentUpdatedValues currentVals = new CurrentUpdatedValues();

        int exponent = 0;
        bool kalibOk = false;

        public DataStructSetLib.SingleValueDouble Hysterese
        {
            get { return hysterese; }
            set
            {
                hysterese = value;
                setChange(ref hystereseHasChanged);
            }
        }
        /// <summary>
        /// Every read queries the device, and returns empty values when the USB connection is not
        /// open.
        /// </summary>
        public CurrentUpdatedValues CurrentVals
        {
            get
            {
                // Each access performs a device read when connected, so reading this property
                // repeatedly costs one cyclic query per read.
                currentVals = updateCurrentValues();
                return currentVals;
            }
            set { currentVals = value; }
        }
        /// <summary>
        /// Only stored and copied into the struct as hour; not loaded from the device in this
        /// class.
        /// </summary>
        int hour;
        public int Hour
        {
            get { return hour; }
            set { hour = value; }
        }

        /// <summary>
        /// initSysTemSettings sets the nMax field directly, so loading does not pass through this
        /// tracking setter.
        /// </summary>
        public DataStructSetLib.SingleValueDouble NMax
        {
            get { return nMax; }
            set
            {
                nMax = value;
                setChange(ref nMaxHasChanged);
            }
        }

        public DataStructSetLib.SingleValueDouble Pos1
        {
            get { return pos1; }
            set
            {
                pos1 = value;
                setChange(ref pos1HasChanged);
            }
        }

        public DataStructSetLib.SingleValueDouble Pos2
        {
            get { return pos2; }
            set
            {
                pos2 = value;
                setChange(ref pos2HasChanged);
            }
        }

        public DataStructSetLib.ImpulsSelect ImpulsSelect
        {
            get { return impulsSelect; }
            set
            {
                impulsSelect = value;
                setChange(ref impulsSelectHasChanged);
            }
        }

        public DataStructSetLib.DriveSelect DriveSelect
        {
            get { return driveSelect; }
            set
            {
                driveSelect = value;
                setChange(ref driveSelectHasChanged);
            }
        }

        /// <summary>
        /// No change tracking. initSysTemSettings sets it to Safe on every load.
        /// </summary>
        public DataStructSetLib.OptSelect OptSelect
        {
            get { return optSelect; }
            set { optSelect = value; }
        }

        /// <summary>
        /// Loaded through this setter by initBasicSettingsTab, so the load only stays unflagged
        /// while Init is set.
        /// </summary>
        public String Unit
        {
            get { return unit; }
            set
            {
                unit = value;
                setChange(ref unitHasChanged);
            }
        }
        DataStructSetLib.LogSettings logSettings;
        public DataStructSetLib.LogSettings LogSettings
        {
            get { return logSettings; }
            set { logSettings = value; }
        }
        /// <summary>
        /// Both lists are exposed by reference and stored by reference in copyToStruct.
        /// </summary>
        List<String[]> errorLog = new List<string[]>();
        List<String[]> log = new List<string[]>();

        public List<String[]> ErrorLog
        {
            get { return errorLog; }
            set { errorLog = value; }
        }
        public List<String[]> Log
        {
            get { return log; }
            set { log = value; }
        }
        /// <summary>
        /// Replacing the list swaps the whole set of sub-units seen by the write and export
        /// methods.
        /// </summary>
        public List<Module> Modules
        {
            get { return module; }
            set { module = value; }
        }
        public void addModule(Module mod)
        {
            // No check for null or for duplicate Ident values. A duplicate id is written twice by
            // writeValuesToDevice, and each duplicate gets its own CSV row.
            module.Add(mod);
        }

        /// <summary>
        /// Changes made while Init is set are not flagged, so loading from the device does not mark
        /// the unit as modified.
        /// </summary>
        private void setChange(ref bool hasChangedProperty)
        {
            // Leaves the flag and HasChanged untouched while Init is true, so values assigned
            // during a load do not count as user edits.
            if (!Init)
            {
                hasChangedProperty = true;
                HasChanged = true;
            }
        }
        /// <summary>
        /// Writes the master when the id matches its own Ident, otherwise every sub-unit with that
        /// id; basicSettings is not used here.
        /// </summary>
        public void writeValuesToDevice(String id, bool basicSettings)
        {
            // String.Equals here is a case-sensitive ordinal comparison. For example, an id equal
            // to the machine number stored in Ident writes only the master, and no sub-unit is
            // searched.
            if (this.Ident.Equals(id))
            {
                writeData2Device();
            }
            else
            {
                foreach (Module mod in module)
                {
                    // Every matching sub-unit is written, and an id that matches nothing writes
                    // nothing. The cast below throws InvalidCastException for a sub-unit that does
                    // not implement IControlUnit.
                    if (mod.Ident.Equals(id))
                    {
                        ((IControlUnit)mod).writeData2Device();
                    }
                }
            }
        }

        /// <summary>
        /// Returns the largest count of fractional digits among the four range strings, e.g. "0,5",
        /// "10,125", "3", "7,25" gives 3; returns 0 when none has a separator.
        /// </summary>
        public int getExponent(String ug, String og, String uk, String ok)
        {
            int exp = 0;
            // Splits on the current culture's decimal separator, so "1.25" under a comma culture
            // yields no fractional part and contributes 0 digits.
            string separator = System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator;
            // ToCharArray splits on each character of the separator. The second element is only
            // the text between the first and second separator, so "1,2,3" counts 1 digit. A null
            // argument throws here.
            string[] sUg = ug.Split(separator.ToCharArray());
            string[] sOg = og.Split(separator.ToCharArray());
            string[] sUk = uk.Split(separator.ToCharArray());
            string[] sOk = ok.Split(separator.ToCharArray());
            // The first string sets the starting value; each later one only raises it.
            if (sUg.Length > 1)
            {
                exp = sUg[1].Length;
            }

            if (sOg.Length > 1 && exp < sOg[1].Length)
            {
                exp = sOg[1].Length;
            }

            if (sUk.Length > 1 && exp < sUk[1].Length)
            {
                exp = sUk[1].Length;
            }

            if (sOk.Length > 1 && exp < sOk[1].Length)
            {
                exp = sOk[1].Length;
            }

            return exp;
        }
        /// <summary>
        /// Copies the current settings into masterData, then writes either the basic block for the
        /// current Betriebsart or the option tab, never both in one call.
        /// </summary>
        void writeMasterData(bool writeBasicSettings)
        {
            // Every assignment below must run before the device writes, because the basic write
            // and writeOptionTab both read from masterData, not from the properties.
            masterData.UserBeZeichnung = UserDescription[0].value;
            masterData.ObererKalibPunkt = RangeSettings.UpperKalibPos.value;
            masterData.ObereSysGrenze = RangeSettings.UpperBorder.value;
            masterData.UntererKalibPunkt = RangeSettings.LowerKalibPos.value;
            masterData.UntereSysGrenze = RangeSettings.LowerBorder.value;
            // The exponent is always sent as 0 regardless of the exponent field read from the
            // device.
            masterData.Exponent = 0;
            masterData.Hysterese = Hysterese.value;
            masterData.StromPos1 = (double)Pos1.Value;
            masterData.StromPos2 = (double)Pos2.Value;
            masterData.NMax = (double)NMax.Value;
            // Uses the posSpeedEnabled field, so a value changed through PosSpeedEnabled is sent
            // as is, independent of DriveSelect.
            masterData.PosSpeedEnable = posSpeedEnabled;
            masterData.Einheit = Unit;
            masterData.Faktor = Factor;
            masterData.FaktorExponent = FactorExponent;
            masterData.IoEnabled = ioEnabled;
            masterData.IoVerhaltenGrenzUeber = overflow;
            // Sends the numeric value of the ImpulsSelect enum. writeOptionTab later passes it on
            // to wrUserParaFG.
            masterData.InkrementImpuls = (uint)impulsSelect;
            masterData.PresetValue = presetValue;
            if (writeBasicSettings)
            {
                // Only modes 0x02 and 0x03 have a basic write; any other Betriebsart writes
                // nothing when basic settings are requested.
                switch (Betriebsart)
                {
                    case 0x02: //Position

                        // All five arguments are the masterData values set just above, so they
                        // reflect the current range, preset, factor and unit.
                        masterData.wrUserParaBasicPos(masterData.UntereSysGrenze, masterData.ObereSysGrenze, masterData.PresetValue, masterData.Faktor.value, masterData.Einheit);
                        break;
                    case 0x03: //Speed
                        // Takes no arguments; it works from the masterData state set above.
                        masterData.wrUserParaBasicSpeed();
                        break;
                    default:
                        break;
                }
            }
            else
            {
                writeOptionTab();
            }
        }
        private ushort parseNk(ref String[] value)
        {
            ushort nk = 0;
            // With no separator the array has one element and the fractional part is 0.
            if (value.Length > 1)
            {
                // Pads the fractional digits to three places before parsing, so "5" becomes 500
                // and "25" becomes 250; more than three digits stay unpadded and parse as given.
                nk = ushort.Parse(value[1].PadRight(3, '0'));
            }
            return nk;
        }
        private bool isSafe()
        {
            bool isSafe = false;
            IProtokoll usb = ProtokollFactory.Get();
            // Queries the device type on every call, so writeOptionTab asks the device twice.
            if (usb.getDeviceType() == DataStructSetLib.DeviceTypeHeader.Cobra)
            {
                isSafe = true;
            }
            return isSafe;
            
        }
        /// <summary>
        /// Writes the option tab from masterData, not from the properties, so writeMasterData must
        /// copy the properties into masterData first.
        /// </summary>
        void writeOptionTab()
        {
            DataType dataType = new DataType();
            ParaIout parIout = new ParaIout();
            // The Iout block is filled entirely from masterData, which writeMasterData has already
            // updated.
            parIout.maxDreh = masterData.NMax;
            // Both current positions are split into integer and fractional parts with three
            // fractional digits before they go into the Iout block.
            KommaValue valpos1 = dataType.strKommaAusDouble(masterData.StromPos1, 3);
            KommaValue valpos2 = dataType.strKommaAusDouble(masterData.StromPos2, 3);
            parIout.p1Vk = valpos1.vk;
            parIout.p1Nk = valpos1.nk;
            parIout.p2Vk = valpos2.vk;
            parIout.p2Nk = valpos2.nk;

            parIout.stromausgangAktiviert = masterData.IoEnabled;
            // The device encodes the limit-exceed behaviour as 1 when IoVerhaltenGrenzUeber is
            // true and 2 otherwise.
            int overflow = 2;
            if (masterData.IoVerhaltenGrenzUeber == true)
            {
                overflow = 1;
            }
            parIout.grenzUeberschreitung = overflow;
            
            // Betriebsart 0x02 is sent when position/speed is off and 0x01 when it is on.
            if (!masterData.PosSpeedEnable)
            {
                parIout.betriebArt = 0x02;
                // Both branches send the same block and differ only in betriebArt. The Iout write
                // always comes before the preset, reset, FG, input, output and name writes below.
                masterData.wrUserParaIout(parIout);
            }
            else
            {
                parIout.betriebArt = 0x01;
                masterData.wrUserParaIout(parIout);
            }

            // The preset flag is sent as 0xAA for enabled and 0x55 for disabled rather than as a
            // plain bool.
            byte presetEnable = 0x55;
            if (this.presetEnable == true)
            {
                presetEnable = 0xAA;
            }

            // Speed mode (0x03) gets no preset write; every other mode writes the preset.
            if (Betriebsart != 0x03) //schreibe cyclic preset
            {
                masterData.wrUserParaPreset(presetEnable, presetValue);
            }

            // Reset and output timing are only written when the connected device reports the Cobra
            // type.
            if (isSafe()) //Reset is safe
            {
                masterData.wrUserParaReset(ResetSettings.resetOverResetIn, ResetSettings.resetOverPowerIn);
            }
            
            // FG and input parameters are written for every device type, unlike reset and output.
            masterData.wrUserParaFG(masterData.InkrementImpuls);
            // The three input flags are converted with boolToByteAnswer, while inputTi is passed
            // unchanged.
            masterData.wrUserParaInput(dataType.boolToByteAnswer(InputData.resetAktiv), dataType.boolToByteAnswer(InputData.presetAktiv), dataType.boolToByteAnswer(InputData.highActive), InputData.inputTi);
            if (isSafe())
            {
                // The first two output arguments are fixed at 0x55 whatever OutputData holds; only
                // outTo and outT come from the settings.
                masterData.wrUserParaOutput(0x55, 0x55, OutputData.outTo, OutputData.outT);
            }
            // Written last, from UserBeZeichnung, which writeMasterData took from
            // UserDescription[0].
            masterData.wrUserParaName(masterData.UserBeZeichnung);
        }
        /// <summary>
        /// The parameters are not used; all values come from one readMasterData call.
        /// </summary>
        public void fillModuleFromProtokoll(String masterIdent = "0", int exponent = 0, object obj = null)
        {
            // Must run first: all three init methods below and the assignments after them read the
            // masterData it fills.
            masterData.readMasterData(); //get all data for scu
            initSysTemSettings();
            initBasicSettingsTab();
            // initBasicSettingsTab runs before initOptionsTab and both assign through
            // change-tracking setters, so they only stay unflagged when Init is set.
            initOptionsTab();
            // Ressolution, InputData and OutputData use setters without change tracking. The
            // preset fields and resetSettings are assigned directly, so none of these six values
            // are flagged.
            Ressolution = masterData.Ressolution;
            InputData = masterData.InputData;
            OutputData = masterData.OutputData;
            presetEnable = masterData.PresetEnable;
            presetValue = masterData.PresetValue;
            resetSettings = masterData.ResetSettings;
        }

        private void initSysTemSettings()
        {
            // Assigns the field, not NMax, so the load does not flag nMaxHasChanged.
            nMax = new SingleValueDouble(masterData.NMax);
            articelCode = masterData.ArtikelCode;
            VersionCpu1 = masterData.Cpu1VersNr;
            VersionCpu2 = masterData.Cpu2VersNr;
            maschinenNr = masterData.MaschNr;
            typ = masterData.Typ;
            exponent = masterData.Exponent;
            // The user description is limited to 0 to 18 characters.
            UserDescription[0] = new SingleValueString(masterData.UserBeZeichnung, 0, 18, true);
            // An enum cast does not check its value, so a device type number with no named
            // ModuleTypes member is stored as that bare number.
            Typ = (ModuleTypes)masterData.Typ;
            // The master's Ident is its machine number, which writeValuesToDevice compares
            // against.
            Ident = masterData.MaschNr;
            OptSelect = OptSelect.Safe;
        }

        private void initOptionsTab()
        {
            // Any increment value other than 1 is treated as 1024.
            if (masterData.InkrementImpuls == 1)
            {
                // For example, a device value of 1 gives value_1, and 0, 2 or 1024 all give
                // value_1024.
                impulsSelect = ImpulsSelect.value_1;
            }
            else
            {
                impulsSelect = ImpulsSelect.value_1024;
            }
            // ioEnabled is set directly, while Pos1, Pos2 and Overflow go through their tracking
            // setters.
            ioEnabled = masterData.IoEnabled;
            
            Pos1 = new SingleValueDouble(masterData.StromPos1);
            Pos2 = new SingleValueDouble(masterData.StromPos2);
            Overflow = masterData.IoVerhaltenGrenzUeber;
        }
        private void initBasicSettingsTab()
        {
            // PosSpeedEnabled keeps the device flag, and DriveSelect is derived from the same
            // flag, so both agree after a load.
            PosSpeedEnabled = masterData.PosSpeedEnable;
            // PosSpeedEnable true maps to Drive, false to Power; copyToStruct uses the same
            // mapping.
            if (masterData.PosSpeedEnable)
            {
                DriveSelect = DriveSelect.Drive;
            }
            else
            {
                DriveSelect = DriveSelect.Power;
            }
            // This value later decides which basic write writeMasterData performs: 0x02 position,
            // 0x03 speed, anything else none.
            Betriebsart = masterData.Betriebsart;
            
            KalibCalulationMethod = masterData.KalibCalulationMethode;
            // The field is set directly, while SgsSpeedValues goes through its untracked property.
            sgsGrenzwerte = masterData.SgsGrenzwert;
            SgsSpeedValues = masterData.ScuSpeedValues;
            // A new MasterRangeSettings is filled and then assigned through RangeSettings, so a
            // single setChange call covers all four limits.
            MasterRangeSettings rangeSet = new MasterRangeSettings();
            rangeSet.UpperBorder.value = masterData.ObereSysGrenze;
            rangeSet.LowerBorder.value = masterData.UntereSysGrenze;
            rangeSet.LowerKalibPos.value = masterData.UntererKalibPunkt;
            rangeSet.UpperKalibPos.value = masterData.ObererKalibPunkt;
            RangeSettings = rangeSet;
            // Factor, its exponent, both calibration click counts and the calibration flag are set
            // on their fields without change tracking.
            factor = masterData.Faktor;
            factorExponent = masterData.FaktorExponent;
            k1Click = masterData.Kalib1Pressed;
            k2Click = masterData.Kalib2Pressed;
            kalibOk = masterData.KalibrationOk;
            Unit = masterData.Einheit; //Unit
            SingleValueDouble temp = new SingleValueDouble();
            temp.value = masterData.Hysterese;
            // Hysterese is a SingleValueDouble, so the raw device double is wrapped in a new
            // instance before going through the tracking setter.
            Hysterese = temp;
        }
        /// <summary>
        /// Enables every logging flag; the same LogSwitch instance is shared by all three switches.
        /// </summary>
        private void initLogSettings()
        {
            LogSettings logSettings = new LogSettings();
            logSettings.paramEdit = true;
            logSettings.pass1 = true;
            logSettings.pass2 = true;
            // All six on/off flags are set on this one object before it is assigned below.
            LogSwitch temp = new LogSwitch();
            temp.off1 = true;
            temp.on1 = true;
            temp.off2 = true;
            temp.on2 = true;
            temp.off3 = true;
            temp.on3 = true;

            logSettings.PosSwitch1 = temp;
            logSettings.PosSwitch2 = temp;
            logSettings.TurnSwitch1 = temp;

            // The LogSettings setter does no change tracking.
            LogSettings = logSettings;
        }

        /// <summary>
        /// Defaults to true until initBasicSettingsTab loads the device flag.
        /// </summary>
        bool posSpeedEnabled = true;

        public bool PosSpeedEnabled
        {
            get { return posSpeedEnabled; }
            set
            {
                posSpeedEnabled = value;
                setChange(ref posSpeedEnabledHasChanged);
            }
        }

        bool ioEnabled = true;
        private bool unitHasChanged = false;
        public bool IoEnabled
        {
            get { return ioEnabled; }
            set
            {
                ioEnabled = value;
                setChange(ref ioEnabledHasChanged);
            }
        }

        /// <summary>
        /// Sent by writeOptionTab as grenzUeberschreitung 1 when true and 2 when false, and
        /// exported under the key "4or20".
        /// </summary>
        bool overflow = true;

        public bool Overflow
        {
            get { return overflow; }
            set
            {
                overflow = value;
                setChange(ref overflowEnabledHasChanged);
            }
        }

        /// <summary>
        /// Stored in the struct as scuViewMode. The HasToWriteBasicSettings setter overwrites it.
        /// </summary>
        public DataStructSetLib.ViewModi ViewModi
        {
            get { return viewModi; }
            set { viewModi = value; }
        }

        /// <summary>
        /// Loaded from the device's Kalib1Pressed and Kalib2Pressed counts, and stored in the
        /// struct as k1ClickCount and k2ClickCount.
        /// </summary>
        int k1Click = 0;

        public int K1Click
        {
            get { return k1Click; }
            set { k1Click = value; }
        }
        int k2Click = 0;

        public int K2Click
        {
            get { return k2Click; }
            set { k2Click = value; }
        }

        /// <summary>
        /// Setting this also switches the view: true selects Numeric, false selects
        /// WithPresetAndFaktor.
        /// </summary>
        public bool HasToWriteBasicSettings
        {
            get { return hasToWriteBasicSettings; }
            set
            {
                hasToWriteBasicSettings = value;
                if (hasToWriteBasicSettings)
                {
                    ViewModi = DataStructSetLib.ViewModi.Numeric;
                }
                else
                {
                    ViewModi = DataStructSetLib.ViewModi.WithPresetAndFaktor;
                }
            }
        }
        public bool KalibOk
        {
            get { return kalibOk; }
            set { kalibOk = value; }
        }

        /// <summary>
        /// No change tracking. writeMasterData sends this value as Faktor, and the position basic
        /// write uses its value member.
        /// </summary>
        public DataStructSetLib.SingleValueDouble Factor
        {
            get { return factor; }
            set { factor = value; }
        }
        int factorExponent = 0;

        public int FactorExponent
        {
            get { return factorExponent; }
            set
            {
                factorExponent = value;
                setChange(ref factorExponentHasChanged);
            }
        }
        public void writeData2Device()
        {
            // Writes only the master; sub-units are written through writeValuesToDevice or their
            // own writeData2Device.
            writeMasterData(hasToWriteBasicSettings);
        }
        /// <summary>
        /// Each key may be added only once; a duplicate key makes Dictionary.Add throw.
        /// </summary>
        public System.Collections.Generic.Dictionary<string, string> getStringValCsvExport()
        {
            System.Collections.Generic.Dictionary<string, string> csvExport = new System.Collections.Generic.Dictionary<string, string>();
            
            csvExport.Add("Id", Ident);
            csvExport.Add("Type", "SCU");
            csvExport.Add("TerminalBox",KlemmkastenNbr.ToString());
            // Reports the version of the running application, not of the device. This requires
            // GetEntryAssembly to return an assembly, which it does only when a managed entry
            // assembly exists.
            System.Diagnostics.FileVersionInfo fileVersion =
                System.Diagnostics.FileVersionInfo.GetVersionInfo(System.Reflection.Assembly.GetEntryAssembly().Location);
            csvExport.Add("PC_Version", fileVersion.FileVersion);
            csvExport.Add("UserDescription",UserDescription[0].value);
            csvExport.Add("Betriebsart",betriebsart.ToString());
            csvExport.Add("KalibCalulationMethod",KalibCalulationMethod.ToString());
            // Numeric values are formatted with getDoubleEng, while booleans are written as
            // lowercase "true" or "false".
            csvExport.Add("LowerBorder", UsbProtocoll.DataType.getDoubleEng((double)rangeSettings.LowerBorder.Value));
            csvExport.Add("UpperBorder", UsbProtocoll.DataType.getDoubleEng((double)rangeSettings.UpperBorder.Value));
            csvExport.Add("LowerKalibPos", UsbProtocoll.DataType.getDoubleEng((double)rangeSettings.LowerKalibPos.Value));
            csvExport.Add("UpperKalibPos", UsbProtocoll.DataType.getDoubleEng((double)rangeSettings.UpperKalibPos.Value));
            csvExport.Add("currentPower",UsbProtocoll.DataType.getDoubleEng((double)CurrentPower.Value));
            csvExport.Add("currentDrive", UsbProtocoll.DataType.getDoubleEng((double)CurrentDrive.Value));
            csvExport.Add("currentPossition", UsbProtocoll.DataType.getDoubleEng((double)CurrentPossition.Value));
            string ioEnabled = "false";
            if(this.ioEnabled == true){
                ioEnabled = "true";
            }
            string posSpeedEnabled = "false";
            if (this.posSpeedEnabled == true)
            {
                posSpeedEnabled = "true";
            }
            csvExport.Add("ioEnabled",ioEnabled);
            csvExport.Add("posSpeedEnabled", posSpeedEnabled);

            csvExport.Add("pos1", UsbProtocoll.DataType.getDoubleEng((double)Pos1.Value));
            csvExport.Add("pos2", UsbProtocoll.DataType.getDoubleEng((double)Pos2.Value));
            csvExport.Add("nMax", UsbProtocoll.DataType.getDoubleEng((double)NMax.Value));
            if (overflow == true)
            {
                csvExport.Add("4or20", "true");
            }
            else
            {
                csvExport.Add("4or20", "false");
            }
            csvExport.Add("ImpulsSelect",impulsSelect.ToString());
            // DriveSelect is exported as its integer value, while ImpulsSelect and OptSelect are
            // exported as enum names.
            csvExport.Add("DriveSelect", ((int)DriveSelect).ToString());
            csvExport.Add("OptSelect",optSelect.ToString());
            csvExport.Add("Unit",Unit);
            // The exponent as loaded from the device, even though writeMasterData always sends 0.
            csvExport.Add("exponent", exponent.ToString());
            csvExport.Add("Factor", UsbProtocoll.DataType.getDoubleEng(factor.value));
            csvExport.Add("factorExponent", factorExponent.ToString());
            csvExport.Add("MaschinenNr",maschinenNr);
            csvExport.Add("DeviceType",articelCode);
            csvExport.Add("presetValue",UsbProtocoll.DataType.getDoubleEng(presetValue));
            string presetEnable = "false";
            if (PresetEnable == true)
            {
                presetEnable = "true";
            }
            csvExport.Add("presetEnable",presetEnable);
            // Adds the reset keys, then the input and output keys, before the limit values. A key
            // name repeated by either helper would throw on Add.
            csvExportReset(ref csvExport);
            csvExportInputOutput(ref csvExport);
            csvExport.Add("SgsGrenzwerte.maxSchalt", UsbProtocoll.DataType.getDoubleEng(this.SgsGrenzwerte.maxSchalt));
            csvExport.Add("SgsGrenzwerte.minSchalt", UsbProtocoll.DataType.getDoubleEng(this.SgsGrenzwerte.minSchalt));
            csvExport.Add("SgsGrenzwerte.inkrement", this.SgsGrenzwerte.inkrement.ToString());
            csvExport.Add("Firmware_CPU1", VersionCpu1);
            csvExport.Add("Firmware_CPU2", VersionCpu2);
            // A failed date read leaves the timestamp empty instead of aborting the export.
            String zeitStempel = "";
            try
            {
                // This is a device read made during the export, unlike the other values, which
                // come from memory.
                zeitStempel = masterData.rdChangedDate();
            }
            catch (Exception)
            {

            }
            csvExport.Add("ZeitStempelLaetzteAenderung", zeitStempel);
          
            // Reads masterData.Ressolution, not the Ressolution property, so a Ressolution
            // assigned after the load is not reflected here.
            csvExport.Add("Singleturn", masterData.Ressolution.singleturn.ToString());
            csvExport.Add("Multiturn", masterData.Ressolution.multiturn.ToString());
            csvExport.Add("Inkrement", masterData.Ressolution.inkrement.ToString());
            // Falls back to "0:00" when the system time cannot be read.
            String betriebsstunden = "0:00";
            try
            {
                ISysTime sysTime = new SysTime();
                TimeSpan timeSpan = new TimeSpan();
                timeSpan = sysTime.RdSysTime();
                // Only a successful read and conversion replaces the default; any exception in
                // either step keeps "0:00".
                betriebsstunden = SysTime.timeSpanToString(timeSpan, true);
            }
            catch (Exception)
            {
            }
            csvExport.Add("CsvBetriebsstunden", betriebsstunden);
            return csvExport;
        }

        private void csvExportInputOutput(ref System.Collections.Generic.Dictionary<string, string> csvExport)
        {
            // Numbers are exported with ToString and the three flags as lowercase true or false.
            csvExport.Add("inputTi", inputData.inputTi.ToString());
            csvExport.Add("presetAktiv", inputData.presetAktiv.ToString().ToLower());
            csvExport.Add("resetAktiv", inputData.resetAktiv.ToString().ToLower());
            csvExport.Add("presResHighActive", inputData.highActive.ToString().ToLower());
            csvExport.Add("outTo", outputData.outTo.ToString());
            csvExport.Add("outT", outputData.outT.ToString());
        }

        private void csvExportReset(ref System.Collections.Generic.Dictionary<string, string> csvExport)
        {
            // The key resetIo carries resetOverPowerIn and resetIn carries resetOverResetIn.
            csvExport.Add("resetIo", ResetSettings.resetOverPowerIn.ToString().ToLower());
            csvExport.Add("resetIn", ResetSettings.resetOverResetIn.ToString().ToLower());
        }

        /// <summary>
        /// The master's row always comes first, followed by one row per sub-unit in list order.
        /// </summary>
        public List<Dictionary<string, string>> getAllModulesStringValCsvExport()
        {
            List<Dictionary<string, string>> allModules = new List<Dictionary<string, string>>();
            allModules.Add(getStringValCsvExport());
            foreach (Module mod in module)
            {
                // Each sub-unit adds its own key set. For example, an OverSpeed row has boolDelay
                // and sNpM keys, and a MultiModule row carries its items as Module_N_ keys. The
                // cast throws for a sub-unit without IControlUnit.
                allModules.Add(((IControlUnit)mod).getStringValCsvExport());
            }
            return allModules;
        }
    }
}
