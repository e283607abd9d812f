/*
 * Defines a mutable record of identifiers, dates, decimal amounts, note lines and nested
 * collections, made only of auto-properties with no logic. The constructor sets nothing, so
 * reference members start null, numeric members zero and DateTime members at default(DateTime)
 * until a caller assigns them.
 */
using System;
using System.Collections.Generic;

namespace GarnoVio.Spooler.DTO.FE.CO
{
    public class SAFACT
    {
        /// <summary>
        /// Leaves every property at its type default, so ITEMFAC and TAXES stay null and callers
        /// must assign lists before adding entries.
        /// </summary>
        public SAFACT()
        {
        }

        public string TipoFac { get; set; }
        
        public string Tipo { get; set; }
        
        public string NumeroD { get; set; }
        
        /// <summary>
        /// When unassigned, this holds default(DateTime) rather than null, because DateTime is a
        /// non-nullable value type.
        /// </summary>
        public DateTime FechaE { get; set; }
        
        public string ID3 { get; set; }
        
        public string Descrip { get; set; }
        
        public string Direc1 { get; set; }
        
        public string Direc2 { get; set; }
        
        public string Telef { get; set; }
        
        public string NumeroR { get; set; }
        
        public decimal MtoTotal { get; set; }
        
        public string V { get; set; }
        
        public string CodUsua { get; set; }
        
        public string CodVend { get; set; }
        
        /// <summary>
        /// These decimal amounts default to zero, and nothing in this class checks that they add up
        /// to MtoTotal or any other total.
        /// </summary>
        public decimal CancelE { get; set; }
        
        public decimal CancelT { get; set; }
        
        public decimal CancelC { get; set; }
        
        public decimal CancelI { get; set; }
        
        public decimal CancelA { get; set; }
        
        public decimal Contado { get; set; }
        
        public decimal Credito { get; set; }
        
        public string DescripExt { get; set; }
        
        public decimal Descuentos { get; set; }
        
        public decimal Monto { get; set; }
        
        public decimal TGravable { get; set; }
        
        public decimal TExento { get; set; }
        
        public decimal MontoImp { get; set; }
        
        public decimal RetenIVA { get; set; }
        
        /// <summary>
        /// The ten note lines are separate string properties rather than a collection, so each one
        /// is read and set by its own name.
        /// </summary>
        public string Notas1 { get; set; }
        
        public string Notas2 { get; set; }
        
        public string Notas3 { get; set; }
        
        public string Notas4 { get; set; }
        
        public string Notas5 { get; set; }
        
        public string Notas6 { get; set; }
        
        public string Notas7 { get; set; }

        public string Notas8 { get; set; }
        
        public string Notas9 { get; set; }
        
        public string Notas10 { get; set; }

        public DateTime FechaV { get; set; }
        
        public List<ITEMFAC> ITEMFAC { get; set; }
        
        /// <summary>
        /// IPAVTA and SERIALES are untyped object arrays, so their elements are not checked the way
        /// the ITEMFAC and TAX lists are.
        /// </summary>
        public object[] IPAVTA { get; set; }
        
        public object[] SERIALES { get; set; }
        
        public List<TAX> TAXES { get; set; }

        public Correlsis Correlsis { get; set; }
        
        public Opconf oPConf { get; set; }
        
        public Ipagdesc iPagDesc { get; set; }
        
        public DevDet DevDet { get; set; }
        
        public int TipoCli { get; set; }
        
        public string Email { get; set; }

        public string DescVend { get; set; }

        public int NroUnico { get; set; }
        
        public Osacliecol oSACLIECol { get; set; }
        
        /// <summary>
        /// Typed as object, so any value, including null, can be stored, and readers must cast it
        /// before use.
        /// </summary>
        public object lRetenciones { get; set; }
        
        public string CodClie { get; set; }

        public string sError { get; set; }
        
        public object lCMD { get; set; }
        
        public object Flags { get; set; }

        public string CodSucu { get; set; }

        /// <summary>
        /// The finalizer body is empty, so finalizing an instance performs no cleanup.
        /// </summary>
        ~SAFACT()
        {
        }
    }
}
