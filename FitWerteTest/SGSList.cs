/*
 * Adds up the channel rates of every FitSGS in SgsList into per-channel and combined sums, and
 * derives common-cause shares from them using the factor 0.02. calculate fills these properties,
 * which FitCalc and Pf then read. An empty list leaves all channel sums at zero, while DdSum still
 * receives DdBus.
 */
using System.Collections.Generic;

namespace FitWerteTest
{
    public class SGSList
    {
        double du1Sum = 0;
        double dd1Sum = 0;

        double dd2Sum = 0;
        double du2Sum = 0;
        double lamdaDDCommonCause = 0;
        double lamdaDUCommonCause = 0;


        double dSum = 0;
        double duSum = 0;
        double ddOnly = 0;
        double ddSum = 0;

        double factorCommonCause = 0.02;

        /// <summary>
        /// Fixed bus contributions; DdSum adds ddBus, whether or not a bus is selected.
        /// </summary>
        double dBus = 1;
        double ddBus = 1;

        double duBus = 0;

        public double Dd1Sum
        {
            get { return dd1Sum; }
            set { dd1Sum = value; }
        }
        public double Dd2Sum
        {
            get { return dd2Sum; }
            set { dd2Sum = value; }
        }
        public double Du1Sum
        {
            get { return du1Sum; }
            set { du1Sum = value; }
        }
        public double Du2Sum
        {
            get { return du2Sum; }
            set { du2Sum = value; }
        }
        public double FactorCommonCause
        {
            get { return factorCommonCause; }
            set { factorCommonCause = value; }
        }
        public double LamdaDDCommonCause
        {
            get { return lamdaDDCommonCause; }
            set { lamdaDDCommonCause = value; }
        }
        public double LamdaDUCommonCause
        {
            get { return lamdaDUCommonCause; }
            set { lamdaDUCommonCause = value; }
        }
        public double DdOnly
        {
            get { return ddOnly; }
            set { ddOnly = value; }
        }
        public double DuSum
        {
            get { return duSum; }
            set { duSum = value; }
        }
        public double DSum
        {
            get { return dSum; }
            set { dSum = value; }
        }
        public double DdSum
        {
            get { return ddSum; }
            set { ddSum = value; }
        }

        public double DBus
        {
            get { return dBus; }
            set { dBus = value; }
        }

        public double DdBus
        {
            get { return ddBus; }
            set { ddBus = value; }
        }
        public double DuBus
        {
            get { return duBus; }
            set { duBus = value; }
        }

        private List<FitSGS> sgsList = new List<FitSGS>();

        public List<FitSGS> SgsList
        {
            get { return this.sgsList; }
            set { this.sgsList = value; }
        }

        private void calcDSum()
        {
            foreach (FitSGS sgs in sgsList)
            {
                // The D values of both channels of each entry go into one combined total; unlike
                // Dd and Du, no per-channel split is kept.
                DSum = DSum + sgs.Sgs1.D + sgs.Sgs2.D;
            }
        }

        private void calcDuSum()
        {
            foreach (FitSGS sgs in sgsList)
            { 
                du1Sum = du1Sum + sgs.Sgs1.Du;
                du2Sum = du2Sum + sgs.Sgs2.Du;
            }
            DuSum = du1Sum + du2Sum;
        }

        /// <summary>
        /// Summe aller gefahrdrohenden Fehler der SCUs
        /// </summary>
        private void calcDDSum()
        {
            foreach (FitSGS sgs in sgsList)
            {
                dd1Sum = dd1Sum + sgs.Sgs1.Dd;
                dd2Sum = dd2Sum + sgs.Sgs2.Dd;
            }

            DdOnly = dd1Sum + dd2Sum;

            // With both channels at their base values, DdOnly = 121.014 + 120.204 = 241.218, the
            // share is 120.609 * 0.02 ≈ 2.412, and DdSum ≈ 241.218 + 1 + 2.412 = 244.630.
            double ddCommonCause = (DdOnly / 2) * FactorCommonCause;

            DdSum = DdOnly + DdBus + ddCommonCause;
        }

        private void calcLamdaDDCommonCause()
        {
            // Gives the same value as the common-cause share that calcDDSum adds into DdSum.
            LamdaDDCommonCause = (DdOnly / 2) * FactorCommonCause;
        }

        private void calcLamdaDUCommonCause()
        {
            // With both channels at base values DuSum = 11.502, so this is 5.751 * 0.02 = 0.11502.
            LamdaDUCommonCause = (DuSum / 2) * FactorCommonCause;
        }

        /// <summary>
        /// Berechnung der Summen 
        /// </summary>
        public void calculate()
        {
            // The order matters, because the two common-cause steps read DdOnly and DuSum, which
            // calcDDSum and calcDuSum must set first. Each step adds onto the fields' current
            // values, so a second call on the same instance adds the list's rates again.
            calcDSum();
            calcDDSum();
            calcDuSum();
            calcLamdaDDCommonCause();
            calcLamdaDUCommonCause();
        }
    }
}
