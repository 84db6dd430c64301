using System;
using DataStructSetLib;

namespace ArtikelCodeParser
{
    public static class ArtikelCode
    {
        /// <summary>
        /// The module's name for a type number, e.g. 5 gives "ps_Master"; unknown numbers give
        /// "NA".
        /// </summary>
        public static string GetModulNameByTyp(int typ)
        {
            return Enum.IsDefined(typeof(ModuleType), typ) ? Enum.GetName(typeof(ModuleType), typ) : ModuleType.NA.ToString();
        }

        /// <summary>
        /// True for the field bus modules, whose labels are fixed.
        /// </summary>
        public static bool CheckTypeIsBus(ModuleType typ)
        {
            return typ == ModuleType.profiSafeSrc || typ == ModuleType.ModulProfiNet;
        }
    }
}
