/*
 * Groups several child modules into one multi-module and implements IControlUnit for the group.
 * copyToStruct and getStringValCsvExport walk ModuleList in order and delegate to each child,
 * nesting the child results into one struct or one flat dictionary. A child's position in the list
 * is therefore its slot number in both outputs. fillModuleFromProtokoll sets only the group's own
 * type, first user description and ident, and leaves the children alone. Writing to the device
 * sends the user descriptions for the group's ModuleNbr.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UsbProtocoll;
using DataStructSetLib;
namespace Module {
  [Serializable]
  public class MultiModule : Module, IControlUnit {
   
    List<Module> moduleList = new List<Module>();
    public List<Module> ModuleList { 
      get {return moduleList;}
      set {moduleList = value;}
    }
 
    #region IControlUnit
    public IModuleStruct copyToStruct() {
      MultiModuleStruct multiModuleStruct = new MultiModuleStruct();
      multiModuleStruct.multiModules = new List<IModuleStruct>();
      IControlUnit ctrlUnit;
      foreach (Module module in moduleList) {
        // A null entry casts to a null interface reference, which leads to the EmptyModuleStruct
        // branch.
        ctrlUnit = (IControlUnit)module;
        if (ctrlUnit != null) {
          //ist userd damit es in der json string klar wird obs ein MultiModuleItem ist!!!
          ((Module)ctrlUnit).IsMultiModule = true;
          multiModuleStruct.multiModules.Add((ctrlUnit.copyToStruct()));
        }
        else
          multiModuleStruct.multiModules.Add(new EmptyModuleStruct());
      }
      // Slot 0 is stored both on its own and as part of the full three-entry array.
      multiModuleStruct.userDescription = UserDescription[0];
      multiModuleStruct.userDescriptionSwitches = UserDescription;
      return multiModuleStruct;
    }
    void setChange(ref bool hasChangedProperty) {
      if (!Init) {
        hasChangedProperty = true;
        HasChanged = true;
      }
    }
    public void fillModuleFromProtokoll(string masterIdent, int exponent, Object objTmp = null) {
      Init = true;
      IProtokoll proto = ProtokollFactory.Get() as IProtokoll;
      Object paraObj = proto.getModuleById(ModuleNbr);
      SysGrundDatenGenericModule moduleData = (SysGrundDatenGenericModule)paraObj;
      Typ = ModuleTypes.MultiModule;
      SingleValueString val = default(SingleValueString);
      val.value = moduleData.au16UserBezeichnung.Replace("\0", string.Empty);
      val.max = 18;
      val.min = 0;
      // Assigning one element skips the UserDescription setter, so this load never raises
      // HasChanged.
      UserDescription[0] = val;
      Init = true;
      // Ident chains the parent ident and the module number, e.g. master ident "K1" and ModuleNbr
      // 3 give "K1-3".
      Ident = masterIdent + "-" + ModuleNbr;
      if (null == objTmp) {
        // Without a passed object, the parameters are read from the device for this module number
        // and type byte.
        objTmp = proto.readParaAsMassData("RdUserParaModulSw", ModuleNbr,  (byte)Typ);
      }
      if (objTmp != null) { //from JSON file
        try {
          MultiModuleStruct sgsOverspeedPara = (MultiModuleStruct)objTmp;
        }
        catch (Exception) {
        }
      }
      Init = false;
    }

    public void writeData2Device() {
      writeMultiData();
      IProtokoll proto = ProtokollFactory.Get() as IProtokoll;
      proto.writeUserDescription(ModuleNbr,UserDescription);
    }
    public void writeMultiData() {
      IProtokoll proto = ProtokollFactory.Get() as IProtokoll;
      proto.writeUserDescription(ModuleNbr, UserDescription);
    }
    public Dictionary<string, string> getStringValCsvExport() {
      Dictionary<string, string> csvDict = new Dictionary<string, string>();
      csvDict.Add("Id", Ident);
      csvDict.Add("UserDescriptionS1", UserDescription[0].value);
      csvDict.Add("UserDescriptionS2", "-");
      csvDict.Add("UserDescriptionS3", "-");
      csvDict.Add("Type", Typ.ToString());
      csvDict.Add("TerminalBox", KlemmkastenNbr.ToString());
      // The count includes empty slots. Child keys are prefixed below as Module_<slot>_<key>, e.g.
      // the second child's Id becomes Module_2_Id. This keeps them from colliding with the group's
      // own keys such as Id, where Dictionary.Add would throw on a duplicate.
      csvDict.Add("ModuleCount", moduleList.Count.ToString());
      List<Dictionary<string, string>> moduleCsvList = new List<Dictionary<string, string>>();
      // An empty slot gives no keys but keeps its number, as copyToStruct keeps its slot.
      foreach (Module module in this.moduleList)
        moduleCsvList.Add(module == null ? new Dictionary<string, string>() : ((IControlUnit)module).getStringValCsvExport());
      int i = 1;
      foreach (Dictionary<string,string> moduleCsv in moduleCsvList) {
        foreach (string key in moduleCsv.Keys)
          csvDict.Add("Module_" + i + "_" + key, moduleCsv[key]);
        i++;
      }
      return csvDict;
    }
    #endregion IControlUnit
  }
}
