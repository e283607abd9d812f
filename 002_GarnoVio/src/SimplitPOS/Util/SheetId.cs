namespace GarnoVio.SimplitPOS.Util
{
    /// <summary>
    /// Wraps a sheet id as a string so it can travel as a one-field object.
    /// </summary>
    public class SheetId
    {
        public string id { get; set; }
    }
}
