using System.Collections.Generic;
using System.Xml.Serialization;
using DataStructSetLib;
#if UNITY
using UnityEngine;
#endif

namespace ModuleUs
{
    public interface IControlUnit
    {
        void writeData2Device();
        Dictionary<string, string> getStringValCsvExport();
        void fillModuleFromProtokoll(string masterIdent = "0", int exponent = 0, object objElem = null);
        IModuleStruct copyToStruct();
    }
}
