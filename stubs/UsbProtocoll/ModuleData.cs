// Part of the UsbProtocoll stand-in (see SimulatedScu.cs): the parameter blocks of the
// sub-modules, the controller's clock and the protocol's number helpers.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using DataStructSetLib;

namespace UsbProtocoll
{
    /// <summary>
    /// One switch of a position switch module as the protocol carries it: position pairs and the
    /// error output as ErrAusgangUeberlagert.
    /// </summary>
    public class PossitionSwitchData
    {
        public List<double[]> Possition = new List<double[]>();
        public bool Invert;
        public int ErrAusgangUeberlagert;
        public int SpeedLimitWarning;
        public double SpeedLimitH;
        public double SpeedLimitP;

        internal static PossitionSwitchData FromSwitch(PosSwitchListStruct sw)
        {
            return new PossitionSwitchData
            {
                Possition = new List<double[]> { new[] { sw.p1.value, sw.p2.value }, new[] { sw.p3.value, sw.p4.value } },
                Invert = sw.invert,
                ErrAusgangUeberlagert = (int)(sw.isErrorOut ? DataStructSetLib.ErrAusgangUeberlagert.HighAktiv
                    : sw.isErrorOutOverWriten ? DataStructSetLib.ErrAusgangUeberlagert.Ueberlagert : DataStructSetLib.ErrAusgangUeberlagert.NichtUeberlagert),
                SpeedLimitWarning = sw.speedLimitWarning,
                SpeedLimitH = sw.speedLimitH,
                SpeedLimitP = sw.speedLimitP
            };
        }

        /// <summary>
        /// Stores switch switchNbr (from 1) of the module with the first entry's points and
        /// returns the smallest distance between the switch's adjacent points of pairCount pairs.
        /// </summary>
        public int WritePara(int moduleNbr, int switchNbr, bool isErrorOut, bool isErrorOutOverWriten, int pairCount, bool invert, List<PosSwitchListStruct> switches)
        {
            SimulatedScu scu = SimulatedScu.Current;
            scu.checkModule(moduleNbr);
            PosSwitchListStruct sw = switches[0];
            sw.isErrorOut = isErrorOut;
            sw.isErrorOutOverWriten = isErrorOutOverWriten;
            sw.invert = invert;
            List<PosSwitchListStruct> stored;
            if (!scu.PosSwitches.TryGetValue(moduleNbr, out stored))
            {
                stored = scu.PosSwitches[moduleNbr] = new List<PosSwitchListStruct>();
            }
            while (stored.Count < switchNbr)
            {
                stored.Add(new PosSwitchListStruct());
            }
            stored[switchNbr - 1] = sw;
            scu.Changed();
            double[] points = new[] { sw.p1.value, sw.p2.value, sw.p3.value, sw.p4.value }.Take(pairCount * 2).ToArray();
            return (int)Math.Round(points.Zip(points.Skip(1), (a, b) => Math.Abs(b - a)).Min());
        }
    }

    public class SgsOverspeedData
    {
        public void WriteOverspeedPara(int moduleNbr, OverSpeedStruct para)
        {
            SimulatedScu scu = SimulatedScu.Current;
            scu.checkModule(moduleNbr);
            para.switches = SimulatedScu.CopyRows(para.switches);
            scu.OverSpeeds[moduleNbr] = para;
            scu.Changed();
        }
    }

    public class SiposData
    {
        public double RdMaxSlip()
        {
            return SimulatedScu.Current.MaxSlip;
        }

        public void WrMaxSlip(double maxSlip)
        {
            SimulatedScu scu = SimulatedScu.Current;
            scu.MaxSlip = maxSlip;
            scu.Changed();
        }
    }

    public interface ISysTime
    {
        /// <summary>
        /// The controller's operating time.
        /// </summary>
        TimeSpan RdSysTime();
    }

    public class SysTime : ISysTime
    {
        TimeSpan ISysTime.RdSysTime()
        {
            return SimulatedScu.Current.OperatingTime;
        }

        /// <summary>
        /// Whole hours, then ":mm" and ":ss" as asked: 90 minutes with minutes give "1:30".
        /// </summary>
        public static string TimeSpanToString(TimeSpan time, bool withMinutes, bool withSeconds)
        {
            string text = ((long)time.TotalHours).ToString(CultureInfo.InvariantCulture);
            if (withMinutes)
            {
                text += ":" + time.Minutes.ToString("00");
            }
            if (withSeconds)
            {
                text += ":" + time.Seconds.ToString("00");
            }
            return text;
        }
    }

    /// <summary>
    /// A number split into the part before the comma (vk) and the digits after it (nk).
    /// </summary>
    public struct KommaValue
    {
        public int vk;
        public int nk;

        internal static double ToDouble(int vk, int nk, int decimals)
        {
            double fraction = nk / Math.Pow(10, decimals);
            return vk < 0 ? vk - fraction : vk + fraction;
        }
    }

    public class ParaIout
    {
        public double maxDreh;
        public int p1Vk, p1Nk, p2Vk, p2Nk;
        public bool stromausgangAktiviert;
        public int grenzUeberschreitung;
        public int betriebArt;
    }

    public class DataType
    {
        internal const byte ByteTrue = 0xAA;
        internal const byte ByteFalse = 0x55;

        /// <summary>
        /// Engineering notation: a mantissa from 1 to below 1000 and an exponent that is a multiple
        /// of 3, e.g. 12345 gives "12.345E3" and 0.00042 "420E-6"; exponent 0 is left out.
        /// </summary>
        public static string GetDoubleEng(double value)
        {
            if (value == 0 || double.IsNaN(value) || double.IsInfinity(value))
            {
                return value.ToString(CultureInfo.InvariantCulture);
            }
            int exponent = (int)Math.Floor(Math.Log10(Math.Abs(value)) / 3) * 3;
            double mantissa = Math.Round(value / Math.Pow(10, exponent), 9);
            if (Math.Abs(mantissa) >= 1000)
            {
                mantissa /= 1000;
                exponent += 3;
            }
            string text = mantissa.ToString("0.#########", CultureInfo.InvariantCulture);
            return exponent == 0 ? text : text + "E" + exponent;
        }

        /// <summary>
        /// Splits value at the comma with the given number of digits after it, rounded:
        /// 12.3456 with 3 gives vk 12, nk 346.
        /// </summary>
        public KommaValue StrKommaAusDouble(double value, int decimals)
        {
            long scale = (long)Math.Pow(10, decimals);
            long scaled = (long)Math.Round(Math.Abs(value) * scale);
            return new KommaValue { vk = (int)(Math.Sign(value) * (scaled / scale)), nk = (int)(scaled % scale) };
        }

        public byte BoolToByteAnswer(bool value)
        {
            return value ? ByteTrue : ByteFalse;
        }
    }
}
