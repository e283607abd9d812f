namespace GarnoVio.SimplitPOS.Model
{
    /// <summary>A serial of a document line kept apart until the document gets its number (AuxSPDAL).</summary>
    public class AuxSpModel
    {
        public string bOffice { get; set; }
        public string docType { get; set; }
        public string docId { get; set; }
        public int numLine { get; set; }
        public int numLineC { get; set; }
        public string item { get; set; }
        public string serial { get; set; }
        public decimal qty { get; set; }
        public int isDevol { get; set; }
    }
}
