using System;
using SQLite;

namespace GarnoVio.Project.Model
{
    /// <summary>
    /// Clase que permite extraer información de cierres X y Z según el fichero de configuración
    /// </summary>
    [SQLite.Table("TExtractZ_OffLine_Model")]
    public class TExtractZ_OffLine_Model
    {
        /// <summary>
        /// Strings start empty rather than null and IsSync starts false, so a new extract is stored
        /// as not yet uploaded and no text column is null.
        /// </summary>
        public TExtractZ_OffLine_Model()
        {
            // SQLite-net assigns the auto-increment key on insert and writes it back into Id.
            Id = Const.cInt0;
            // Local time, not UTC, so stored dates follow the station's clock.
            DateRecords = DateTime.Now;
            StationId = "";
            Model = "";
            NAH = "";
            LastZ = Const.cInt0;
            Json = "";
            // Rows are written with IsSync false. The upload step is expected to set it once the
            // extract reaches the cloud.
            IsSync = false;
        }


        [NotNull]
        [Column("Id"), PrimaryKey, AutoIncrement]
        public long Id { get; set; }

        /// <summary>
        /// Single-column index on the record date. Model and NAH share a separate two-column index
        /// with Model first, so a filter on NAH alone cannot use that index.
        /// </summary>
        [Column("DateRecords"), Indexed(Name = "Idx_TExtractZ_OffLine_Model_DateRecords", Order = 1)]
        public DateTime DateRecords { get; set; }

        /// <summary>
        /// Station de la caja en el fichero de configuración
        /// </summary>
        [Column("StationId")]
        public string StationId { get; set; }

        /// <summary>
        /// Modelo de la impresora fiscal
        /// </summary>
        [Column("Model"), Indexed(Name = "Idx_TExtractZ_OffLine_Model_Model_NAH", Order = 1)]
        public string Model { get; set; }

        /// <summary>
        /// Número de Afiliación Fiscal
        /// </summary>
        [Column("NAH"), Indexed(Name = "Idx_TExtractZ_OffLine_Model_Model_NAH", Order = 2)]
        public string NAH { get; set; }

        /// <summary>
        /// Último número de cierre X o Z obtenido
        /// </summary>
        [Column("LastZ")]
        public int LastZ { get; set; }

        [Column("Json")]
        public string Json { get; set; }

        /// <summary>
        /// Fijar si ya se Subió a la Nube
        /// </summary>
        [Column("IsSync")]
        public bool IsSync { get; set; }

        ~TExtractZ_OffLine_Model()
        {
        }
    }

    /// <summary>
    /// Clase que permite registrar en la nube los datos de los cierres X y Z
    /// </summary>
    public class TPostExtractZ_Model
    {
        #region Constructor
        public TPostExtractZ_Model()
        {
            stationId = "";
            offLine = false;
            numZ = Const.cInt0;
            // Created here so callers can fill the extract's fields without a null check.
            extractZ = new TExtractZ_OffLine_Model();
        }
        #endregion

        /// <summary>
        /// Station que servirá de filtro
        /// </summary>
        public string stationId { get; set; }

        /// <summary>
        /// Indica si está trabajando OffLine
        /// </summary>
        public bool offLine { get; set; }

        /// <summary>
        /// Indica el número de cierre
        /// </summary>
        public int numZ { get; set; }

        /// <summary>
        /// Tabla de extracción sincronizada a la Nube
        /// </summary>
        public TExtractZ_OffLine_Model extractZ { get; set; }

        ~TPostExtractZ_Model()
        {
        }
    }

    /// <summary>
    /// The constructor sets nothing, so unset counters and totals keep their type default and unset
    /// dates are DateTime.MinValue.
    /// </summary>
    public class TReportZ_Model
    {
        #region Constructor
        public TReportZ_Model()
        {
        }
        #endregion

        public int NumberOfLastZReport { get; set; }
        public double ReducedRateTaxDebit { get; set; }
        public double ReducedRateDebit { get; set; }
        public double GeneralRateTaxDebit { get; set; }
        public double GeneralRateDebit { get; set; }
        public double FreeTaxDebit { get; set; }
        public int NumberOfLastNonFiscal { get; set; }
        public int NumberOfLastDebitNote { get; set; }
        public int NumberOfLastCreditNote { get; set; }
        public double AdditionalRateTaxDevolution { get; set; }
        public double AdditionalRateDevolution { get; set; }
        public double ReducedRateTaxDevolution { get; set; }
        public double ReducedRateDevolution { get; set; }
        public double GeneralRateTaxDevolution { get; set; }
        public double GeneralRateDevolution { get; set; }
        public double FreeTaxDevolution { get; set; }
        public double AdditionalRate3Tax { get; set; }
        public double AdditionalRate3Sale { get; set; }
        public double ReducedRate2Tax { get; set; }
        public double ReducedRate2Sale { get; set; }
        public double GeneralRate1Tax { get; set; }
        public double GeneralRate1Sale { get; set; }
        public double FreeSalesTax { get; set; }
        public DateTime LastInvoiceDate { get; set; }
        public int NumberOfLastInvoice { get; set; }
        public DateTime ZReportDate { get; set; }
        public double AdditionalRateDebit { get; set; }
        public double AdditionalRateTaxDebit { get; set; }
        /// <summary>
        /// Only the IGTF fields take Const.cDouble0 at construction; every other total keeps the
        /// type default.
        /// </summary>
        public double IgtfRateSales { get; set; } = Const.cDouble0;
        public double IgtfRateDevolution { get; set; } = Const.cDouble0;
        public double IgtfRateTaxSales { get; set; } = Const.cDouble0;
        public double IgtfRateTaxDevolution { get; set; } = Const.cDouble0;

        ~TReportZ_Model()
        {
        }
    }
}
