/*
 * Data-access class, built on TBaseProyectDAL, that builds a SQL text query fetching every column
 * of article rows in AmbSAINTArtsCA by their CodInv code.
 */
using System;
using System.ComponentModel.DataAnnotations;
using GarnoVio.Package.DAL;

namespace GarnoVio.SimplitPOS.Controllers
{
    public partial class SalesSAINTDAL : TBaseProyectDAL
    {
        private string sInventoryAffectingTxTable = "AmbSAINTTxAfectaInventario";
        
        public SalesSAINTDAL()
            : base()
        {
        }

        public SalesSAINTDAL(string sKey)
            : base(sKey)
        {
        }
        
        private string GetArticleByCodeQuery(string sCodInv)
        {
            // Single quotes are doubled, so O'Neil becomes 'O''Neil'; a null code concatenates as
            // empty, giving CodInv = ''.
            return "SELECT *FROM AmbSAINTArtsCA WHERE CodInv = '" + sCodInv?.Replace("'", "''") + "'";
        }
    }
}
