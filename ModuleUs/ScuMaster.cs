namespace ModuleUs {
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Xml.Serialization;
    using DataStructSetLib;
    using NLogWrapper;
    using Newtonsoft.Json;
    using UsbProtocoll;
    using ArtikelCodeParser;
    using System.Xml.Xsl;
    using System.Reflection;
    using System.Diagnostics;

    /// <summary>
    /// class to handle the master-module
    /// </summary>
    [Serializable]
    [XmlInclude(typeof(PosSwitch))]
    [XmlInclude(typeof(OverSpeed))]
    [XmlInclude(typeof(ProfiSafeSrc))]
    [XmlInclude(typeof(SSI))]
    [XmlInclude(typeof(PosSwitchListStruct))]

    public class ScuMaster : ModuleAbstract, IControlUnit {
        private bool hystereseHasChanged;

        private bool rangeSettingsHasChanged;

        private bool nMaxHasChanged;

        private bool pos1HasChanged;

        private bool pos2HasChanged;

        private bool ioEnabledHasChanged;

        private bool posSpeedEnabledHasChanged;

        private bool overflowEnabledHasChanged;

        private bool impulsSelectHasChanged;

        private bool driveSelectHasChanged;

        private bool factorExponentHasChanged;        
        
        private int selectedTabPage;

        private bool fromExport;

        private ViewModi viewModi;

        private SgsGrenzwerte sgsGrenzwerte;

        private ScuSpeed sgsSpeedValues;

        private bool isLwlBase;

        private int activeModul;

        private string changeDate;

        private ParaInput inputData;

        private bool optionInkrementAktiv;

        private bool optionCurrentOutAktiv;

        private ParaOutput outputData;

        private ScuRessolution ressolution;

        private ushort betriebsart;

        private ResetValues resetSettings;

        private bool unitHasChanged;

        private SingleValueDouble hysterese;

        private MasterRangeSettings rangeSettings;

        private SingleValueDouble currentPower;

        private SingleValueDouble currentDrive;

        private SingleValueDouble currentPossition;

        private SingleValueDouble nMax;

        private SingleValueDouble pos1;

        private SingleValueDouble pos2;

        private ImpulsSelect impulsSelect;

        private DriveSelect driveSelect;

        private OptSelect optSelect;

        private string unit;

        private CurrentUpdatedValues currentVals;

        private int exponent;

        private bool presetEnable;

        private double presetValue;

        private SingleValueDouble factor;

        private int factorExponent;

        private bool kalibOk;

        private ushort typ;

        private int k1Click;

        private bool posSpeedEnabled;

        private int k2Click;

        private int hour;

        private LogSettings logSettings;

        /// <summary>
        /// Initializes a new instance of the <see cref="ScuMaster"/> class.
        /// </summary>
        public ScuMaster() : base() {
            this.ModuleNbr = 0;
        }

        /// <summary>
        /// Gets or sets the id of the active modul.
        /// </summary>
        public int ActiveModul {
            get { return this.activeModul; }
            set { this.activeModul = value; }
        }

        /// <summary>
        /// Flag if the modul is a LWL-Based management-modul
        /// </summary>
        public bool IsLwlBase {
            get { return this.isLwlBase; }
            set { this.isLwlBase = value; }
        }

        /// <summary>
        /// Gets or sets the sgsSpeedValues.
        /// </summary>
        public ScuSpeed SgsSpeedValues {
            get { return this.sgsSpeedValues; }
            set { this.sgsSpeedValues = value; }
        }

        /// <summary>
        /// Gets or sets the boolean value if the inkrement option is active
        /// </summary>
        public bool OptionInkrementAktiv {
            get { return this.optionInkrementAktiv; }
            set { this.optionInkrementAktiv = value; }
        }

        /// <summary>
        /// Gets or sets the boolean value if the current output option is active
        /// </summary>
        public bool OptionCurrentOutAktiv {
            get { return this.optionCurrentOutAktiv; }
            set { this.optionCurrentOutAktiv = value; }
        }

        /// <summary>
        /// Gets or sets the id string of the device
        /// </summary>
        public string Kennung {
            get { return this.kennung; }
            set { this.kennung = value; }
        }

        /// <summary>
        /// Gets or sets the input settings
        /// </summary>
        public ParaInput InputData {
            get { return this.inputData; }
            set { this.inputData = value; }
        }

        /// <summary>
        /// Gets or sets the output settings
        /// </summary>
        public ParaOutput OutputData {
            get { return this.outputData; }
            set { this.outputData = value; }
        }

        /// <summary>
        /// Gets or sets the ressolution
        /// </summary>
        public ScuRessolution Ressolution {
            get { return this.ressolution; }
            set { this.ressolution = value; }
        }

        /// <summary>
        /// Gets or sets the reset settings
        /// </summary>
        public ResetValues ResetSettings {
            get { return this.resetSettings; }
            set { this.resetSettings = value; }
        }

        /// <summary>
        /// Gets or sets the operating mode
        /// </summary>
        public ushort Betriebsart {
            get { return this.betriebsart; }
            set { this.betriebsart = value; }
        }

        /// <summary>
        /// Gets or sets the sgs limit values
        /// </summary>
        public SgsGrenzwerte SgsGrenzwerte {
            get { return this.sgsGrenzwerte; }
            set { this.sgsGrenzwerte = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the data comes from an export.
        /// </summary>
        public bool FromExport {
            get { return this.fromExport; }
            set { this.fromExport = value; }
        }

        /// <summary>
        /// Gets or sets the selected tab.
        /// </summary>
        public int SelectedTabPage {
            get { return this.selectedTabPage; }
            set { this.selectedTabPage = value; }
        }

        /// <summary>
        /// Gets or sets the string CsvBetriebsstunden.
        /// </summary>
        public string CsvBetriebsstunden {
            get { return this.betriebsstunden; }
            set { this.betriebsstunden = value; }
        }

        /// <summary>
        /// Gets or sets the string CsvLastChangeDateValue.
        /// </summary>
        public string CsvLastChangeDateValue {
            get { return this.lastChangeDateValue; }
            set { this.lastChangeDateValue = value; }
        }

        /// <summary>
        /// Gets or sets the firmwareVersionNbr.
        /// </summary>
        public string FirmwareVersionNbr {
            get { return this.firmwareVersionNbr; }
            set { this.firmwareVersionNbr = value; }
        }

        /// <summary>
        /// Gets or sets the masterData.
        /// </summary>
        public ScuMasterData MasterData {
            get { return this.masterData; }
            set { this.masterData = value; }
        }

        /// <summary>
        /// Gets or sets the boolean value if the queckset is enabled due startup
        /// </summary>
        public bool PresetEnable {
            get { return this.presetEnable; }
            set { this.presetEnable = value; }
        }

        /// <summary>
        /// Gets or sets the preset value as double
        /// </summary>
        public double PresetValue {
            get { return this.presetValue; }
            set { this.presetValue = value; }
        }

        /// <summary>
        /// Gets or sets the exponent of the master
        /// </summary>
        public int Exponent {
            get { return this.exponent; }
            set { this.exponent = value; }
        }

        /// <summary>
        /// Gets or sets the articel code
        /// </summary>
        public string ArticelCode {
            get { return this.articelCode; }
            set { this.articelCode = value; }
        }

        /// <summary>
        /// Gets or sets the version of CPU1
        /// </summary>
        public string VersionCpu1 {
            get { return this.versionCpu1; }
            set { this.versionCpu1 = value; }
        }

        /// <summary>
        /// Gets or sets the version of CPU2
        /// </summary>
        public string VersionCpu2 {
            get { return this.versionCpu2; }
            set { this.versionCpu2 = value; }
        }

        /// <summary>
        /// Gets or sets the modul type
        /// </summary>
        public ushort Modultyp {
            get { return this.typ; }
            set { this.typ = value; }
        }

        /// <summary>
        /// Gets or sets the machine number
        /// </summary>
        public string MaschinenNr {
            get { return this.maschinenNr; }
            set { this.maschinenNr = value; }
        }

        /// <summary>
        /// Gets or sets the boolean value if kalibration is already done
        /// </summary>
        public bool KalibOk {
            get { return this.kalibOk; }
            set { this.kalibOk = value; }
        }

        /// <summary>
        /// Gets or sets the exponet of the factor
        /// </summary>
        public int FactorExponent {
            // Setting the factor exponent also sets its change flag. Values loaded from the device
            // bypass this by assigning the field directly.
            get {
                return this.factorExponent;
            }

            set {
                this.factorExponent = value;
                this.SetChange(ref this.factorExponentHasChanged);
            }
        }

        /// <summary>
        /// Gets or sets the boolean value if the position speed is enabled or not
        /// </summary>
        public bool PosSpeedEnabled {
            get {
                return this.posSpeedEnabled;
            }

            set {
                this.posSpeedEnabled = value;
                this.SetChange(ref this.posSpeedEnabledHasChanged);
            }
        }

        /// <summary>
        /// Gets or sets the boolean value if the current output is enabled or not
        /// </summary>
        public bool IoEnabled {
            get {
                return this.ioEnabled;
            }

            set {
                this.ioEnabled = value;
                this.SetChange(ref this.ioEnabledHasChanged);
            }
        }

        /// <summary>
        /// Gets or sets the boolean value if the current output should occure if the upper or lower lmit jas reached or if the current output should adapt for the entire speed range
        /// </summary>
        public bool Overflow {
            get {
                return this.overflow;
            }

            set {
                this.overflow = value;
                this.SetChange(ref this.overflowEnabledHasChanged);
            }
        }

        /// <summary>
        /// Gets or sets the K1-count
        /// </summary>
        public int K1Click {
            get {
                return this.k1Click;
            }

            set {
                this.k1Click = value;
            }
        }

        /// <summary>
        /// Gets or sets the K2-count
        /// </summary>
        public int K2Click {
            get {
                return this.k2Click;
            }

            set {
                this.k2Click = value;
            }
        }

        /// <summary>
        /// Gets or sets the boolean value if the basic settings shauld be wired to the nonvolatile memory
        /// </summary>
        public bool HasToWriteBasicSettings {
            get {
                return this.hasToWriteBasicSettings;
            }

            set {
                this.hasToWriteBasicSettings = value;
                // Setting this flag also switches the view mode. True enables the basic settings,
                // false enables the options. It also decides which of the two write paths
                // WriteData2Device takes.
                if (this.hasToWriteBasicSettings) {
                    this.ViewModi = ViewModi.enableBasicSettings;
                }
                else {
                    this.ViewModi = ViewModi.enableOptions;
                }
            }
        }

        /// <summary>
        /// Gets or sets the calibration factor
        /// </summary>
        public SingleValueDouble Factor {
            get { return this.factor; }
            set { this.factor = value; }
        }

        /// <summary>
        /// Gets or sets all values which may be changed in the working mode
        /// </summary>
        public CurrentUpdatedValues CurrentVals {
            // Every read of this property goes out to the device through UpdateCurrentValues, and
            // the cached field is replaced each time. Serialization or data binding that reads the
            // property will cause USB traffic.
            get {
                this.currentVals = this.UpdateCurrentValues();
                return this.currentVals;
            }

            set {
                this.currentVals = value;
            }
        }

        /// <summary>
        /// Gets or sets the ViewModi - depened on this the sub-windows are enabled or disabled
        /// </summary>
        public ViewModi ViewModi {
            get { return this.viewModi; }
            set { this.viewModi = value; }
        }

        /// <summary>
        /// Get the module as struct (wihtout observable beaviors) - used to serialize
        /// </summary>
        /// <returns>Returns the modul as stuct without any observable beahavior</returns>
        public IModuleStruct CopyToStruct() {
            ScuMasterStruct scuMasterStoreData = new ScuMasterStruct();
            scuMasterStoreData.LastChangeDateValue = this.CsvLastChangeDateValue;
            scuMasterStoreData.Betriebsstunden = this.betriebsstunden;
            scuMasterStoreData.posSpeedEnabled = this.PosSpeedEnabled;
            scuMasterStoreData.nMax = this.NMax;
            scuMasterStoreData.driveSelect = this.DriveSelect;
            scuMasterStoreData.scuViewMode = this.ViewModi;
            scuMasterStoreData.Betriebsart = this.Betriebsart;
            scuMasterStoreData.SgsGrenzwerte = this.SgsGrenzwerte;
            scuMasterStoreData.scuSpeedValues = this.SgsSpeedValues;
            // PosSpeedEnabled is overwritten here from DriveSelect, so the value assigned a few
            // lines above never survives: driveDreh stores true, any other drive stores false.
            // This is the mapping of initBasicSettingsTab, which maps PosSpeedEnable true to
            // driveDreh.
            if (this.DriveSelect == DriveSelect.driveDreh) {
                scuMasterStoreData.posSpeedEnabled = true;
            } else {
                scuMasterStoreData.posSpeedEnabled = false;
            }

            scuMasterStoreData.errorLog = this.ErrorLog;
            scuMasterStoreData.hour = this.Hour;
            scuMasterStoreData.id = this.Ident;
            scuMasterStoreData.impulsSelect = this.ImpulsSelect;
            scuMasterStoreData.log = this.Log;
            scuMasterStoreData.logSettings = this.LogSettings;
            scuMasterStoreData.optSelect = this.OptSelect;
            scuMasterStoreData.pos1 = this.Pos1;
            scuMasterStoreData.pos2 = this.Pos2;
            scuMasterStoreData.unit = this.Unit;
            scuMasterStoreData.hysterese = this.Hysterese;
            scuMasterStoreData.rangeSettings = this.RangeSettings;
            // Only the first user description is stored, and it must exist.
            scuMasterStoreData.userDescription = this.UserDescription[0];
            scuMasterStoreData.subModuleIds = new List<ScuMasterSubModules>();
            scuMasterStoreData.factor = this.factor;
            scuMasterStoreData.k1ClickCount = this.k1Click;
            scuMasterStoreData.k2ClickCount = this.k2Click;
            scuMasterStoreData.ioEnabled = this.ioEnabled;
            scuMasterStoreData.overFlow = this.Overflow;
            scuMasterStoreData.kalibOk = this.KalibOk;
            // Only id, type and terminal box number of each submodule are stored here. Their
            // settings are not part of this struct.
            foreach (ModuleAbstract mod in this.Modules) {
                ScuMasterSubModules sub = new ScuMasterSubModules();
                sub.id = mod.Ident;
                sub.moduleType = mod.Typ;
                sub.klemmkastenNbr = mod.KlemmkastenNbr;
                scuMasterStoreData.subModuleIds.Add(sub);
            }

            scuMasterStoreData.kalibCalculationMethod = this.KalibCalulationMethod;
            scuMasterStoreData.articelCode = this.articelCode;
            scuMasterStoreData.maschinenNr = this.maschinenNr;
            scuMasterStoreData.VersionCpu1 = this.VersionCpu1;
            scuMasterStoreData.VersionCpu2 = this.VersionCpu2;
            scuMasterStoreData.presetValue = this.presetValue;
            scuMasterStoreData.presetEnabled = this.PresetEnable;
            scuMasterStoreData.ResetSettings = this.ResetSettings;            
            scuMasterStoreData.firmwareVersionNbr = this.FirmwareVersionNbr;
            scuMasterStoreData.Kennung = this.Kennung;
            scuMasterStoreData.selectedTab = this.SelectedTabPage;
            scuMasterStoreData.fromExport = this.FromExport;
            scuMasterStoreData.Ressolution = this.Ressolution;
            scuMasterStoreData.Output = this.OutputData;
            scuMasterStoreData.Input = this.InputData;
            scuMasterStoreData.OptionInkrementAktiv = this.OptionInkrementAktiv;
            scuMasterStoreData.OptionCurrentOutAktiv = this.OptionCurrentOutAktiv;
            return scuMasterStoreData;
        }

        /// <summary>
        /// Update all variable values of the modul
        /// </summary>
        /// <returns>Returns the main information needed for the Main-Window</returns>
        public CurrentUpdatedValues UpdateCurrentValues() {
            IProtokoll prot = ProtokollFactory.Get();
            CurrentUpdatedValues currentValues = new CurrentUpdatedValues();
            // When the protocol is not open, an empty CurrentUpdatedValues is returned rather than
            // null.
            if (prot.IsOpened()) {
                currentValues = prot.GetCyclicValues(this.ActiveModul);                
            }

            return currentValues;
        }

        /// <summary>
        /// Gets or sets the CurrentPossition - an observable object
        /// </summary>
        public SingleValueDouble CurrentPossition {
            get { return this.currentPossition; }
            set { this.currentPossition = value; }
        }

        /// <summary>
        /// Gets or sets the CurrentDrive - an observable object
        /// </summary>
        public SingleValueDouble CurrentDrive {
            get { return this.currentDrive; }
            set { this.currentDrive = value; }
        }

        /// <summary>
        /// Gets or sets the Range of the module - an observable object
        /// </summary>
        public MasterRangeSettings RangeSettings {
            get {
                return this.rangeSettings;
            }

            set {
                this.rangeSettings = value;
                this.SetChange(ref this.rangeSettingsHasChanged);
            }
        }

        /// <summary>
        /// Gets or sets the hysterese - an observable object
        /// </summary>
        public SingleValueDouble Hysterese {
            get {
                return this.hysterese;
            }

            set {
                this.hysterese = value;
                this.SetChange(ref this.hystereseHasChanged);
            }
        }

        /// <summary>
        /// Gets or sets the (PV-) value
        /// </summary>
        public int Hour {
            get { return this.hour; }
            set { this.hour = value; }
        }

        /// <summary>
        /// Gets or sets the current power - an observable object
        /// </summary>
        public SingleValueDouble CurrentPower {
            get { return this.currentPower; }
            set { this.currentPower = value; }
        }   
      
        /// <summary>
        /// Gets or sets the maximum drive left - an observable object
        /// </summary>
        public SingleValueDouble NMax {
            get {
                return this.nMax;
            }

            set {
                this.nMax = value;
                this.SetChange(ref this.nMaxHasChanged);
            }
        }

        /// <summary>
        /// Gets or sets the Pos1 for the external current out - an observable object
        /// </summary>
        public SingleValueDouble Pos1 {
            get {
                return this.pos1;
            }

            set {
                this.pos1 = value;
                this.SetChange(ref this.pos1HasChanged);
            }
        }

        /// <summary>
        /// Gets or sets the Pos2 for the external current out - an observable object
        /// </summary>
        public SingleValueDouble Pos2 {
            get {
                return this.pos2;
            }

            set {
                this.pos2 = value;
                this.SetChange(ref this.pos2HasChanged);
            }
        }

        /// <summary>
        /// Gets or sets the inkrement ressolution - an observable object
        /// </summary>
        public ImpulsSelect ImpulsSelect {
            get {
                return this.impulsSelect;
            }

            set {
                this.impulsSelect = value;
                this.SetChange(ref this.impulsSelectHasChanged);
            }
        }

        /// <summary>
        /// Gets or sets the driver seletion - an observable object
        /// </summary>
        public DriveSelect DriveSelect {
            get {
                return this.driveSelect;
            }

            set {
                this.driveSelect = value;
                this.SetChange(ref this.driveSelectHasChanged);
            }
        }

        /// <summary>
        /// Gets or sets the measurement system - an observable object
        /// </summary>
        public OptSelect OptSelect {
            get { return this.optSelect; }
            set { this.optSelect = value; }
        }

        /// <summary>
        /// Gets or sets the unit - an observable object
        /// </summary>
        public string Unit {
            get {
                return this.unit;
            }

            set {
                this.unit = value;
                this.SetChange(ref this.unitHasChanged);
            }
        }

        /// <summary>
        /// Gets or sets the logsettings - an observable object
        /// </summary>
        public LogSettings LogSettings {
            get { return this.logSettings; }
            set { this.logSettings = value; }
        }

        /// <summary>
        /// Gets or sets the ErrorLog - an observable object
        /// </summary>
        public List<string[]> ErrorLog {
            get { return this.errorLog; }
            set { this.errorLog = value; }
        }

        /// <summary>
        /// Gets or sets the Log - an observable object
        /// </summary>
        public List<string[]> Log {
            get { return this.log; }
            set { this.log = value; }
        }

        /// <summary>
        /// Gets or sets a list of all further modules
        /// </summary>
        public List<ModuleAbstract> Modules {
            get { return this.modules; }
            set { this.modules = value; }
        }

        /// <summary>
        /// Gets or sets the string - an observable object - last date of change would be written with this to the nv memory
        /// </summary>
        public string ChangeDate {
            get { return this.changeDate; }
            set { this.changeDate = value; }
        }

        /// <summary>
        /// Add a new module
        /// </summary>
        /// <param name="mod"> The module you'd like to add</param>
        public void AddModule(ModuleAbstract mod) {
            this.modules.Add(mod);
        }

        /// <summary>
        /// Write all values which are changed to the usb-target
        /// </summary>
        /// <param name="id"> The Id of the target-module if target is not master</param>
        public void WriteValuesToDevice(string id) {
            // The id is compared ordinally, so case and culture matter. A matching master id never
            // falls through to the submodules.
            if (this.Ident.Equals(id, StringComparison.Ordinal)) {
                this.WriteData2Device();
            }
            else {
                // Every submodule whose Ident matches is written, not only the first. Each one has
                // to implement IControlUnit, otherwise the cast throws.
                foreach (ModuleAbstract mod in this.modules) {
                    if (mod.Ident.Equals(id, StringComparison.Ordinal)) {
                        ((IControlUnit)mod).WriteData2Device();
                    }
                }
            }
        }

        /// <summary>
        /// Determine the larger exponent due all different values
        /// </summary>
        /// <param name="ug">unterer Kalibrationspunkt</param>
        /// <param name="og">oberer kalibrationspunkt</param>
        /// <param name="uk">untere Systemgrenze</param>
        /// <param name="ok">obere Systemgrenze</param>
        /// <returns>Returns the largest number of decimal places</returns>
        public int DetermineExponent(string ug, string og, string uk, string ok) {
            if (ug == null) {
                throw new ArgumentNullException("ug");
            }

            if (og == null) {
                throw new ArgumentNullException("og");
            }

            if (uk == null) {
                throw new ArgumentNullException("uk");
            }

            if (ok == null) {
                throw new ArgumentNullException("ok");
            }

            int exponent = 0;
            // Splitting uses the current culture's decimal separator. With a separator like "," an
            // input such as "1.25" is not split and counts as 0 decimals. For example, with "."
            // the inputs "1.25", "3", "0.5" and "10.125" give 3.
            string decimalSep = CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator;

            string[] vk1 = ug.Split(decimalSep.ToCharArray());
            string[] vk2 = og.Split(decimalSep.ToCharArray());
            string[] nk1 = uk.Split(decimalSep.ToCharArray());
            string[] nk2 = ok.Split(decimalSep.ToCharArray());

            // Only the part after the first separator counts. A string without a separator
            // contributes 0, and an empty string gives 0 as well.
            if (vk1.Length > 1) {
                exponent = vk1[1].Length;
            }

            if (vk2.Length > 1 && exponent < vk2[1].Length) {
                exponent = vk2[1].Length;
            }

            if (nk1.Length > 1 && exponent < nk1[1].Length) {
                exponent = nk1[1].Length;
            }

            if (nk2.Length > 1 && exponent < nk2[1].Length) {
                exponent = nk2[1].Length;
            }

            return exponent;
        }

        /// <summary>
        /// Write all changed values in the ram of the sensor
        /// </summary>
        /// <param name="writeBasicSettings">True if this values should be stored in the non volatile memory</param>
        private void writeMasterData(bool writeBasicSettings) {
            this.masterData.UserBeZeichnung = this.UserDescription[0].value;
            this.masterData.ObererKalibPunkt = this.RangeSettings.UpperKalibPos.value; // vk2
            this.masterData.ObereSysGrenze = this.RangeSettings.UpperBorder.value; // nk2
            this.masterData.UntererKalibPunkt = this.RangeSettings.LowerKalibPos.value; // vk1
            this.masterData.UntereSysGrenze = this.RangeSettings.LowerBorder.value; // nk1
            // The exponent written to the master data is always 0, whatever DetermineExponent or
            // the Exponent property hold. The range values are passed on as they are.
            this.masterData.Exponent = 0; // exponent
            this.masterData.Hysterese = this.Hysterese.value;
            this.masterData.StromPos1 = this.Pos1.Value;
            this.masterData.StromPos2 = this.Pos2.Value;
            this.masterData.NMax = this.NMax.Value;
            this.masterData.PosSpeedEnable = this.posSpeedEnabled;
            this.masterData.Einheit = this.Unit;
            this.masterData.Faktor = this.Factor;
            this.masterData.FaktorExponent = this.FactorExponent;
            this.masterData.IoEnabled = this.ioEnabled;
            this.masterData.IoVerhaltenGrenzUeber = this.overflow;
            this.masterData.InkrementImpuls = (uint)this.impulsSelect;
            this.masterData.PresetValue = this.presetValue;
            if (writeBasicSettings) {
                // Only operating modes 2, 3 and 4 write basic settings. Any other Betriebsart
                // value writes nothing when basic settings are requested, and the options tab is
                // not written either.
                switch ((Betriebsart)this.Betriebsart) {                    
                    case DataStructSetLib.Betriebsart.position:
                        this.masterData.WrUserParaBasicPos(this.masterData.UntereSysGrenze, this.masterData.ObereSysGrenze, this.masterData.PresetValue, this.masterData.Faktor.value, this.masterData.Einheit, (Betriebsart)this.Betriebsart);
                        break;
                    case DataStructSetLib.Betriebsart.geschwindigkeit:
                        this.masterData.WrUserParaBasicSpeed();
                        break;
                    case DataStructSetLib.Betriebsart.flow:
                        this.masterData.WrUserParaBasicPos(this.masterData.UntereSysGrenze, this.masterData.ObereSysGrenze, this.masterData.PresetValue, this.masterData.Faktor.value, this.masterData.Einheit, (Betriebsart)this.Betriebsart);
                        break;
                }
            }
            else {
                this.writeOptionTab();
            }
        }

        /// <summary>
        /// Determines if the versuib of the sensor has an safty interface
        /// </summary>
        /// <returns>Returns true if save interface present</returns>
        private bool isSafe() {
            bool safe = false;
            DeviceTypeHeader deviceType = ProtokollFactory.Get().GetDeviceType();
            if (deviceType == DeviceTypeHeader.UsSlimKompakt || deviceType == DeviceTypeHeader.ProfiSafe) {
                safe = true;
            }

            return safe;
        }

        /// <summary>
        /// Write the values of the options tab to the non volatile memory of the sensor
        /// </summary>
        private void writeOptionTab() {
            // The options are written in a fixed sequence: current output, then preset, then
            // reset, then pulse count, then input, then output, then name. Every value is taken
            // from masterData, so writeMasterData has to copy the current properties into it
            // first.
            DataType dataType = new DataType();
            ParaIout paraIout = new ParaIout();
            paraIout.maxDreh = this.masterData.NMax;
            // Both current positions are split into an integer part and a fractional part with 3
            // decimal places before writing, so any precision beyond three decimals does not reach
            // the device.
            KommaValue p1 = dataType.StrKommaAusDouble(this.masterData.StromPos1, 3);
            KommaValue p2 = dataType.StrKommaAusDouble(this.masterData.StromPos2, 3);
            paraIout.p1Vk = p1.vk;
            paraIout.p1Nk = p1.nk;
            paraIout.p2Vk = p2.vk;
            paraIout.p2Nk = p2.nk;

            paraIout.stromausgangAktiviert = this.masterData.IoEnabled;
            // The limit behaviour is sent as 1 when IoVerhaltenGrenzUeber is set and as 2
            // otherwise, never as a boolean.
            int grenzUeber = 2;
            if (this.masterData.IoVerhaltenGrenzUeber) {
                grenzUeber = 1;
            }

            paraIout.grenzUeberschreitung = grenzUeber;
            // betriebArt is 1 when position speed is enabled and 2 when it is not. Both branches
            // then make the same WrUserParaIout call.
            if (!this.masterData.PosSpeedEnable) {
                paraIout.betriebArt = 2;
                this.masterData.WrUserParaIout(paraIout);
            }
            else {
                paraIout.betriebArt = 1;
                this.masterData.WrUserParaIout(paraIout);
            }

            // The preset enable goes to the device as a byte flag: 0xAA when enabled, 0x55 when
            // disabled.
            byte presetEnableByte = 0x55;
            if (this.presetEnable) {
                presetEnableByte = 0xAA;
            }

            // In speed mode no preset is written. In every other mode the enable byte and the value
            // are sent.
            if ((Betriebsart)this.Betriebsart != DataStructSetLib.Betriebsart.geschwindigkeit) {//wenn es kein Master im Drehzahl Modus ist presize schreiben
                this.masterData.WrUserParaPreset(presetEnableByte, this.presetValue);
            }


            // Reset settings and output settings are only written when the connected device
            // reports UsSlimKompakt or ProfiSafe. isSafe queries the device type again each time
            // it is called, which happens twice per options write.
            if (this.isSafe()) {
                this.masterData.WrUserParaReset(this.ResetSettings.resetOverResetIn, this.ResetSettings.resetOverPowerIn);
            }            

            this.masterData.WrUserParaFG(this.masterData.InkrementImpuls);
            this.masterData.WrUserParaInput(dataType.BoolToByteAnswer(this.InputData.resetAktiv), dataType.BoolToByteAnswer(this.InputData.presetAktiv), dataType.BoolToByteAnswer(this.InputData.highActive), this.InputData.inputTi);
            if (this.isSafe()) {
                // The first two output parameters are always sent as 0x55. Only outTo and outT
                // come from OutputData.
                this.masterData.WrUserParaOutput(0x55, 0x55, this.OutputData.outTo, this.OutputData.outT);
            }

            // The user name is written last, after all other option parameters have been sent.
            this.masterData.WrUserParaName(this.masterData.UserBeZeichnung);
        }

        /// <summary>
        /// All values are set to the master struct from the usb target
        /// </summary>
        /// <param name="masterIdent"> MasterId</param>
        /// <param name="exponent">the exponent</param>
        /// <param name="obj">optional object</param>
        public void FillModuleFromProtokoll(string masterIdent = "0", int exponent = 0, object obj = null) {
            // Everything below depends on ReadMasterData having run first. The init methods and
            // the assignments after them only copy out of masterData and never read the device
            // themselves. The masterIdent, exponent and obj parameters are not used here.
            this.masterData.ReadMasterData(IsLwlBase);
            // The machine number read from the device is stored as the SerialNr variable in the
            // logger configuration, so log output from then on carries this device's serial
            // number.
            _log.ChangeVarInCfg("SerialNr", this.masterData.MaschNr);
            // The system settings have to come first, because they set Ident, which
            // WriteValuesToDevice later compares against the requested id.
            this.initSystemSettings();
            this.initBasicSettingsTab();
            this.initOptionsTab();
            this.Ressolution = this.masterData.Ressolution;
            this.InputData = this.masterData.InputData;
            this.OutputData = this.masterData.OutputData;
            // The backing fields are assigned directly, so no change flags are set for preset and
            // reset. Those values travel only through the options write.
            this.presetEnable = this.masterData.PresetEnable;
            this.presetValue = this.masterData.PresetValue;
            this.resetSettings = this.masterData.ResetSettings;           
        }

        /// <summary>
        /// Initialize the system tab
        /// </summary>
        private void initSystemSettings() {
            this.nMax = new SingleValueDouble(this.masterData.NMax);
            this.articelCode = this.masterData.ArtikelCode;
            this.VersionCpu1 = this.masterData.Cpu1VersNr;
            this.VersionCpu2 = this.masterData.Cpu2VersNr;
            this.maschinenNr = this.masterData.MaschNr;
            this.typ = this.masterData.Typ;
            this.exponent = this.masterData.Exponent;
            // The user description is limited to 0 to 18 characters by the arguments given to
            // SingleValueString here.
            this.UserDescription[0] = new SingleValueString(this.masterData.UserBeZeichnung, 0, 18, true);
            this.Typ = (ModuleType)this.masterData.Typ;
            this.Ident = this.masterData.MaschNr;
            // OptSelect is not read from the device. It is always reset to optimizeAll when data
            // is loaded.
            this.OptSelect = OptSelect.optimizeAll;
        }

        /// <summary>
        /// Initialize the options settings
        /// </summary>
        private void initOptionsTab() {
            this.impulsSelect = (ImpulsSelect)this.masterData.InkrementImpuls;
            this.ioEnabled = this.masterData.IoEnabled;
            this.Pos1 = new SingleValueDouble(this.masterData.StromPos1);
            this.Pos2 = new SingleValueDouble(this.masterData.StromPos2);
            this.Overflow = this.masterData.IoVerhaltenGrenzUeber;
        }

        /// <summary>
        /// Initialize the baisc settings tab
        /// </summary>
        private void initBasicSettingsTab() {
            // A true PosSpeedEnable selects driveDreh and false selects drivePosGeber.
            // CopyToStruct derives the stored flag from DriveSelect with the same sense.
            this.PosSpeedEnabled = this.masterData.PosSpeedEnable;
            if (this.masterData.PosSpeedEnable) {
                this.DriveSelect = DriveSelect.driveDreh;
            }
            else {
                this.DriveSelect = DriveSelect.drivePosGeber;
            }

            this.Betriebsart = this.masterData.Betriebsart;
            this.KalibCalulationMethod = this.masterData.KalibCalulationMethode;
            this.sgsGrenzwerte = this.masterData.SgsGrenzwert;
            this.SgsSpeedValues = this.masterData.ScuSpeedValues;
            MasterRangeSettings range = new MasterRangeSettings();
            range.UpperBorder.value = this.masterData.ObereSysGrenze; // nk2
            range.LowerBorder.value = this.masterData.UntereSysGrenze; // nk1
            range.LowerKalibPos.value = this.masterData.UntererKalibPunkt; // vk1
            range.UpperKalibPos.value = this.masterData.ObererKalibPunkt; // vk2
            // Assigning through the property sets rangeSettingsHasChanged, as do PosSpeedEnabled,
            // DriveSelect, Unit and Hysterese in this method. Loading data from the device
            // therefore marks these values as changed.
            this.RangeSettings = range;
            // Factor, factorExponent and the calibration counters are assigned to their fields
            // directly, so their change flags stay as they were.
            this.factor = this.masterData.Faktor;
            this.factorExponent = this.masterData.FaktorExponent;
            this.k1Click = this.masterData.Kalib1Pressed;
            this.k2Click = this.masterData.Kalib2Pressed;
            this.kalibOk = this.masterData.KalibrationOk;
            this.Unit = this.masterData.Einheit;
            SingleValueDouble hys = new SingleValueDouble();
            hys.value = this.masterData.Hysterese;
            this.Hysterese = hys;
        }

        /// <summary>
        /// Write the values to the usb target
        /// </summary>
        public void WriteData2Device() {
            this.writeMasterData(this.hasToWriteBasicSettings);
        }

        /// <summary>
        /// Get all values as string fomatted for csv export
        /// </summary>
        /// <returns>Returns a stringdictionary with all values as string</returns>
        public Dictionary<string, string> GetStringValCsvExport() {
            Dictionary<string, string> csvExport = new Dictionary<string, string>();
            csvExport.Add("Id", this.Ident);
            csvExport.Add("Type", ArtikelCode.GetModulNameByTyp((int)this.Typ).ToString());
            csvExport.Add("TerminalBox", this.KlemmkastenNbr.ToString());
            // The PC version is taken from the entry assembly's file version. This needs an entry
            // assembly, which is not the case when the code is hosted from unmanaged code.
            System.Diagnostics.FileVersionInfo fileVersion = System.Diagnostics.FileVersionInfo.GetVersionInfo(System.Reflection.Assembly.GetEntryAssembly().Location);
            csvExport.Add("PC_Version", fileVersion.FileVersion);
            csvExport.Add("UserDescription", this.UserDescription[0].value);
            csvExport.Add("Betriebsart", this.betriebsart.ToString());
            csvExport.Add("KalibCalulationMethod", this.KalibCalulationMethod.ToString());
            csvExport.Add("LowerBorder", DataType.GetDoubleEng(this.rangeSettings.LowerBorder.Value));
            csvExport.Add("UpperBorder", DataType.GetDoubleEng(this.rangeSettings.UpperBorder.Value));            
            csvExport.Add("LowerKalibPos", DataType.GetDoubleEng(this.rangeSettings.LowerKalibPos.Value));
            csvExport.Add("UpperKalibPos", DataType.GetDoubleEng(this.rangeSettings.UpperKalibPos.Value));
            csvExport.Add("currentPower", DataType.GetDoubleEng(this.CurrentPower.Value));
            csvExport.Add("currentDrive", DataType.GetDoubleEng(this.CurrentDrive.Value));
            csvExport.Add("currentPossition", DataType.GetDoubleEng(this.CurrentPossition.Value));
            string ioEn = "false";
            if (this.ioEnabled) {
                ioEn = "true";
            }

            csvExport.Add("ioEnabled", ioEn);

            string posSpeedEn = "false";
            if (this.posSpeedEnabled) {
                posSpeedEn = "true";
            }

            csvExport.Add("posSpeedEnabled", posSpeedEn);
            csvExport.Add("pos1", DataType.GetDoubleEng(this.Pos1.Value));
            csvExport.Add("pos2", DataType.GetDoubleEng(this.Pos2.Value));
            csvExport.Add("nMax", DataType.GetDoubleEng(this.NMax.Value));
            // The 4or20 column mirrors the overflow flag, which is the same value that
            // IoVerhaltenGrenzUeber sends to the device.
            if (this.overflow) {
                csvExport.Add("4or20", "true");
            }
            else {
                csvExport.Add("4or20", "false");
            }

            csvExport.Add("ImpulsSelect", this.impulsSelect.ToString());            
            // DriveSelect is exported as its numeric value, while ImpulsSelect and OptSelect are
            // exported as enum names.
            csvExport.Add("DriveSelect", ((int)this.DriveSelect).ToString());
            csvExport.Add("OptSelect", this.OptSelect.ToString());
            csvExport.Add("Unit", this.Unit);
            csvExport.Add("exponent", this.exponent.ToString());
            csvExport.Add("Factor", DataType.GetDoubleEng(this.factor.value));
            csvExport.Add("factorExponent", this.factorExponent.ToString());
            csvExport.Add("MaschinenNr", this.maschinenNr);
            csvExport.Add("DeviceType", this.articelCode);
            csvExport.Add("presetValue", DataType.GetDoubleEng(this.presetValue));
            string presetEn = "false";
            if (this.PresetEnable) {
                presetEn = "true";
            }

            csvExport.Add("presetEnable", presetEn);

            // The reset and the input/output columns go in the middle of the row. Any reader that
            // relies on the dictionary's insertion order sees them between presetEnable and the
            // SGS limits.
            this.csvExportReset(ref csvExport);
            this.csvExportInputOutput(ref csvExport);
            csvExport.Add("SgsGrenzwerte.maxSchalt", DataType.GetDoubleEng(this.SgsGrenzwerte.maxSchalt));
            csvExport.Add("SgsGrenzwerte.minSchalt", DataType.GetDoubleEng(this.SgsGrenzwerte.minSchalt));
            csvExport.Add("SgsGrenzwerte.inkrement", this.SgsGrenzwerte.inkrement.ToString());
            csvExport.Add("Firmware_CPU1", this.VersionCpu1);
            csvExport.Add("Firmware_CPU2", this.VersionCpu2);
            // If reading the change date from the device fails, the column is exported empty
            // instead of aborting the export.
            string changedDate = "";
            try {
                changedDate = this.masterData.RdChangedDate();
            }
            catch (Exception) {
            }

            csvExport.Add("ZeitStempelLaetzteAenderung", changedDate);
            csvExport.Add("Singleturn", this.masterData.Ressolution.singleturn.ToString());
            csvExport.Add("Multiturn", this.masterData.Ressolution.multiturn.ToString());
            csvExport.Add("Inkrement", this.masterData.Ressolution.inkrement.ToString());
            // If reading the system time fails, the operating hours are exported as "0:00".
            string timeString = "0:00";
            try {
                timeString = UsbProtocoll.SysTime.TimeSpanToString(((ISysTime)new SysTime()).RdSysTime(), true, false);
            }
            catch (Exception) {
            }

            csvExport.Add("CsvBetriebsstunden", timeString);
            csvExport.Add("Kennung", this.kennung);
            return csvExport;
        }

        /// <summary>
        /// Write the datails of the input and output to the csv export value dictionary
        /// </summary>
        /// <param name="csvExport">Reference to the values dictionary </param>
        private void csvExportInputOutput(ref Dictionary<string, string> csvExport) {
            // Boolean input and output values are lowercased so they match the "true"/"false"
            // spelling of the other columns.
            csvExport.Add("inputTi", this.inputData.inputTi.ToString());
            csvExport.Add("presetAktiv", this.inputData.presetAktiv.ToString().ToLower());
            csvExport.Add("resetAktiv", this.inputData.resetAktiv.ToString().ToLower());
            csvExport.Add("presResHighActive", this.inputData.highActive.ToString().ToLower());
            csvExport.Add("outTo", this.outputData.outTo.ToString());
            csvExport.Add("outT", this.outputData.outT.ToString());
        }

        /// <summary>
        /// Write the datails of the reset to the csv export value dictionary
        /// </summary>
        /// <param name="csvExport">Reference to the values dictionary </param>
        private void csvExportReset(ref Dictionary<string, string> csvExport) {
            // resetIo holds resetOverPowerIn and resetIn holds resetOverResetIn.
            csvExport.Add("resetIo", this.ResetSettings.resetOverPowerIn.ToString().ToLower());
            csvExport.Add("resetIn", this.ResetSettings.resetOverResetIn.ToString().ToLower());
        }

        /// <summary>
        /// Get all values of all modules
        /// </summary>
        /// <returns>Return the values as a list of dictionarys</returns>
        public List<Dictionary<string, string>> GetAllModulesStringValCsvExport() {
            List<Dictionary<string, string>> allModules = new List<Dictionary<string, string>>();
            // The master's row always comes first, followed by the submodules in list order. Every
            // submodule must implement IControlUnit.
            allModules.Add(this.GetStringValCsvExport());
            foreach (ModuleAbstract mod in this.modules) {
                allModules.Add(((IControlUnit)mod).GetStringValCsvExport());
            }

            return allModules;
        }

        /// <summary>
        /// Generate a for the pc-software readable json format
        /// </summary>
        /// <returns>Returns the json-string</returns>
        public string GenerateForJson() {
            // The change date is read from the device before serializing, so it appears in the
            // JSON. If that read fails, the exception is passed on and no JSON is produced, unlike
            // the CSV export. Serializing this object also reads CurrentVals, which queries the
            // device again.
            this.ChangeDate = this.masterData.RdChangedDate();
            return JsonConvert.SerializeObject(this);
        }

        /// <summary>
        /// the nLogger-Instance
        /// </summary>
        private static INlogger _log = new Nlogger("ScuMaster");

        /// <summary>
        /// list with all modules beside the master-module --> maybe empty
        /// </summary>
        private List<ModuleAbstract> modules = new List<ModuleAbstract>();

        /// <summary>
        /// variable for the protokoll-data of the master-modul
        /// </summary>
        private ScuMasterData masterData = new ScuMasterData();

        /// <summary>
        /// The firmware version number if possible
        /// </summary>
        private string firmwareVersionNbr = "";

        /// <summary>
        /// The id to insert on the siemens device
        /// </summary>
        private string kennung = "";

        /// <summary>
        /// The string to export in betriebstunden
        /// </summary>
        private string betriebsstunden = "";

        /// <summary>
        /// The last change date to export
        /// </summary>
        private string lastChangeDateValue = "";

        /// <summary>
        /// The articel code as string readed from nv memory
        /// </summary>
        private string articelCode = "";

        /// <summary>
        /// The version of CPU1
        /// </summary>
        private string versionCpu1 = "";

        /// <summary>
        /// The version of CPU2
        /// </summary>
        private string versionCpu2 = "";

        /// <summary>
        /// The master-number of the device
        /// </summary>
        private string maschinenNr = "";

        /// <summary>
        /// bool if the basic settings have to be written
        /// </summary>
        private bool hasToWriteBasicSettings = true;

        /// <summary>
        /// bool if the device version has the current output
        /// </summary>
        private bool ioEnabled = true;

        /// <summary>
        /// bool if the current toucht the lower an d upper border if the current value drops to or lower the lower borer or reaches or rises higher than the upper value
        /// </summary>
        private bool overflow = true;

        /// <summary>
        /// list with all errors for display
        /// </summary>
        private List<string[]> errorLog = new List<string[]>();

        /// <summary>
        /// list with all log entries for display
        /// </summary>
        private List<string[]> log = new List<string[]>();
    }
}
