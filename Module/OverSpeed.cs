/*
 * Holds the settings of a switch module with up to three outputs, S1 to S3, and moves them between
 * device, struct and CSV form. fillModuleFromProtokoll loads the user descriptions from the
 * module's base data and the parameters from a passed struct or a device read, with Init set so
 * the property setters flag no changes. After that, each setter records a per-property flag and
 * HasChanged via setChange. copyToStruct packs the state into an OverSpeedStruct, which
 * writePosData hands to the device, and getStringValCsvExport flattens it into named string
 * fields. Switch values are a list of five-element arrays, copied on every get and set of
 * Switches.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UsbProtocoll;
using DataStructSetLib;
using System.Xml.Schema;
namespace Module {
  [Serializable]
  public class OverSpeed : Module, IControlUnit {
    /// <summary>
    /// Per-property change flags. setChange sets each one from its matching setter, and only while
    /// Init is false.
    /// </summary>
    bool invertHasChanged;
    bool nuHasChanged;
    bool novHasChanged;
    bool invert;
    public bool delayHasChanged;
    bool s1ActivHasChanged;
    bool s2ActivHasChanged;
    bool s3ActivHasChanged;
    bool switchesHasChanged;
    bool s1_Invert;
    public string VersionCpu1 { get; set; }
    public string VersionCpu2 { get; set; }
    bool s2_Invert;
    bool s3_Invert;
    bool s1_isErrorOut;
    bool s2_isErrorOut;
    bool s3_isErrorOut;
    bool s1_isErrorOutOverWrite;
    bool s2_isErrorOutOverWrite;
    bool s3_isErrorOutOverWrite;
    public DataStructSetLib.SgsGrenzwerte SgsGrenzwerte {
      get { return sgsGrenzwerte; }
      set { sgsGrenzwerte = value; }
    }
    /// <summary>
    /// Handed on unchanged in copyToStruct; fillModuleFromProtokoll does not set it.
    /// </summary>
    SgsGrenzwerte sgsGrenzwerte = new SgsGrenzwerte();
    bool unterdrehzahl;
    bool drehrichtungsabhaenging;
    bool delay;
    /// <summary>
    /// One five-element array per switch; getStringValCsvExport exports the fifth element as that
    /// switch's delay.
    /// </summary>
    List<SingleValueDouble[]> switches = new List<SingleValueDouble[]>();
    DataStructSetLib.SwitchStatus s1Activ;
    DataStructSetLib.SwitchStatus s2Activ;
    DataStructSetLib.SwitchStatus s3Activ;
    /// <summary>
    /// Resets the parameters to defaults. A module inside a multi-module gets only S1 enabled and
    /// two switch entries, while a standalone module gets all three enabled and six entries. With
    /// isUserDescEmpty false, the user descriptions stay as they are.
    /// </summary>
    public void initEmpty(bool isUserDescEmpty) {
      S1Activ = DataStructSetLib.SwitchStatus.enabled;
      if (!IsMultiModule) {
        S2Activ = DataStructSetLib.SwitchStatus.enabled;
        S3Activ = DataStructSetLib.SwitchStatus.enabled;
      }
      else {
        S2Activ = DataStructSetLib.SwitchStatus.disabled;
        S3Activ = DataStructSetLib.SwitchStatus.disabled;
      }
      Delay = true;
      Invert = false;
      Drehrichtungsabhaenging = true;
      Unterdrehzahl = true;
      List< SingleValueDouble[] >switchTmp = new List<SingleValueDouble[]>();
      SingleValueDouble[] switchValues = new SingleValueDouble[5];
      switchValues[0].value = 0.0;
      switchValues[1].value = 0.0;
      switchValues[2].value = 0.0;
      switchValues[3].value = 0.0;
      switchValues[4].value = 0.0;
      // The same array is added several times, but the Switches setter copies each entry into its
      // own new array, so the stored entries do not share storage.
      switchTmp.Add(switchValues);
      switchTmp.Add(switchValues);
      if (!IsMultiModule) {
        switchTmp.Add(switchValues);
        switchTmp.Add(switchValues);
        switchTmp.Add(switchValues);
        switchTmp.Add(switchValues);
      }
      // The setter calls setChange once per entry, so calling this method outside Init marks the
      // module as changed.
      Switches = switchTmp;
      if (isUserDescEmpty) {
        SingleValueString val = default(SingleValueString);
        val.value = "";
        val.max = 18;
        val.min = 0;
        UserDescription[0] = val;
      }
    }

    public bool S1_Invert {
      get { return s1_Invert; }
      set { s1_Invert = value; }
    }
    public bool S2_Invert {
      get { return s2_Invert; }
      set { s2_Invert = value; }
    }
    public bool S3_Invert {
      get { return s3_Invert; }
      set { s3_Invert = value; }
    }

    public bool S1_isErrorOut {
      get { return s1_isErrorOut; }
      set { s1_isErrorOut = value; }
    }
    public bool S2_isErrorOut {
      get { return s2_isErrorOut; }
      set { s2_isErrorOut = value; }
    }
    public bool S3_isErrorOut {
      get { return s3_isErrorOut; }
      set { s3_isErrorOut = value; }
    }
    public bool S1_isErrorOutOverWrite {
      get { return s1_isErrorOutOverWrite; }
      set { s1_isErrorOutOverWrite = value; }
    }
    public bool S2_isErrorOutOverWrite {
      get { return s2_isErrorOutOverWrite; }
      set { s2_isErrorOutOverWrite = value; }
    }
    public bool S3_isErrorOutOverWrite {
      get { return s3_isErrorOutOverWrite; }
      set { s3_isErrorOutOverWrite = value; }
    }
#region IControlUnit
    public IModuleStruct copyToStruct() {
      OverSpeedStruct overSpeedStruct = new OverSpeedStruct();
      overSpeedStruct.delay = Delay;
      overSpeedStruct.invert = Invert;
      overSpeedStruct.drehrichtungsabhaenging = Drehrichtungsabhaenging;
      overSpeedStruct.unterdrehzahl = Unterdrehzahl;
      overSpeedStruct.s1Activ = S1Activ;
      overSpeedStruct.s2Activ = S2Activ;
      overSpeedStruct.s3Activ = S3Activ;
      overSpeedStruct.userDescription = UserDescription[0];
      overSpeedStruct.userDescriptionSwitches = UserDescription;
      // Switches returns a new list of new arrays, so adding or replacing entries in the struct's
      // list does not alter this module.
      overSpeedStruct.switches = Switches;
      overSpeedStruct.id = Ident;
      overSpeedStruct.s1_isErrorOut = s1_isErrorOut;
      overSpeedStruct.s2_isErrorOut = s2_isErrorOut;
      overSpeedStruct.s3_isErrorOut = s3_isErrorOut;
      overSpeedStruct.s1_isErrorOutOverWrite = s1_isErrorOutOverWrite;
      overSpeedStruct.s2_isErrorOutOverWrite = s2_isErrorOutOverWrite;
      overSpeedStruct.s3_isErrorOutOverWrite = s3_isErrorOutOverWrite;
      overSpeedStruct.s1_Invert = s1_Invert;
      overSpeedStruct.s2_Invert = s2_Invert;
      overSpeedStruct.s3_Invert = s3_Invert;
      // Carries the flag that MultiModule.copyToStruct sets, so the struct shows whether the
      // module sits in a group.
      overSpeedStruct.IsMultiModuleItem = IsMultiModule;
      overSpeedStruct.SgsGrenzwerte = SgsGrenzwerte;
      overSpeedStruct.VersionCpu1 = VersionCpu1;
      overSpeedStruct.VersionCpu2 = VersionCpu2;
      return overSpeedStruct;
    }
    /// <summary>
    /// Raises the given per-property flag and the shared HasChanged, but only while Init is false,
    /// so loads do not count as edits.
    /// </summary>
    void setChange(ref bool hasChangedProperty) {
      if (!Init) {
        hasChangedProperty = true;
        HasChanged = true;
      }
    }
    /// <summary>
    /// Loads this module. Init is held true for the whole load so that no setter flags a change,
    /// and it is set back to false only as the last step.
    /// </summary>
    public void fillModuleFromProtokoll(string masterIdent, int exponent, Object objTmp = null) {
      Init = true;
      IProtokoll proto = ProtokollFactory.Get() as IProtokoll;
      Object paraObj = proto.getModuleById(ModuleNbr);
      SysGrundDatenGenericModule moduleData = (SysGrundDatenGenericModule)paraObj;
      Typ = ModuleTypes.OverSpeed;
      SingleValueString val = default(SingleValueString);
      val.value = moduleData.au16UserBezeichnungS1.Replace("\0", string.Empty);
      val.max = 18;
      val.min = 0;
      SingleValueString val1 = default(SingleValueString);
      val1.value = moduleData.au16UserBezeichnungS2.Replace("\0", string.Empty);
      val1.max = 18;
      val1.min = 0;
      SingleValueString val2 = default(SingleValueString);
      val2.value = moduleData.au16UserBezeichnungS3.Replace("\0", string.Empty);
      val2.max = 18;
      val2.min = 0;
      // Assigning the whole array goes through the UserDescription setter, which stays quiet
      // because Init is already true.
      UserDescription = new SingleValueString[3] { val, val1,val2 };
      Init = true;
      Ident = masterIdent + "-" + ModuleNbr;
      // Switches are emptied first and then refilled either from the struct or by initEmpty.
      switches.Clear();
      if (null == objTmp) {
        objTmp = proto.readParaAsMassData("RdUserParaModulSw", ModuleNbr,  (byte)Typ);
      }
      bool validObj = false;
      OverSpeedStruct sgsOverspeedPara = new OverSpeedStruct();

      // The cast throws when objTmp is not an OverSpeedStruct. validObj then falls back to false,
      // and sgsOverspeedPara keeps the new instance created above.
      if (objTmp != null) { //from JSON file
        try {
          validObj = true;
          sgsOverspeedPara = (OverSpeedStruct)objTmp;
        }
        catch (Exception) {
          validObj = false;
        }
      }
      if (validObj) {
        Typ = ModuleTypes.OverSpeed;
        // The switch states and Invert come from the struct, as it was saved.
        S1Activ = sgsOverspeedPara.s1Activ;
        S2Activ = sgsOverspeedPara.s2Activ;
        S3Activ = sgsOverspeedPara.s3Activ;
        Invert = sgsOverspeedPara.invert;
        Drehrichtungsabhaenging = sgsOverspeedPara.drehrichtungsabhaenging;
        Unterdrehzahl = sgsOverspeedPara.unterdrehzahl;
        Delay = sgsOverspeedPara.delay;
        // Direct field assignment takes the struct's list as it is, without the copy the Switches
        // setter would make and without a change flag.
        switches = sgsOverspeedPara.switches;
      }
      else
        initEmpty(false);
      // These flags are copied in both branches, so after a failed or absent struct they come from
      // the newly constructed OverSpeedStruct.
      s1_isErrorOut = sgsOverspeedPara.s1_isErrorOut;
      s2_isErrorOut = sgsOverspeedPara.s2_isErrorOut;
      s3_isErrorOut = sgsOverspeedPara.s3_isErrorOut;
      s1_isErrorOutOverWrite = sgsOverspeedPara.s1_isErrorOutOverWrite;
      s2_isErrorOutOverWrite = sgsOverspeedPara.s2_isErrorOutOverWrite;
      s3_isErrorOutOverWrite = sgsOverspeedPara.s3_isErrorOutOverWrite;
      s1_Invert = sgsOverspeedPara.s1_Invert;
      s2_Invert = sgsOverspeedPara.s2_Invert;
      s3_Invert = sgsOverspeedPara.s3_Invert;
      // Firmware versions always come from the module's base data, not from the struct.
      VersionCpu1 = moduleData.grundDaten.szVersNummerCPU1;
      VersionCpu2 = moduleData.grundDaten.szVersNummerCPU2;
      Init = false;
    }
    #endregion IControlUnit
#region properties
    public bool Invert { 
      get {return invert;}
      set { 
        invert = value; 
        setChange(ref this.invertHasChanged);
      }
    }
    public bool Unterdrehzahl {
      get { return unterdrehzahl; }
      set {
        unterdrehzahl = value;
        setChange(ref this.nuHasChanged);
      }
    }
    public bool Drehrichtungsabhaenging {
      get { return drehrichtungsabhaenging; }
      set {
        drehrichtungsabhaenging = value;
        setChange(ref this.novHasChanged);
      }
    }
    public bool Delay {
      get { return delay; }
      set {
        delay = value;
        setChange(ref this.delayHasChanged);
      }
    }
    public DataStructSetLib.SwitchStatus S1Activ {
      get { return s1Activ; }
      set {
        s1Activ = value;
        // Also mirrors the value into slot 0 of the base SwitchStatus array, which S2Activ and
        // S3Activ fill at slots 1 and 2.
        SwitchStatus[0] = value;
	      setChange(ref this.s1ActivHasChanged);
      }
    }
    public DataStructSetLib.SwitchStatus S2Activ {
      get { return s2Activ; }
      set {
        s2Activ = value;
		     SwitchStatus[1] = value;
		     setChange(ref this.s2ActivHasChanged);
      }
    }
    public DataStructSetLib.SwitchStatus S3Activ {
      get { return s3Activ; }
      set {
        s3Activ = value;
		     SwitchStatus[2] = value;
          setChange(ref this.s3ActivHasChanged);
      }
    }
    /// <summary>
    /// Stores the given array for switch pos without copying it. It returns false instead of
    /// throwing when pos is outside the list, e.g. pos 2 in a two-entry multi-module list.
    /// </summary>
    public bool replaceSwitch(int pos, SingleValueDouble[] val2Add) {
      bool retVal = true;
      try
      {
        switches[pos] = val2Add;
        setChange(ref this.switchesHasChanged);
      }
      catch (Exception)
      {
        retVal = false;
      }
      return retVal;
    }
    public List<SingleValueDouble[]> Switches {
      // Builds a new list of new five-element arrays and clones each value with DeepClone, so
      // changing the returned list or its arrays leaves the stored ones as they are.
      get {
        Tools.DeepCopy copy = new Tools.DeepCopy();
        List< SingleValueDouble[]>tmp = new List<SingleValueDouble[]>();
        SingleValueDouble[] switchCopy_OfOneSwitch;
        foreach (SingleValueDouble[] switchOfOneSwitch in this.switches)
        {
          switchCopy_OfOneSwitch = new SingleValueDouble[5];
          int i = 0;
          foreach (SingleValueDouble msgDetail in switchOfOneSwitch)
          {
            switchCopy_OfOneSwitch[i] = copy.DeepClone(msgDetail);
            i++;
          }
          tmp.Add( switchCopy_OfOneSwitch);
        }
        return tmp;
      }
      set {
        // Replaces all entries. setChange runs once per entry, so an empty list clears the
        // switches without flagging a change.
        Tools.DeepCopy copy = new Tools.DeepCopy();
        this.switches.Clear();
        foreach (SingleValueDouble[] switchOfOneSwitch in value)
        {
          // Each incoming array must hold at most five values because the copy is fixed at five;
          // shorter arrays leave the remaining slots at their default.
          SingleValueDouble[] switchCopy_OfOneSwitch = new SingleValueDouble[5]; ;
          int i = 0;
          foreach (SingleValueDouble msgDetail in switchOfOneSwitch)
          {
            switchCopy_OfOneSwitch[i] = copy.DeepClone(msgDetail); ;
            i++;
          }
          this.switches.Add(switchCopy_OfOneSwitch);
          setChange(ref this.switchesHasChanged);
        }
      }
    }
#endregion properties
  #region read write
    /// <summary>
    /// Sends the parameters first via writePosData, then the user descriptions.
    /// </summary>
    public void writeData2Device() {
      writePosData();
      IProtokoll proto = ProtokollFactory.Get() as IProtokoll;
      proto.writeUserDescription(ModuleNbr, UserDescription);
    }
    public void writePosData() {
      IProtokoll proto = ProtokollFactory.Get() as IProtokoll;
      SgsOverspeedData sod = new SgsOverspeedData();
      OverSpeedStruct data = new OverSpeedStruct();
      // Takes a snapshot of the current state, including a newly built switch list.
      data = (OverSpeedStruct)this.copyToStruct();
      sod.writeOverspeedPara(ModuleNbr, data);
    }
    public Dictionary<string, string> getStringValCsvExport() {
      Dictionary<string, string> csvDict = new Dictionary<string, string>();
      // Allgeine Info der Unterdrehzahlschalter
      csvDict.Add("Id", Ident);
      csvDict.Add("Firmware_CPU1", VersionCpu1);
      csvDict.Add("Firmware_CPU2", VersionCpu2);
      csvDict.Add("UserDescriptionS1", UserDescription[0].value);
      csvDict.Add("UserDescriptionS2", UserDescription[1].value);
      csvDict.Add("UserDescriptionS3", UserDescription[2].value);
      csvDict.Add("Type", "SGS");
      csvDict.Add("TerminalBox", KlemmkastenNbr.ToString());
      bool boolDelay = Delay;
      // Booleans are written in lower case, e.g. true becomes "true" rather than "True".
      string delay = boolDelay.ToString().ToLower();
      bool boolDreh = Drehrichtungsabhaenging;
      string dreh = boolDreh.ToString().ToLower();
      bool boolUnter = Unterdrehzahl;
      string unter = boolUnter.ToString().ToLower();
      csvDict.Add("boolDelay", delay);
      csvDict.Add("boolDreh", dreh);
      csvDict.Add("boolUnter", unter);

      // Keys are numbered from 1. Elements one to four of switch i become s<i>p1 to s<i>p4 in
      // engineering format, and the fifth becomes s<i>delay as plain ToString, e.g. the fifth
      // value of the second switch gives s2delay.
      int i=1;
      foreach (SingleValueDouble[] switchOfOneSwitch in switches)       {
        int j =1;
        foreach (SingleValueDouble ele in switchOfOneSwitch)
        {
          if (5 == j)
            csvDict.Add("s" + i + "delay", ele.value.ToString());
          else
            csvDict.Add("s" + i + "p" + j, UsbProtocoll.DataType.getDoubleEng(ele.value));
          j++;
        }
        i++;
      }
      string boolS1_ErrorOut = s1_isErrorOut.ToString().ToLower();
      string boolS2_ErrorOut = s2_isErrorOut.ToString().ToLower();
      string boolS3_ErrorOut = s3_isErrorOut.ToString().ToLower();
      // For a module inside a multi-module, only S1's flags are exported, matching initEmpty,
      // which enables only S1 there.
      csvDict.Add("s1_isErrorOut", boolS1_ErrorOut);
      if (!IsMultiModule)
      {
        csvDict.Add("s2_isErrorOut", boolS2_ErrorOut);
        csvDict.Add("s3_isErrorOut", boolS3_ErrorOut);
      }
      string boolS1_ErrorOutOverWrite = s1_isErrorOutOverWrite.ToString().ToLower();
      string boolS2_ErrorOutOverWrite = s2_isErrorOutOverWrite.ToString().ToLower();
      string boolS3_ErrorOutOverWrite = s3_isErrorOutOverWrite.ToString().ToLower();
      csvDict.Add("s1_isErrorOutOverWrite", boolS1_ErrorOutOverWrite);
      if (!IsMultiModule)
      {
        csvDict.Add("s2_isErrorOutOverWrite", boolS2_ErrorOutOverWrite);
        csvDict.Add("s3_isErrorOutOverWrite", boolS3_ErrorOutOverWrite);
      }
      string boolS1_Invert = s1_Invert.ToString().ToLower();
      string boolS2_Invert = s2_Invert.ToString().ToLower();
      string boolS3_Invert = s3_Invert.ToString().ToLower();
      csvDict.Add("s1_Invert", boolS1_Invert);
      if (!IsMultiModule)
      {
        csvDict.Add("s2_Invert", boolS2_Invert);
        csvDict.Add("s3_Invert", boolS3_Invert);
      }
      return csvDict;
    }
  #endregion read write
  }
}
