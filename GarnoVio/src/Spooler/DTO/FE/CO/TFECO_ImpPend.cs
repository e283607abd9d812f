/*
 * Maps one SQLite table row through sqlite-net attributes, holding a document's identity, a JSON
 * payload, customer data, an amount, a counter and a registration time.
 */
using System;
using SQLite;

namespace GarnoVio.Spooler.DTO.FE.CO
{
    [Table("TFECO_ImpPend")]
    public class TFECO_ImpPend
    {
        [Column("Id"), PrimaryKey, AutoIncrement, NotNull]
        public long Id { get; set; }
        [Column("Opcion")]
        public Int16 Opcion { get; set; }
        [Column("NroUnico")]
        public long NroUnico { get; set; }
        /// <summary>
        /// NumeroD, TipoFac and CodSucu form one unique index, so inserting a second row with the
        /// same three values raises a constraint error.
        /// </summary>
        [Column("NumeroD")]
        [Indexed(Name = "Idx_TFECO_ImpPend_NumeroD_TipoFac_CodSucu", Unique = true, Order = 1)]
        public string NumeroD { get; set; }
        [Column("TipoFac")]
        [Indexed(Name = "Idx_TFECO_ImpPend_NumeroD_TipoFac_CodSucu", Unique = true, Order = 2)]
        public string TipoFac { get; set; }
        [Column("CodSucu")]
        [Indexed(Name = "Idx_TFECO_ImpPend_NumeroD_TipoFac_CodSucu", Unique = true, Order = 3)]
        public string CodSucu { get; set; }
        [Column("Json")]
        public string Json { get; set; }
        [Column("Codigo")]
        public int Codigo { get; set; }
        [Column("Cufe")]
        public string Cufe { get; set; }
        [Column("CodClie")]
        public string CodClie { get; set; }
        [Column("Cliente")]
        public string Cliente { get; set; }
        [Column("Monto")]
        public decimal Monto { get; set; }
        /// <summary>
        /// Starts at the value the constants helper returns, not at zero.
        /// </summary>
        [Column("Contador")]
        public int Contador { get; set; } = Obfuscation.Constants.GetInt32(32472);
        [Column("FechaReg")]
        public DateTime FechaReg { get; set; } = DateTime.Now;

        /// <summary>
        /// Stamps local time at construction, so a row built earlier and inserted later keeps the
        /// time it was built.
        /// </summary>
        public TFECO_ImpPend()
        {
            FechaReg = DateTime.Now;
        }
    }
}
