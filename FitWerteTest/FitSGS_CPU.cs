/*
 * Computes per-channel failure rates in FIT for a pair of CPU channels. Each channel starts from
 * fixed base sums and adds a share for every switch with a non-zero cycle count. FitSGS passes one
 * SwitchValues set to each channel, and each FitSGS_CPU then exposes its totals through D, Dd and
 * Du for later summing. For both base sets and for each switch term, the detected part plus the
 * undetected part equals the total, so D = Dd + Du holds after every lamdaSwitch call.
 */
using System;
namespace FitWerteTest
{
    public class FitSGS
    {
        FitSGS_CPU sgs1 = new FitSGS_CPU(CpuType.CPU1);
        FitSGS_CPU sgs2 = new FitSGS_CPU(CpuType.CPU2);

        public FitSGS_CPU Sgs1
        {
            get { return sgs1; }
            set { sgs1 = value; }
        }
        public FitSGS_CPU Sgs2
        {
            get { return sgs2; }
            set { sgs2 = value; }
        }

        public void calculate(SwitchValues cpu1, SwitchValues cpu2)
        {
            Sgs1.lamdaSwitch(cpu1);
            Sgs2.lamdaSwitch(cpu2);
        }
    }

    public class FitSGS_CPU
    {
        private double dd;
        private double dSum;
        private double ddSum;
        private double duSum;
        private double du;
        private double d;

        private double dcRel = 0.99;

        private double dTreiber = 6.2;
        private double ddTreiber = 5.58;
        private double treiberDu = 0.62;

        /// <summary>
        /// Only CPU1 selects the first base set; any other value gets the second.
        /// </summary>
        public FitSGS_CPU(CpuType cpu)
        {
            if (cpu == CpuType.CPU1)
            {
                this.dSum = 126.81;
                this.ddSum = 121.014;
                this.duSum = 5.796;
            }
            else
            {
                this.dSum = 125.91;
                this.ddSum = 120.204;
                this.duSum = 5.706;
            }

        }

        public double Dd
        {
            get { return dd; }
            set { dd = value; }
        }
        public double Du
        {
            get { return du; }
            set { du = value; }
        }
        public double D
        {
            get { return d; }
            set { d = value; }
        }

        /// <summary>
        /// Hilfsfunktion LamdaD-Berechnung
        /// </summary>
        private double LambdaD(int nOp)
        {
            double zaehler = 1.59e+07;  //Pcee * B10 = 10% * 1,59 E+8
            // Worked example: nOp = 1000 gives hv = 1.59e7 / 100 = 159000 hours, and 1e9 / (159000
            // * 8760) is about 0.718 FIT.
            double hv = zaehler / (0.1 * nOp);          //MTTF
            double lambdaD = Math.Pow(10, 9.0) / (hv * 8760);        //Ausfallrate in FIT
            return lambdaD;
        }

        private void fillLambdaForSwitch(int cycleVal,
                                                double treiber,
                                                double ddTreiber,
                                                double treiberDu,
                                                ref double lam_x,
                                                ref double lam_x_dd,
                                                ref double lam_x_du)
        {
            // A zero cycle count leaves the three ref values untouched, so they keep whatever the
            // caller passed in.
            if (!(cycleVal == 0))
            {
                // Only half of the switch rate is used. With nOp = 1000 that is about 0.359, which
                // gives lam_x ≈ 6.559, lam_x_dd ≈ 5.936 and lam_x_du ≈ 0.624, and the last two add
                // up to the first.
                double lamD = LambdaD(cycleVal) / 2;
                lam_x = (treiber + lamD);
                double tmp_dd = lamD * dcRel;
                lam_x_dd = ddTreiber + tmp_dd;
                lam_x_du = lamD - tmp_dd + treiberDu;
            }
        }
        public void lamdaSwitch(SwitchValues switches)
        {
            double lam_s1 = 0;
            double lam_s2 = 0;
            double lam_s3 = 0;

            double lam_s1_dd = 0;
            double lam_s2_dd = 0;
            double lam_s3_dd = 0;

            double lam_s1_du = 0;
            double lam_s2_du = 0;
            double lam_s3_du = 0;

            // Each switch term starts at zero, so a switch with cycle count 0 adds nothing to the
            // totals.
            if (!(switches.cycle_s1 == 0))
            {
                fillLambdaForSwitch(switches.cycle_s1, dTreiber, ddTreiber, treiberDu, ref lam_s1, ref lam_s1_dd, ref lam_s1_du);
            }
            if (!(switches.cycle_s2 == 0))
            {
                fillLambdaForSwitch(switches.cycle_s2, dTreiber, ddTreiber, treiberDu, ref lam_s2, ref lam_s2_dd, ref lam_s2_du);
            }
            if (!(switches.cycle_s3 == 0))
            {
                fillLambdaForSwitch(switches.cycle_s3, dTreiber, ddTreiber, treiberDu, ref lam_s3, ref lam_s3_dd, ref lam_s3_du);
            }

            // Totals are rebuilt from the base sums on every call and are not added to earlier
            // results, so repeated calls with the same input give the same values.
            this.Du = duSum + lam_s1_du + lam_s2_du + lam_s3_du;
            this.D = dSum + lam_s1 + lam_s2 + lam_s3;
            this.Dd = ddSum + lam_s1_dd + lam_s2_dd + lam_s3_dd;
        }
    }
}
