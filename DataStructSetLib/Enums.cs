namespace DataStructSetLib
{
    /// <summary>
    /// Module type numbers as the controller reports them. The names the modules set for
    /// themselves (PosSwitch, OverSpeedSw, SSI, ModulProfiBus) stand for the number of the group
    /// that ModuleConverter rebuilds them from; bus variants lie 64 above their base type.
    /// </summary>
    public enum ModuleType
    {
        NA = 0,
        scuMaster = 1,
        sos_Master = 2,
        sos_sil2_Master = 3,
        sgs_Master = 4,
        ps_Master = 5,
        ps_sil2_Master = 6,
        whs_Master = 7,
        profiSafeSrc = 8,
        ssi = 9,
        sos_sgs_multi = 10,
        sos_sgs_sil2_multi = 11,
        ps_whs_multi = 12,
        pos_multi = 13,
        SIPOS = 14,
        ModulProfiNet = 15,
        PosSwitchFl = 16,
        PosSwitchFlSIL = 17,
        PosSwitchSIL_enDat = 18,
        PosSwitchFlSIL_enDat = 19,
        OverSpeedSwFl = 20,
        OverSpeedSwFlSIL = 21,
        OverSpeedSwSIL_enDat = 22,
        OverSpeedSwFlSIL_enDat = 23,

        scuMaster_Bus = scuMaster + 64,
        sos_Master_Bus = sos_Master + 64,
        sos_sil2_Master_Bus = sos_sil2_Master + 64,
        sgs_Master_Bus = sgs_Master + 64,
        ps_Master_Bus = ps_Master + 64,
        ps_sil2_Master_Bus = ps_sil2_Master + 64,
        whs_Master_Bus = whs_Master + 64,
        sos_sgs_multi_Bus = sos_sgs_multi + 64,
        sos_sgs_sil2_multi_Bus = sos_sgs_sil2_multi + 64,
        ps_whs_multi_Bus = ps_whs_multi + 64,
        pos_multi_Bus = pos_multi + 64,

        PosSwitch = ps_Master,
        PosSwitchSIL = ps_sil2_Master,
        OverSpeedSw = sos_Master,
        OverSpeedSwSIL = sos_sil2_Master,
        SSI = ssi,
        ModulProfiBus = profiSafeSrc
    }

    /// <summary>
    /// Controller variants; the last two have the safe interface.
    /// </summary>
    public enum DeviceTypeHeader
    {
        NOTDEF = 0,
        UsSlimKompakt = 1,
        ProfiSafe = 2
    }

    public enum SwitchStatus
    {
        not_activated = 0,
        activated = 1
    }

    public enum DriveSelect
    {
        driveDreh = 0,
        drivePosGeber = 1
    }

    public enum ViewModi
    {
        enableBasicSettings = 0,
        enableOptions = 1
    }

    public enum OptSelect
    {
        optimizeAll = 0
    }

    /// <summary>
    /// Pulses per revolution of the incremental output.
    /// </summary>
    public enum ImpulsSelect
    {
        imp256 = 256,
        imp512 = 512,
        imp1024 = 1024
    }

    /// <summary>
    /// How the error output overlays a switch output (device encoding).
    /// </summary>
    public enum ErrAusgangUeberlagert
    {
        NichtUeberlagert = 0,
        HighAktiv = 1,
        Ueberlagert = 2
    }

    /// <summary>
    /// Operating mode of the master: 2 position, 3 speed, 4 flow.
    /// </summary>
    public enum Betriebsart
    {
        position = 2,
        geschwindigkeit = 3,
        flow = 4
    }
}
