/*
 * Plain data for the configuration of the controller and its modules, mostly mutable structs with
 * public fields. Each module's parameter struct implements the empty IModuleStruct, so
 * MultiModuleStruct can keep modules of any kind, nested ones included, in one list. A struct read
 * from a list, a property or another variable is a copy, and a change to it reaches the holder
 * only when the copy is stored back. Lists and arrays inside the structs are references, so a
 * copied struct still shares them. Only SingleValueString and SingleValueDouble carry
 * [Serializable], which BinaryFormatter, as DeepCopy.DeepClone uses it, requires on every type it
 * writes.
 */
using System;
using System.Collections.Generic;

namespace DataStructSetLib
{
    [Serializable]
    public struct SingleValueString
    {
        public string value;
        public int min;
        public int max;
        public bool enabled;

        /// <summary>
        /// A text of min to max characters.
        /// </summary>
        public SingleValueString(string value, int min, int max, bool enabled)
        {
            this.value = value;
            this.min = min;
            this.max = max;
            this.enabled = enabled;
        }
    }

    [Serializable]
    public struct SingleValueDouble
    {
        public double value;

        public SingleValueDouble(double value)
        {
            this.value = value;
        }

        /// <summary>
        /// Reads and writes the same storage as the value field. On a copy of the struct, such as a
        /// list element or a property result, setting it leaves the original unchanged.
        /// </summary>
        public double Value
        {
            get { return value; }
            set { this.value = value; }
        }
    }

    /// <summary>
    /// The range of the master: system borders (nk1, nk2) and calibration points (vk1, vk2).
    /// </summary>
    public struct MasterRangeSettings
    {
        /// <summary>
        /// Each point is a SingleValueDouble inside this struct. Changing one on a copy has no
        /// effect until the whole MasterRangeSettings is stored back where it is held.
        /// </summary>
        public SingleValueDouble LowerBorder;
        public SingleValueDouble UpperBorder;
        public SingleValueDouble LowerKalibPos;
        public SingleValueDouble UpperKalibPos;
    }

    public struct SgsGrenzwerte
    {
        public double maxSchalt;
        public double minSchalt;
        public int inkrement;
    }

    /// <summary>
    /// Has no fields, so every instance equals every other; ScuMasterStruct still holds one as
    /// scuSpeedValues.
    /// </summary>
    public struct ScuSpeed
    {
    }

    public struct ParaInput
    {
        public bool resetAktiv;
        public bool presetAktiv;
        public bool highActive;
        public int inputTi;
    }

    public struct ParaOutput
    {
        public int outTo;
        public int outT;
    }

    public struct ScuRessolution
    {
        public int singleturn;
        public int multiturn;
        public int inkrement;
    }

    public struct ResetValues
    {
        public bool resetOverResetIn;
        public bool resetOverPowerIn;
    }

    public struct LogSettings
    {
    }

    /// <summary>
    /// The values the controller measures while running.
    /// </summary>
    public class CurrentUpdatedValues
    {
        /// <summary>
        /// A class, unlike the structs around it, so every holder of one instance sees the same
        /// values.
        /// </summary>
        public double currentPossition;
        public double currentDrive;
        public double currentPower;
    }

    public struct GrundDaten
    {
        public string szVersNummerCPU1;
        public string szVersNummerCPU2;
    }

    /// <summary>
    /// What the controller reports of one module: type, labels and firmware versions.
    /// </summary>
    public class SysGrundDatenGenericModule
    {
        /// <summary>
        /// Raw type number. ArtikelCode.GetModulNameByTyp turns it into a ModuleType name, e.g. 5
        /// gives "ps_Master", and gives "NA" for numbers the enum does not define.
        /// </summary>
        public int typ;
        public string au16UserBezeichnung;
        public string au16UserBezeichnungS1;
        public string au16UserBezeichnungS2;
        public string au16UserBezeichnungS3;
        public GrundDaten grundDaten;
    }

    /// <summary>
    /// An empty marker interface. A struct stored as IModuleStruct is boxed, so later changes to
    /// the original variable do not reach the boxed copy, and reading it back needs a cast to the
    /// concrete struct.
    /// </summary>
    public interface IModuleStruct
    {
    }

    public struct EmptyModuleStruct : IModuleStruct
    {
    }

    public struct ScuMasterSubModules
    {
        public string id;
        public ModuleType moduleType;
        public int klemmkastenNbr;
    }

    public struct ScuMasterStruct : IModuleStruct
    {
        public string LastChangeDateValue, Betriebsstunden, id, unit, articelCode, maschinenNr;
        public string VersionCpu1, VersionCpu2, firmwareVersionNbr, Kennung;
        public bool posSpeedEnabled, ioEnabled, overFlow, kalibOk, presetEnabled, fromExport;
        public bool OptionInkrementAktiv, OptionCurrentOutAktiv;
        public SingleValueDouble nMax, pos1, pos2, hysterese, factor;
        public DriveSelect driveSelect;
        public ViewModi scuViewMode;
        /// <summary>
        /// The operating mode as a number, matching the Betriebsart enum (2 position, 3 speed, 4
        /// flow), which needs a cast to and from ushort.
        /// </summary>
        public ushort Betriebsart;
        public SgsGrenzwerte SgsGrenzwerte;
        public ScuSpeed scuSpeedValues;
        /// <summary>
        /// Lists are references: a copied ScuMasterStruct shares them with the original, and a
        /// default instance holds null.
        /// </summary>
        public List<string[]> errorLog, log;
        public int hour, k1ClickCount, k2ClickCount, kalibCalculationMethod, selectedTab;
        /// <summary>
        /// A default struct leaves this at 0, which matches none of the ImpulsSelect values 256,
        /// 512 and 1024.
        /// </summary>
        public ImpulsSelect impulsSelect;
        public LogSettings logSettings;
        public OptSelect optSelect;
        public MasterRangeSettings rangeSettings;
        public SingleValueString userDescription;
        public List<ScuMasterSubModules> subModuleIds;
        public double presetValue;
        public ResetValues ResetSettings;
        public ScuRessolution Ressolution;
        public ParaOutput Output;
        public ParaInput Input;
    }

    /// <summary>
    /// One switch of a position switch module: two position pairs (p1..p4) and its flags.
    /// </summary>
    public struct PosSwitchListStruct
    {
        public SingleValueDouble p1, p2, p3, p4;
        public bool invert, isErrorOut, isErrorOutOverWriten;
        public int speedLimitWarning;
        public double speedLimitH, speedLimitP;

        /// <summary>
        /// A switch with no function: all points 0, no flags.
        /// </summary>
        public void EmptyInit()
        {
            // Assigning a new value to this, which struct methods may do, also zeroes
            // speedLimitWarning, speedLimitH and speedLimitP. Called on a list element read into a
            // variable, it clears only that copy.
            this = new PosSwitchListStruct();
        }
    }

    public struct PosSwitchStruct : IModuleStruct
    {
        public List<PosSwitchListStruct> switches;
        public SingleValueString userDescription;
        public List<SingleValueString> userDescriptionSwitches;
        public bool IsMultiModuleItem;
        public List<int> MinSchaltAbstand;
        public string VersionCpu1, VersionCpu2;
    }

    public struct OverSpeedStruct : IModuleStruct
    {
        public bool delay, invert, drehrichtungsabhaenging, unterdrehzahl;
        public SwitchStatus s1Activ, s2Activ, s3Activ;
        public SingleValueString userDescription;
        public List<SingleValueString> userDescriptionSwitches;
        /// <summary>
        /// Each array is one row of values. A copy of the struct shares both the list and its
        /// arrays.
        /// </summary>
        public List<SingleValueDouble[]> switches;
        public string id;
        public bool s1_isErrorOut, s2_isErrorOut, s3_isErrorOut;
        public bool s1_isErrorOutOverWrite, s2_isErrorOutOverWrite, s3_isErrorOutOverWrite;
        public bool s1_Invert, s2_Invert, s3_Invert;
        public bool IsMultiModuleItem;
        public SgsGrenzwerte SgsGrenzwerte;
        public string VersionCpu1, VersionCpu2;
    }

    public struct MultiModuleStruct : IModuleStruct
    {
        /// <summary>
        /// Holds each sub-module boxed as IModuleStruct, so reading one needs a cast to its struct
        /// type. A MultiModuleStruct can itself sit in this list.
        /// </summary>
        public List<IModuleStruct> multiModules;
        public SingleValueString userDescription;
        public List<SingleValueString> userDescriptionSwitches;
    }

    public struct SsiStruct : IModuleStruct
    {
        public SingleValueString userDescription;
        public string VersionCpu1, VersionCpu2;
        public bool isProfiNet, isProfiSafe;
    }

    public struct ProfiSafeSrcStruct : IModuleStruct
    {
        public SingleValueString userDescription;
        public string VersionCpu1, VersionCpu2;
        public bool isProfiNet, isProfiSafe;
    }

    public struct SiposStruct : IModuleStruct
    {
        public SingleValueString userDescription;
        public List<SingleValueString> userDescriptionSwitches;
        public string id;
        public bool IsMultiModuleItem;
        public string VersionCpu1, VersionCpu2;
        public double MaxSlip;
    }
}
