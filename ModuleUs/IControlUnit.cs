/*
 * Contract for modules that load their data through the protocol layer, write it back, export CSV
 * values and copy into a struct.
 */
using System.Collections.Generic;
using DataStructSetLib;

namespace ModuleUs {
    public interface IControlUnit {
        void WriteData2Device();
        
        Dictionary<string, string> GetStringValCsvExport();

        void FillModuleFromProtokoll(string masterIdent = "0", int exponent = 0, object objElem = null);

        IModuleStruct CopyToStruct();
    }
}
