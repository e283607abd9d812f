/*
 * Supplies T-SQL scripts as static string properties for tracking the current month: a control
 * table, a stored procedure that records the month, a function that looks up a correlative's type,
 * and two queries. Nothing runs here; callers execute the strings, and the order matters. The
 * control table must exist before the procedure runs. The procedure and the function must be
 * dropped before they are created again, and each DROP fails if its object is missing, since
 * neither script checks for existence. MO_USUARI_correl must exist before the function or the
 * correlative query is used.
 */
namespace GarnoVio.SimplitPOS.Query
{
    /// <summary>
    /// TA_SP_UP_Exist_Sp keeps at most one row in the control table. It reads mes_actual from the
    /// UP_MOD row whose TipoModulo is 'SO' and inserts that month with GETDATE() when the table is
    /// empty. When the stored month differs, it deletes every row and inserts the new one: stored
    /// 'M1' with current 'M2' leaves one row holding 'M2', while equal months leave the row and its
    /// date untouched. A NULL month makes the &lt;&gt; test unknown, so nothing changes. Two rows
    /// would make the scalar subquery raise an error, and Codigo is never set.
    /// </summary>
    public class InitCurrentMonth
    {
        public InitCurrentMonth()
        {
        }

        #region SP y FN para distinguir entre mes actual y mes anterior

        /// <summary>
        /// Script para eliminar el SP que valida si existe actual
        /// </summary>
        public static string DeleteSPUpExistSP => @"
            DROP PROCEDURE [dbo].[TA_SP_UP_Exist_Sp]
            ";

        /// <summary>
        /// Script para crear el SP que valida si existe actual
        /// </summary>
        public static string CreateSPUpExistSP => @"
            CREATE PROCEDURE [dbo].[TA_SP_UP_Exist_Sp]                                                                                                                                                                                                                                                                                                                  
            AS                                                                                                                                                                                                                                                                                                                                                          
            DECLARE @MesActual VARCHAR(10)                                                                                                                                                                                                                                                                                                                              
            DECLARE @RegistroExiste INT   

            SET @MesActual = (SELECT mes_actual FROM UP_MOD WHERE TipoModulo = 'SO')                                                                                                                                                                                                                                             
            SET @RegistroExiste = (SELECT COUNT(*) FROM ta_sp_exist_sp)                                                                                                                                                                                                                                                                                                 
            IF(@RegistroExiste = 0)BEGIN                                                                                                                                                                                                                                                                                                                                
                INSERT INTO ta_sp_exist_sp(MesActual,FechaUltimaVerificacion)                                                                                                                                                                                                                                                                                           
                VALUES (@MesActual,GETDATE())                                                                                                                                                                                                                                                                                                                       
            END ELSE IF (@MesActual <> (SELECT MesActual FROM ta_sp_exist_sp)) BEGIN                                                                                                                                                                                                                                                                                    
                DELETE ta_sp_exist_sp                                                                                                                                                                                                                                                                                                                               
                INSERT INTO ta_sp_exist_sp(MesActual,FechaUltimaVerificacion)                                                                                                                                                                                                                                                                                           
                VALUES (@MesActual,GETDATE())                                                                                                                                                                                                                                                                                                                       
            END 
            ";

        /// <summary>
        /// Script para crear la tabla de control de mes actual
        /// </summary>
        public static string CreateTableSpExist => @"
            IF NOT EXISTS (SELECT 1 FROM sysobjects WHERE TYPE = 'U' AND NAME='TA_SP_EXIST_SP') 
            BEGIN 
            CREATE TABLE [dbo].TA_SP_EXIST_SP
                (
	                Codigo [VARCHAR](50),
	                MesActual [VARCHAR](10), 
	                FechaUltimaVerificacion [DATETIME]
                ) ON [PRIMARY]
            END
            ";

        /// <summary>
        /// Script para crear la función que valida el tipo de factura con CM
        /// </summary>
        public static string CreateFunctionFnGetTipoFacCM => @"
            CREATE FUNCTION [dbo].[fn_GetTipoFacCM]
            (	
	            @Codigo VARCHAR(15)
            )
            RETURNS VARCHAR(20)
            AS

            BEGIN
            RETURN (SELECT Tipo FROM MO_USUARI_correl WHERE Codigo = @Codigo)
            END
            ";

        /// <summary>
        /// Script para borrar la función que valida el tipo de factura con CM
        /// </summary>
        public static string DeleteFunctionFnGetTipoFacCM => @"
            DROP FUNCTION [dbo].[fn_GetTipoFacCM]
            ";

        /// <summary>
        /// Script para obtener el correlativo desde MO_USUARI_correl para el mes actual
        /// </summary>
        public static string CreateCorrelForCurrentMonth => @"
            SELECT 
	            [Codigo]
	            ,[Correlativo] 
	            ,[CaiSerie]
	            ,[CaiRangoG]
	            ,[CaiRangoR]
	            ,[CaiRangoA]
	            ,[FechaActivacion]
	            ,[UltimoUso] FROM MO_USUARI_correl WHERE Codigo = @Codigo
            ";

        /// <summary>
        /// Script para obtener la transacción con pago en divisas sin Tarjeta de Debito del mes actual
        /// </summary>
        public static string CreateTaSpAuditCurrentMonthTran => @"
            SELECT Numero, Fecha, Oficina, B.CWTTransactionID, Monto 
            FROM TA_SP_Audit_CM A LEFT JOIN TaMovimientosDetalleTranDebitoTarjeta B
	            ON Pago = IdPago WHERE IdTipoPago = 'D'
            AND ((SELECT Count(*) FROM TA_SP_Audit_CM) = 0
	            OR NOT EXISTS(SELECT T1.TransactionID FROM TaBancosTransaccionesDebitoTarjeta T1 WHERE T1.CWTTransactionID = B.CWTTransactionID))
        ";
        #endregion
    }
}
