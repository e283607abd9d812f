namespace GarnoVio.SimplitPOS.Util
{
    /// <summary>
    /// Wraps a sheet id as a string so it can travel as a one-field object.
    /// </summary>
    public class SheetId
    {
        public string id { get; set; }

        /// <summary>
        /// Sheet id that stands for every sheet of the branch: DELETE api/Sheet with this id clears
        /// them all (SheetQuery.DeleteSheet) and answers Message.DeleteSheetAll.
        /// </summary>
        public const string SHEET_REGISTERTERMINAL = "REGISTERTERMINAL";
    }
}
