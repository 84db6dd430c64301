/*
 * Builds a probability of dangerous failure from five separately set terms and converts it into an
 * average hourly rate. The caller sets each term from rates in FIT and then calls calcPfdPfh; any
 * term that is not set stays at 0.
 */
using System;

namespace FitWerteTest
{
    public class PfFormula
    {

        #region Felder für Pf-Berechnung
        int ta;
        int zeitStd;

        double termA;
        double termB;
        double termC;
        double termD;
        double termE;

        double pfd;
        double pfh;

        #endregion

        #region gettersAndSetters

        /// <summary>
        /// Nutzungsperiode (20 Jahre für SCU Normalbetrieb)
        /// </summary>
        public int Ta
        {
            get
            {
                return ta;
            }
            // The setter keeps zeitStd in step with ta, so 20 years give 175200 hours.
            set
            {
                this.ta = value;
                zeitStd = ta * 8760;
            }
        }

        /// <summary>
        /// Summe Pfd-Werte
        /// </summary> 
        public double Pfd
        {
            get
            {
                return pfd;
            }
            set
            {
                pfd = value;
            }
        }

        /// <summary>
        /// Summe Pfh-Werte
        /// </summary> 
        public double Pfh
        {
            get
            {
                return pfh;
            }
            set
            {
                pfh = value;
            }
        }

        #endregion

        public PfFormula(int t)
        {
            Ta = t;
        }
        public void setTermA(double lamdaDuCommonCause, double lamdaDuBus)
        {
            // Multiplying by 1e-9 turns FIT into failures per hour; for example, 10 FIT over
            // 175200 hours gives 10 * 175200 / 4 * 1e-9 = 4.38e-4.
            termA = (lamdaDuCommonCause + lamdaDuBus) * zeitStd / 4 * Math.Pow(10, -9);
        }
        public void setTermB(double commonCauseFactor, double duSum)
        {
            termB = commonCauseFactor * duSum * zeitStd / 4 * Math.Pow(10, -9);
        }
        public void setTermC(double commonCauseFactor, double ddOnly, double scuDiagInterval)
        {
            termC = commonCauseFactor * ddOnly * scuDiagInterval / 4 * Math.Pow(10, -9);
        }
        public void setTermD(double commonCauseFactor, double du1, double du2)
        {
            // With the default factor 0.02 this squared factor is 0.98 * 0.98 = 0.9604.
            double xFactor = (1 - commonCauseFactor);
            xFactor = xFactor * (1 - commonCauseFactor);
            double mulDu = du1 * Math.Pow(10, -9) * du2 * Math.Pow(10, -9);
            termD = xFactor * mulDu * zeitStd * zeitStd / 3;
        }
        public void setTermE(double commonCauseFactor, double dd1, double dd2, double scuDiagInterval)
        {
            double xFactor = (1 - commonCauseFactor);
            xFactor = xFactor * (1 - commonCauseFactor);
            double mulDd = dd1 * Math.Pow(10, -9) * dd2 * Math.Pow(10, -9);
            // Unlike termD, this term uses the diagnose interval rather than zeitStd as its time.
            termE = xFactor * mulDd * scuDiagInterval * scuDiagInterval / 3;
        }
        public void calcPfdPfh()
        {
            Pfd = termA + termB + termC + termD + termE;
            // Dividing by zeitStd gives a per-hour average, and multiplying by 1e9 brings it back
            // to the FIT scale.
            Pfh = (Pfd / zeitStd) * Math.Pow(10, 9);
        }
    }
}
