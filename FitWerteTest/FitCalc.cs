using System;

namespace FitWerteTest
{
    /// <summary>
    /// Combines the per-switch-channel, controller and field bus failure rates into MTTF, DC and
    /// the PFD/PFH sums; all rates are in FIT (failures per 10^9 hours).
    /// </summary>
    public class FitCalc
    {
        Pf pfValues = new Pf();
        /// <summary>
        /// Interval in hours used as the diagnostic test time in the PFD terms C and E.
        /// </summary>
        private const int scuDiagnoseInterval = 8;  //Ts,1 für CPU-CPU Diagnose

        // Lamda SCU
        /// <summary>
        /// erfahrbare Gefahren
        /// </summary>
        const double scuLambdaD = 532.499452054794;

        /// <summary>
        /// erfahrbare gefahrdrohende Fehler
        /// </summary>
        const double scuLambdaDD = 513.895657534247;

        // Lamda SPN
        /// <summary>
        /// erfahrbare Gefahren
        /// </summary>
        const double spnLambdaD = 339.206301369863;

        /// <summary>
        /// erfahrbare gefahrdrohende Fehler
        /// </summary>
        const double spnLambdaDD = 326.146318356164;


        // Lamda SPB
        /// <summary>
        /// erfahrbare Gefahren
        /// </summary>
        const double spbLambdaD = 330.016803652968;

        /// <summary>
        /// erfahrbare gefahrdrohende Fehler
        /// </summary>
        const double spbLambdaDD = 317.048715616438;

        //Felder für Berechnung der MTTF und des Dc-Faktor
        private double mttf;
        private double dc;

        public Pf PfValues
        {
            get { return pfValues; }
            set { pfValues = value; }
        }

        public int ScuDiagnoseInterval
        {
            get { return scuDiagnoseInterval; }
        }
        /// <summary>
        /// mittlere Zeit zwischen 2 gefahrdrohende Fehler
        /// </summary>
        public double Mttf
        {
            get { return mttf; }
            set { mttf = value; }
        }
        /// <summary>
        /// Diagnostische Überdeckung
        /// </summary> 
        public double Dc
        {
            get { return dc; }
            set { dc = value; }
        }

        /// <summary>
        /// When noSwitch is false, vals must hold at least two entries; index 0 feeds CPU1 and
        /// index 1 feeds CPU2.
        /// </summary>
        public void calculate(SwitchValues[] vals, BusType bus, bool noSwitch)
        {
            calculateSingleSwitchInSystem(vals, bus, noSwitch);
        }

        /// <summary>
        /// Einzelschuss Rechnung enthält sowohl CPU-CPU als auch BUS
        /// </summary>
        private void calculateSingleSwitchInSystem(SwitchValues[] v, BusType bus, bool noSwitch)
        {

            // Left empty when there are no switches, so every channel sum it computes stays at its
            // initial value.
            SGSList list = new SGSList();

            //nur wenn Schalter vorhanden die SGS berechnen
            if (noSwitch == false)
            {
                FitSGS sgs = new FitSGS();
                sgs.calculate(v[0], v[1]);
                list.SgsList.Add(sgs);
            }

            double lambdaD = 0;
            double lambdaDD = 0;
            double mtt;

            // For keinBus or any other value, no bus rate is added to MTTF or DC.
            switch (bus)
            {
                case BusType.SPB:
                    lambdaD = spbLambdaD;
                    lambdaDD = spbLambdaDD;
                    break;
                case BusType.SPN:
                    lambdaD = spnLambdaD;
                    lambdaDD = spnLambdaDD;
                    break;
                default: break;
            }

            // Must run before DSum and DdSum are read; the sums only exist after this call.
            list.calculate();
            mtt = list.DSum;
            // Converts FIT into years: 10^9 hours divided by the total rate, divided by 8760 hours
            // per year.
            Mttf = Math.Pow(10, 9.0) / (8760 * (mtt + scuLambdaD + lambdaD));
            // The bus contribution inside DdSum is the fixed DdBus value of 1, not lambdaDD.
            Dc = (list.DdSum + scuLambdaDD + lambdaDD) / (mtt + scuLambdaD + lambdaD);

            // Runs last because it reads ScuDiagnoseInterval and the list sums filled in above.
            pfValues.calculate(this, list, bus);
        }

    }
}
