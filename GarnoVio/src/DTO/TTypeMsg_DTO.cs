namespace GarnoVio.DTO
{
    /// <summary>
    /// How a message is shown to the user; the SiTef flow sends it as the error type of its status.
    /// </summary>
    public enum TTypeMsg_DTO : byte { INFO = 0, CONFIRM = 1, ALERT = 2, CRITICAL = 3 }
}
