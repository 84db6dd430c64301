/*
 * Combines the dual-channel probability from PfFormula, evaluated over a 20-year period, with
 * fixed per-component PFD and PFH values for the SCU and the selected bus module. calculate must
 * run calcPf first, because both sum methods read the PfFormula instance it creates, and until
 * then the pf field is null.
 */
namespace FitWerteTest
{
    public class Pf
    {
        #region Pf-Werte für SCU, SPB-Baustein und SPN-Baustein bei 20 Jahren Nutzungsdauer
        private double scuPfd = 0.0000405736568255665;
        private double scuPfh = 0.23158479928748;
        private double spbPfd = 0.0000332649908110387;
        private double spbPfh = 0.189868669012778;
        private double spnPfd = 0.0000493649908110387;
        private double spnPfh = 0.281763646181728;
        #endregion

        private PfFormula pf;
        public double SumPfh
        {
            get;
            set;
        }
        public double SumPfd
        {
            get;
            set;
        }
        public void calculate(FitCalc fit, SGSList sgs, BusType bus)
        {
            // The period in years is fixed at 20 here, matching the fixed component values in the
            // region above.
            calcPf(fit, sgs, 20);
            calculateSumPfd(bus);
            calculateSumPfh(bus);
        }

        private void calcPf(FitCalc fit, SGSList sgs, int ta)
        {
            this.pf = new PfFormula(ta);
            pf.setTermA(sgs.LamdaDUCommonCause, sgs.DuBus);
            pf.setTermB(sgs.FactorCommonCause, sgs.DuSum);
            // The diagnose interval from FitCalc takes the place of the mission time in the
            // detected-failure terms C and E.
            pf.setTermC(sgs.FactorCommonCause, sgs.DdOnly, fit.ScuDiagnoseInterval);
            pf.setTermD(sgs.FactorCommonCause, sgs.Du1Sum, sgs.Du2Sum);
            pf.setTermE(sgs.FactorCommonCause, sgs.Dd1Sum, sgs.Dd2Sum, fit.ScuDiagnoseInterval);
            pf.calcPfdPfh();
        }
        private void calculateSumPfd(BusType bus)
        {
            double spnSpb = 0;
            switch (bus)
            {
                case BusType.SPB:
                    spnSpb = spbPfd;
                    break;
                case BusType.SPN:
                    spnSpb = spnPfd;
                    break;
                // keinBus, which Parallel aliases, falls here and adds no bus share.
                default: break;
            }
            SumPfd = pf.Pfd + scuPfd + spnSpb;
        }
        private void calculateSumPfh(BusType bus)
        {
            double spnSpb = 0;
            switch (bus)
            {
                case BusType.SPB:
                    spnSpb = spbPfh;
                    break;
                case BusType.SPN:
                    spnSpb = spnPfh;
                    break;
                default: break;
            }
            SumPfh = pf.Pfh + scuPfh + spnSpb;
        }
    }
}
