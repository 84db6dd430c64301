// Part of the UsbProtocoll stand-in (see SimulatedScu.cs): the master's data as the protocol
// reads it from, and writes it to, the simulated controller.
using System.Reflection;
using DataStructSetLib;

namespace UsbProtocoll
{
    public class ScuMasterData
    {
        public string ArtikelCode { get; set; }
        public string MaschNr { get; set; }
        public string Cpu1VersNr { get; set; }
        public string Cpu2VersNr { get; set; }
        public ushort Typ { get; set; }
        public int Exponent { get; set; }
        public string UserBeZeichnung { get; set; }
        public ushort Betriebsart { get; set; }
        public int KalibCalulationMethode { get; set; }
        public SgsGrenzwerte SgsGrenzwert { get; set; }
        public ScuSpeed ScuSpeedValues { get; set; }
        public double ObereSysGrenze { get; set; }
        public double UntereSysGrenze { get; set; }
        public double UntererKalibPunkt { get; set; }
        public double ObererKalibPunkt { get; set; }
        public SingleValueDouble Faktor { get; set; }
        public int FaktorExponent { get; set; }
        public int Kalib1Pressed { get; set; }
        public int Kalib2Pressed { get; set; }
        public bool KalibrationOk { get; set; }
        public string Einheit { get; set; }
        public double Hysterese { get; set; }
        public double NMax { get; set; }
        public bool PosSpeedEnable { get; set; }
        public uint InkrementImpuls { get; set; }
        public bool IoEnabled { get; set; }
        public double StromPos1 { get; set; }
        public double StromPos2 { get; set; }
        public bool IoVerhaltenGrenzUeber { get; set; }
        public bool PresetEnable { get; set; }
        public double PresetValue { get; set; }
        public ResetValues ResetSettings { get; set; }
        public ScuRessolution Ressolution { get; set; }
        public ParaInput InputData { get; set; }
        public ParaOutput OutputData { get; set; }

        private static ScuMasterData device()
        {
            SimulatedScu scu = SimulatedScu.Current;
            scu.Changed();
            return scu.Master;
        }

        /// <summary>
        /// Reads every value of the master from the controller.
        /// </summary>
        public void ReadMasterData(bool isLwlBase)
        {
            ScuMasterData stored = SimulatedScu.Current.Master;
            foreach (PropertyInfo property in typeof(ScuMasterData).GetProperties())
            {
                property.SetValue(this, property.GetValue(stored));
            }
        }

        public string RdChangedDate()
        {
            return SimulatedScu.Current.ChangedDate;
        }

        public void WrUserParaBasicPos(double untereSysGrenze, double obereSysGrenze, double presetValue, double faktor, string einheit, Betriebsart betriebsart)
        {
            ScuMasterData stored = device();
            stored.UntereSysGrenze = untereSysGrenze;
            stored.ObereSysGrenze = obereSysGrenze;
            stored.PresetValue = presetValue;
            stored.Faktor = new SingleValueDouble(faktor);
            stored.Einheit = einheit;
            stored.Betriebsart = (ushort)betriebsart;
        }

        /// <summary>
        /// Writes the speed mode's basic settings held in this object.
        /// </summary>
        public void WrUserParaBasicSpeed()
        {
            ScuMasterData stored = device();
            stored.UntereSysGrenze = UntereSysGrenze;
            stored.ObereSysGrenze = ObereSysGrenze;
            stored.UntererKalibPunkt = UntererKalibPunkt;
            stored.ObererKalibPunkt = ObererKalibPunkt;
            stored.Hysterese = Hysterese;
            stored.NMax = NMax;
            stored.Einheit = Einheit;
            stored.Faktor = Faktor;
            stored.FaktorExponent = FaktorExponent;
        }

        public void WrUserParaIout(ParaIout para)
        {
            ScuMasterData stored = device();
            stored.NMax = para.maxDreh;
            stored.StromPos1 = KommaValue.ToDouble(para.p1Vk, para.p1Nk, 3);
            stored.StromPos2 = KommaValue.ToDouble(para.p2Vk, para.p2Nk, 3);
            stored.IoEnabled = para.stromausgangAktiviert;
            stored.IoVerhaltenGrenzUeber = para.grenzUeberschreitung == 1;
            stored.PosSpeedEnable = para.betriebArt == 1;
        }

        /// <summary>
        /// enable is 0xAA (on) or 0x55 (off).
        /// </summary>
        public void WrUserParaPreset(byte enable, double presetValue)
        {
            ScuMasterData stored = device();
            stored.PresetEnable = enable == DataType.ByteTrue;
            stored.PresetValue = presetValue;
        }

        public void WrUserParaReset(bool resetOverResetIn, bool resetOverPowerIn)
        {
            device().ResetSettings = new ResetValues { resetOverResetIn = resetOverResetIn, resetOverPowerIn = resetOverPowerIn };
        }

        public void WrUserParaFG(uint inkrementImpuls)
        {
            device().InkrementImpuls = inkrementImpuls;
        }

        public void WrUserParaInput(byte resetAktiv, byte presetAktiv, byte highActive, int inputTi)
        {
            device().InputData = new ParaInput { resetAktiv = resetAktiv == DataType.ByteTrue, presetAktiv = presetAktiv == DataType.ByteTrue, highActive = highActive == DataType.ByteTrue, inputTi = inputTi };
        }

        public void WrUserParaOutput(byte out1, byte out2, int outTo, int outT)
        {
            device().OutputData = new ParaOutput { outTo = outTo, outT = outT };
        }

        public void WrUserParaName(string name)
        {
            device().UserBeZeichnung = name;
        }
    }
}
