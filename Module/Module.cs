/*
 * Abstract base that holds the state every module shares: identity numbers, the ident string, the
 * type, three user-description entries, a four-slot switch status array, and the init and change
 * flags. The init flag works as a load guard. While it is true, assigning UserDescription does not
 * raise HasChanged, so filling a module from stored data does not look like a user edit.
 */
using System;
using System.Collections.Generic;
namespace Module {
  [Serializable]
  public  abstract class Module {
    public int KlemmkastenNbr {
      get { return klemmkastenNbr; }
      set { klemmkastenNbr = value; }
    }
    public int ModuleNbr {
      get { return moduleNbr; }
      set { moduleNbr = value; }
    }
    public bool IsMultiModule {
      get { return isMultiModule; }
      set { isMultiModule = value; }
    }
    public int KalibCalulationMethod {
      get { return kalibCalulationMethod; }
      set { kalibCalulationMethod = value; }
    }
    public bool HasChanged {
      get { return hasChanged; }
      set { hasChanged = value; }
    }
    public bool Init {
      get { return init; }
      set { init = value; }
    }
    public DataStructSetLib.SwitchStatus[] SwitchStatus {
      get { return switchStatus; }
      set { switchStatus = value; }
    }
    public bool ChangeAfterRead {
      get { return changeAfterRead; }
      set { changeAfterRead = value; }
    }
    public ModuleTypes Typ {
      get { return typ; }
      set { typ = value; }
    }
    public DataStructSetLib.SingleValueString[] UserDescription {
      get { 
        return userDescription;}
      set { 
        userDescription = value; 
        // Only assigning a whole array goes through here. Writing one element, as in
        // UserDescription[0] = x, bypasses this setter and sets no change flag.
        if (!init) HasChanged = true;
      }
    }
    public string Ident {
      get { return ident; }
      set { ident = value; }
    }
    protected Module() {
      Ident = "";
      parameter = new List<string>();
      userDescription 
        = new DataStructSetLib.SingleValueString[3] {new DataStructSetLib.SingleValueString(), new DataStructSetLib.SingleValueString(), new DataStructSetLib.SingleValueString() };
      // Slots start at the SwitchStatus default value. OverSpeed writes slots 0 to 2 through its
      // S1Activ to S3Activ setters.
      switchStatus = new DataStructSetLib.SwitchStatus[4];
     
      }
    string ident;
    List<string> parameter;
    DataStructSetLib.SingleValueString[] userDescription;
    ModuleTypes typ;
    bool changeAfterRead;
    DataStructSetLib.SwitchStatus[] switchStatus;
    bool hasChanged;
    int kalibCalulationMethod;
    bool isMultiModule;
    int moduleNbr;
    int klemmkastenNbr;
    bool init;
  }
}
