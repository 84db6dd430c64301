/*
 * Enums and a struct that select the CPU channel, the bus type and the per-switch cycle counts for
 * the FIT calculation.
 */
namespace FitWerteTest
{
    public enum CpuType
    {
        CPU1 = 1,
        CPU2 = 2
    }

    public enum CalcType
    {
        D = 0,
        DD = 1,
        DU = 2
    }

    public struct SwitchValues
    {
        /// <summary>
        /// A cycle count of 0 means the switch adds nothing to a channel's rates.
        /// </summary>
        public int cycle_s1;
        public int cycle_s2;
        public int cycle_s3;
    }

    //BusTypen
    public enum BusType
    {
        keinBus = 0,
        SPB = 1,
        SPN = 2,
        /// <summary>
        /// These aliases share the values of the first three members, so they take the same
        /// branches in every switch statement.
        /// </summary>
        Parallel = keinBus,
        Serial = SPB,
        Standart = SPN
    }
}
