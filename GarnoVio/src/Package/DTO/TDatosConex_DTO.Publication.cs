namespace GarnoVio.Package.DTO
{
    /// <summary>
    /// Publication settings of a key's connection data that the sale print flow reads (SalesDAL.Printing,
    /// TFuncSP.GetFilterValue by name). No key format carries them, so they keep their defaults
    /// until a caller sets them.
    /// </summary>
    public partial class TDatosConex_DTO
    {
        /// <summary>Whether the print flow writes its trace.</summary>
        public bool DOLOG_APLICA { get; set; }
        /// <summary>Whether the key is published to the spooler (the print flow runs only then).</summary>
        public bool DOPUBSKey { get; set; }
        /// <summary>Published key as "value!=hash".</summary>
        public string DOPUBKey { get; set; } = "";
        /// <summary>Whether a free-form sale also prints its non-fiscal format.</summary>
        public bool DOPUBInForm { get; set; }
        /// <summary>Alias of the key on the spooler database.</summary>
        public string DOKEY { get; set; } = "";
        /// <summary>Connection string of the operations database (TBL_InvoicesToSend).</summary>
        public string DOOPDB { get; set; } = "";
        /// <summary>Table of the published invoices (Id, TipoFac, NroDoc).</summary>
        public string DOPUBTbSafact { get; set; } = "";
        /// <summary>User of the published database.</summary>
        public string DOPUBUserDB { get; set; } = "";
        /// <summary>Encryption setting of the published database.</summary>
        public string DOPUBEncrypt { get; set; } = "";
    }
}
