/*
 * Holds the state the module classes share and turns module JSON back into the right concrete
 * class. ModuleAbstract keeps the module type, box and module numbers, three user-description
 * slots, four switch-status slots and change tracking. Subclass setters report edits through
 * SetChange, which does nothing while Init is true, so values loaded from the device are not
 * marked as edits. On reading, ModuleConverter, attached to the base class, loads the object and
 * picks the subclass from its numeric Typ. It then deserializes the object again with
 * BaseSpecifiedConcreteClassConverter, which hides the converter for concrete subclasses so that
 * second pass cannot re-enter ReadJson.
 */
using System;
using System.Collections.Generic;
using DataStructSetLib;
using System.Reflection;
using UsbProtocoll;
using System.Web;
using ArtikelCodeParser;
using Newtonsoft.Json;

namespace ModuleUs
{
    [Serializable]
    [JsonConverterAttribute(typeof(ModuleConverter))]
    public abstract class ModuleAbstract
    {
        #region Fields
        ModuleType typ;
        bool changeAfterRead = false;
        bool hasChanged = false;
        int kalibCalulationMethod = 0;
        bool isMultiModule = false;
        int moduleNbr = 0;
        int klemmkastenNbr = 0;
        bool init = false;
        string ident = "";
        /// <summary>
        /// Starts with three default entries, so indexes 0 to 2 can be assigned directly, as the
        /// subclasses do with UserDescription[0].
        /// </summary>
        List<SingleValueString> userDescription = new List<SingleValueString>(new SingleValueString[3]);
        /// <summary>
        /// Four default slots. OverSpeed writes its S1 to S3 states into indexes 0 to 2 from its
        /// setters.
        /// </summary>
        List<SwitchStatus> switchStatus = new List<SwitchStatus>(new SwitchStatus[4]);
        #endregion

        #region Properties

        /// <summary>
        /// Subclass setters pass their own flag by ref. Both that flag and the module-wide
        /// HasChanged are set only when Init is false, so nothing is marked while a module is being
        /// filled from the device.
        /// </summary>
        protected void SetChange(ref bool hasChangedProperty)
        {
            if (!Init)
            {
                hasChangedProperty = true;
                HasChanged = true;
            }
        }

        public int KlemmkastenNbr
        {
            get { return klemmkastenNbr; }
            set { klemmkastenNbr = value; }
        }

        public int ModuleNbr
        {
            get { return moduleNbr; }
            set { moduleNbr = value; }
        }

        public bool IsMultiModule
        {
            get
            {
                return isMultiModule;
            }
            set
            {
                isMultiModule = value;
            }
        }

        public int KalibCalulationMethod
        {
            get { return kalibCalulationMethod; }
            set { kalibCalulationMethod = value; }
        }

        public bool HasChanged
        {
            get { return hasChanged; }
            set { hasChanged = value; }
        }

        /// <summary>
        /// Set true at the start of filling from the device and false at its end. It suppresses
        /// change marking in SetChange and in the UserDescription setter.
        /// </summary>
        public bool Init
        {
            get
            {
                return init;
            }
            set
            {
                init = value;
            }
        }

        public List<SwitchStatus> SwitchStatus
        {
            get
            {
                return switchStatus;
            }
            set
            {
                switchStatus = value;
            }
        }

        public bool ChangeAfterRead
        {
            get { return changeAfterRead; }
            set { changeAfterRead = value; }
        }

        public ModuleType Typ
        {
            get { return typ; }
            set { typ = value; }
        }

        public List<SingleValueString> UserDescription
        {
            get
            {
                return userDescription;
            }
            set
            {
                userDescription = value;
                // Replacing the whole list marks the module changed unless it is loading or
                // ArtikelCode reports its type as a bus type. Changing entries in place, as
                // ReadJson does with Clear and AddRange, marks nothing.
                if (!init && !ArtikelCodeParser.ArtikelCode.CheckTypeIsBus(typ))
                    hasChanged = true;
            }
        }

        public string Ident
        {
            get
            {
                return ident;
            }
            set
            {
                ident = value;
            }
        }
        #endregion
    }

    /// <summary>
    /// Contract resolver for the inner deserialize calls. The base class carries a JsonConverter
    /// attribute, and the default resolver would hand that converter to each subclass as well. For
    /// a concrete ModuleAbstract type this resolver returns no converter, so the subclass is read
    /// with plain contract handling. Abstract types, such as the ModuleAbstract items of
    /// MultiModule.ModuleList, still get ModuleConverter and are dispatched by Typ.
    /// </summary>
    public class BaseSpecifiedConcreteClassConverter : Newtonsoft.Json.Serialization.DefaultContractResolver
    {
        protected override Newtonsoft.Json.JsonConverter ResolveContractConverter(Type objectType)
        {
            if (objectType == null) throw new ArgumentNullException("objectType");
            if (typeof(ModuleAbstract).IsAssignableFrom(objectType) && !objectType.IsAbstract)
                return null; // pretend the converter is not specified (thus avoiding a stack overflow)
            return base.ResolveContractConverter(objectType);
        }
    }

    public class ModuleConverter : Newtonsoft.Json.JsonConverter
    {
        /// <summary>
        /// Shared settings for every inner deserialize call. They must use this resolver, or the
        /// recursion described above comes back. Lists are replaced, not appended to, so the
        /// label and status slots the constructor holds don't stay in front of the saved ones.
        /// </summary>
        private static Newtonsoft.Json.JsonSerializerSettings SpecifiedSubclassConversion = new Newtonsoft.Json.JsonSerializerSettings() { ContractResolver = new BaseSpecifiedConcreteClassConverter(), ObjectCreationHandling = Newtonsoft.Json.ObjectCreationHandling.Replace };
        /// <summary>
        /// Writing is left to the default serializer, so normal serialization never reaches
        /// WriteJson.
        /// </summary>
        public override bool CanWrite
        {
            get { return false; }
        }

        public override bool CanConvert(Type objectType)
        {
            return (typeof(ModuleAbstract).IsAssignableFrom(objectType));
        }

        /// <summary>
        /// Reads the whole object into a JObject first, so Typ can be read before a target class is
        /// chosen. The JObject is then turned back into text, and that text is deserialized as the
        /// chosen subclass. A missing or non-numeric Typ throws, and a Typ not listed here returns
        /// null.
        /// </summary>
        public override object ReadJson(Newtonsoft.Json.JsonReader reader, Type objectType, object existingValue, Newtonsoft.Json.JsonSerializer serializer)
        {
            ModuleAbstract retval = null;

            Newtonsoft.Json.Linq.JObject jo = Newtonsoft.Json.Linq.JObject.Load(reader);


            switch ((ModuleType)int.Parse(jo["Typ"].ToString()))
            {
                case ModuleType.sos_Master:
                case ModuleType.sos_sil2_Master:
                case ModuleType.sgs_Master:
                case ModuleType.sos_Master_Bus:
                case ModuleType.sos_sil2_Master_Bus:
                case ModuleType.sgs_Master_Bus:
                    retval = Newtonsoft.Json.JsonConvert.DeserializeObject<OverSpeed>(jo.ToString(), SpecifiedSubclassConversion);
                    // OverSpeed items also have their Switches re-read from the JSON and assigned
                    // through the property setter. The setter copies each row into a new
                    // five-element array and marks the module changed unless Init is true at this
                    // point. A missing Switches property throws here.
                    List<SingleValueDouble[]> overSpeedSwitches = Newtonsoft.Json.JsonConvert.DeserializeObject<List<SingleValueDouble[]>>(jo["Switches"].ToString(), SpecifiedSubclassConversion);
                    ((OverSpeed)retval).Switches = overSpeedSwitches;
                    // Clear and AddRange refill the existing list in place, which bypasses the
                    // UserDescription setter and its change marking.
                    List<SingleValueString> overSpeedDescriptions = Newtonsoft.Json.JsonConvert.DeserializeObject<List<SingleValueString>>(jo["UserDescription"].ToString(), SpecifiedSubclassConversion);
                    ((OverSpeed)retval).UserDescription.Clear();
                    ((OverSpeed)retval).UserDescription.AddRange(overSpeedDescriptions);
                    break;
                case ModuleType.ps_Master:
                case ModuleType.ps_sil2_Master:
                case ModuleType.whs_Master:
                case ModuleType.ps_Master_Bus:
                case ModuleType.ps_sil2_Master_Bus:
                case ModuleType.whs_Master_Bus:
                    retval = Newtonsoft.Json.JsonConvert.DeserializeObject<PosSwitch>(jo.ToString(), SpecifiedSubclassConversion);
                    // Same in-place refill of the descriptions for PosSwitch. Its other properties
                    // stay as the first pass read them.
                    List<SingleValueString> posSwitchDescriptions = Newtonsoft.Json.JsonConvert.DeserializeObject<List<SingleValueString>>(jo["UserDescription"].ToString(), SpecifiedSubclassConversion);
                    ((PosSwitch)retval).UserDescription.Clear();
                    ((PosSwitch)retval).UserDescription.AddRange(posSwitchDescriptions);
                    break;
                case ModuleType.profiSafeSrc:
                    retval = Newtonsoft.Json.JsonConvert.DeserializeObject<ProfiSafeSrc>(jo.ToString(), SpecifiedSubclassConversion);
                    break;
                case ModuleType.ssi:
                    retval = Newtonsoft.Json.JsonConvert.DeserializeObject<SSI>(jo.ToString(), SpecifiedSubclassConversion);
                    break;
                case ModuleType.SIPOS:
                    retval = Newtonsoft.Json.JsonConvert.DeserializeObject<Sipos>(jo.ToString(), SpecifiedSubclassConversion);
                    break;
                case ModuleType.ModulProfiNet:
                    retval = Newtonsoft.Json.JsonConvert.DeserializeObject<ProfiNet>(jo.ToString(), SpecifiedSubclassConversion);
                    break;

                // The plain and bus SCU master types both map to ScuMaster.
                case ModuleType.scuMaster:
                    retval = Newtonsoft.Json.JsonConvert.DeserializeObject<ScuMaster>(jo.ToString(), SpecifiedSubclassConversion);
                    break;
                case ModuleType.scuMaster_Bus:
                    retval = Newtonsoft.Json.JsonConvert.DeserializeObject<ScuMaster>(jo.ToString(), SpecifiedSubclassConversion);
                    break;

                // All combination types, with and without bus, become a MultiModule. Its
                // ModuleList items come back through this converter again, because their declared
                // type is the abstract base.
                case ModuleType.sos_sgs_multi:
                case ModuleType.sos_sgs_sil2_multi:
                case ModuleType.ps_whs_multi:

                case ModuleType.sos_sgs_multi_Bus:
                case ModuleType.sos_sgs_sil2_multi_Bus:
                case ModuleType.ps_whs_multi_Bus:
                    retval = Newtonsoft.Json.JsonConvert.DeserializeObject<MultiModule>(jo.ToString(), SpecifiedSubclassConversion);
                    break;

                case ModuleType.pos_multi:
                case ModuleType.pos_multi_Bus:
                    retval = Newtonsoft.Json.JsonConvert.DeserializeObject<MultiModule>(jo.ToString(), SpecifiedSubclassConversion);
                    break;

                // Unknown types give null, not an exception, so the caller receives null for them.
                default:
                    retval = null;
                    break;
            }


            return retval;
        }

        public override void WriteJson(Newtonsoft.Json.JsonWriter writer, object value, Newtonsoft.Json.JsonSerializer serializer)
        {
            // Only reachable when called directly, since CanWrite is false.
            throw new NotSupportedException();
        }
    }
}
