/*
 * Provides, as a static string, a T-SQL transaction that empties TA_SP_ItemDelete and inserts one
 * format row for the ta_log_tiket_delete_add_item table.
 */
using GarnoVio.SimplitPOS.Model;

namespace GarnoVio.SimplitPOS.Query
{
    public class InitItemDelete
    {
        public InitItemDelete()
        {
        }

        /// <summary>
        /// The INSERT lists no columns, so the nine selected values must follow the table's column
        /// order, ending with the semicolon-separated placeholder template; a rerun leaves the same
        /// single row.
        /// </summary>
        public static string TranCreate_TaSpItemDelete =>
            #region Script
            @"BEGIN TRAN 
                DELETE [dbo].[TA_SP_ItemDelete]

                INSERT INTO [dbo].[TA_SP_ItemDelete] 
                SELECT 
				'POSSIMPLIT_DELETEADDPROD' as FormatName,
				'ta_log_tiket_delete_add_item' as [TableName],
				10 as SizeMaxCharField,
				1 EnLinea,
				null Separador_min,
				null Separador_mayusculas,
				'ES' Idioma,
				'DATE' FormatoFecha,'{NumeroTiket};{DATE};{IdFactura};{TipoComprob};{NumeroDocumento};{NumeroControl};{TipoOperacion};{Codigo_Producto};{Descripcion_Producto};{Cantidad};{Factor_unidad};{Categoria};{Precio};{Precio_con_iva};{Factor_Iva};{Ubicacion};{ValorDescuento};{TipoDescuento};{ValorRecargo};{TipoRecargo}'
                COMMIT TRAN
            ";
        #endregion
    }
}
