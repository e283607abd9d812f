namespace GarnoVio.Project
{
    /// <summary>
    /// Control characters of the serial-port commands (scale configuration).
    /// </summary>
    public static class THelperCom
    {
        /// <summary>Carriage return, written where a command holds "/r".</summary>
        public const char CHR_13 = (char)13;
    }
}
