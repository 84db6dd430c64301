/*
 * Checks FitCalc against hand-worked reliability figures for each bus type, with and without
 * switches, and checks SGSList's DD sum on its own.
 */
using FitWerteTest;
using Xunit;

namespace ScuTools.Tests
{
    // Expected figures are worked out by hand from the formulas in FitSGS_CPU, SGSList, PfFormula and Pf.
    public class FitCalcTests
    {
        private static FitCalc Calc(BusType bus, bool noSwitch, int cycles)
        {
            // The same SwitchValues object is passed for both channels, so both carry the same
            // number of S1 switching cycles.
            SwitchValues v = new SwitchValues { cycle_s1 = cycles };
            FitCalc fit = new FitCalc();
            fit.calculate(new[] { v, v }, bus, noSwitch);
            return fit;
        }

        [Fact]
        public void BusOnlyWithoutBusUsesScuFiguresAlone()
        {
            FitCalc fit = Calc(BusType.keinBus, true, 0);
            // MTTF in years from a rate in FIT is 1e9 hours divided by 8760 hours a year times the
            // total rate, here 1e9 / (8760 * 532.4995) ≈ 214.4.
            Assert.Equal(1e9 / (8760 * 532.499452054794), fit.Mttf, 9);
            Assert.Equal((1 + 513.895657534247) / 532.499452054794, fit.Dc, 12);
            Assert.Equal(0.0000405736568255665, fit.PfValues.SumPfd, 15);
            Assert.Equal(0.23158479928748, fit.PfValues.SumPfh, 12);
        }

        [Fact]
        public void BusOnlyWithSpbAddsTheSpbRatesAndPf()
        {
            FitCalc fit = Calc(BusType.SPB, true, 0);
            Assert.Equal(132.35141991367945, fit.Mttf, 9);
            Assert.Equal(0.9645550071030368, fit.Dc, 12);
            Assert.Equal(0.0000405736568255665 + 0.0000332649908110387, fit.PfValues.SumPfd, 15);
            Assert.Equal(0.23158479928748 + 0.189868669012778, fit.PfValues.SumPfh, 12);
        }

        [Fact]
        public void OneSwitchOnBothChannelsWithSpn()
        {
            // 1000 cycles: LambdaD = 1e9 / (159000 * 8760) / 2 per channel, DC of the switch 99 %.
            FitCalc fit = Calc(BusType.SPN, false, 1000);
            Assert.Equal(100.35240847431425, fit.Mttf, 9);
            Assert.Equal(0.9640611003028472, fit.Dc, 12);
            Assert.Equal(0.00010710047751035888, fit.PfValues.SumPfd, 15);
            Assert.Equal(0.6113040954335555, fit.PfValues.SumPfh, 10);
        }

        [Fact]
        public void ZeroCyclesLeaveOnlyTheChannelBaseRates()
        {
            FitCalc withSwitchModule = Calc(BusType.keinBus, false, 0);
            // Channel bases: D 126.81 + 125.91, DD 121.014 + 120.204 (+ bus 1 + 2 % common cause).
            double d = 126.81 + 125.91 + 532.499452054794;
            // 241.218 is the sum of the two DD bases (121.014 + 120.204), and 2 % of half of it
            // adds 2.412. That gives dd ≈ 758.53 against d ≈ 785.22, so DC ≈ 0.966.
            double dd = 241.218 + 1 + 241.218 / 2 * 0.02 + 513.895657534247;
            Assert.Equal(1e9 / (8760 * d), withSwitchModule.Mttf, 9);
            Assert.Equal(dd / d, withSwitchModule.Dc, 12);
        }

        [Fact]
        public void DdSumAddsTheBusDdRateNotTheBusTotal()
        {
            SGSList list = new SGSList { DBus = 5, DdBus = 2 };
            list.calculate();
            // DBus is 5 and DdBus is 2, so a sum of 2 shows that only DdBus is counted.
            Assert.Equal(2, list.DdSum);
        }
    }
}
