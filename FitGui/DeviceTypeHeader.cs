namespace FitGui
{
    /// <summary>
    /// Device families in the order of the type combo box; NOTDEF until one is chosen.
    /// </summary>
    public enum DeviceTypeHeader
    {
        USC42 = 0,
        ERC40 = 1,
        UOC40 = 2,
        NOTDEF = -1
    }
}
