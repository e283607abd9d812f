/*
 * Holds scripts for the advanced-option and CLR configuration tables, a table of stored query
 * text, and the lot-history table GARNOVIO_HISTORICO_LOTE with its delete, insert and trigger. The
 * trigger script adds a DELETE trigger on SALOTEHIST that copies deleted lot rows into the history
 * table. The history table, SALOTEHIST and RENART must therefore exist before it runs. The delete
 * and insert statements keep @ parameters for the caller to bind.
 */
using System.Linq;
using System.Data.SqlClient;
using GarnoVio.Package;
using Newtonsoft.Json;
using System.Linq.Expressions;

namespace GarnoVio.SimplitPOS.Query
{
    public static class InitLot
    {
        /// <summary>
        /// Has no key, so the same option code may appear with several query and variable codes.
        /// VALUE_VARIABLE is nvarchar, unlike the other columns.
        /// </summary>
        public static string TranCreate_ConfigAdvanceOption
        {
            get
            {
                return @"
                        CREATE TABLE [dbo].[ConfigAdvanceOption](
	                        [CODE_CNFGADVA] [varchar](15) NOT NULL,
	                        [CODE_IDQUERYSCLR] [varchar](10) NOT NULL,
	                        [CODE_IDVARIABLE] [varchar](10) NOT NULL,
	                        [VALUE_VARIABLE] [nvarchar](15) NULL,
	                        [CODE_CNFGADVB] [varchar](15) NULL
                        ) ON [PRIMARY]";
            }
        }

        
        /// <summary>
        /// Has no key, and CODE_SERVER and TYPE_SERVER may be NULL.
        /// </summary>
        public static string TranCreate_ConfigClr
        {
            get
            {
                return @"
                    CREATE TABLE [dbo].[ConfigClr](
	                    [CODE_CONFIGCLR] [varchar](10) NOT NULL,
	                    [CODE_IDQUERYSCLR] [varchar](10) NOT NULL,
	                    [CODE_SERVER] [varchar](10) NULL,
	                    [TYPE_SERVER] [int] NULL
                    ) ON [PRIMARY]";
            }
        } 

        /// <summary>
        /// Creates GarnoVio_Querys, which stores query text in a varchar(max) column. The table has
        /// no key, so a query code may repeat.
        /// </summary>
        public static string TranCreate_GarnoVio_Querys
        {
            get 
            {
                return @"
                    CREATE TABLE [dbo].[GarnoVio_Querys](
	                    [CODE_IDQUERYSCLR] [varchar](10) NOT NULL,
	                    [TypeServer] [int] NULL,
	                    [TypeOption] [int] NULL,
	                    [DB_CODE_IDQUERYSCLR] [varchar](10) NULL,
	                    [QUERY_CODE_IDQUERYSCLR] [varchar](max) NULL,
	                    [TABLE_CODE_IDQUERYSCLR] [varchar](30) NULL,
	                    [FIELD_CODE_IDQUERYSCLR] [varchar](60) NULL,
	                    [TYPE_GROUP_CODE_IDQUERYSCLR] [int] NULL,
	                    [FIELD_MASTER_CODE_IDQUERYSCLR] [varchar](60) NULL,
	                    [PK_TABLE_CODE_IDQUERYSCLR] [varchar](60) NULL
                    ) ON [PRIMARY]";
            }
        }

        /// <summary>
        /// Creates GARNOVIO_HISTORICO_LOTE. CODSUCU, ESTACION, CODIGO, TIPO_TRANSFER and
        /// TIPO_IMPRESION are NOT NULL, so every insert must supply them.
        /// </summary>
        public static string Tran_GarnoVio_Historico_Lote
        {
            get
            {
                return @"
                    CREATE TABLE [dbo].[GARNOVIO_HISTORICO_LOTE](
	                    [CODSUCU] [varchar](15) NOT NULL,
	                    [RENCODI] [varchar](100) NULL,
	                    [CODEMPRESA] [varchar](15) NULL,
	                    [ESTACION] [varchar](20) NOT NULL,
	                    [CODIGO] [varchar](10) NOT NULL,
	                    [DESCRIPCION] [varchar](max) NULL,
	                    [NOTA_ARTICULO] [varchar](max) NULL,
	                    [NUM_LABEL] [varchar](100) NULL,
	                    [NOTA_ERROR] [varchar](max) NULL,
	                    [LOTE] [varchar](100) NULL,
	                    [FECHA_LOTE] [varchar](20) NULL,
	                    [CODART] [varchar](20) NULL,
	                    [TIPO_TRANSFER] [tinyint] NOT NULL,
	                    [TIPO_IMPRESION] [tinyint] NOT NULL,
	                    [CODEMPRESA_OLD] [varchar](50) NULL,
	                    [ESTACION_OLD] [varchar](50) NULL,
	                    [NOTA_OLD] [varchar](100) NULL,
	                    [NOTA_NEW] [varchar](100) NULL,
	                    [TIPO_BD] [int] NULL DEFAULT ((0))
                    ) ON [PRIMARY]";
            }

        }


        public static string TranDelete_spGarnoVio_Historico_Lote
        {
            get
            {
                // Removes every history row of one branch; the caller binds @codsucu.
                return @"delete from GARNOVIO_HISTORICO_LOTE where codsucu=@codsucu";
            }
        }


        public static string Tran_spGarnoVio_Historico_Lote
        {
            get
            {
                return @"INSERT INTO GARNOVIO_HISTORICO_lOTE (CODSUCU,RENCODI,CODEMPRESA,ESTACION,CODIGO,DESCRIPCION,NOTA_ARTICULO,NUM_LABEL,NOTA_ERROR,LOTE,FECHA_LOTE,CODART,TIPO_TRANSFER,TIPO_IMPRESION,CODEMPRESA_OLD,ESTACION_OLD,NOTA_OLD,NOTA_NEW, TIPO_BD) VALUES (@CODIGO_SUCURSAL,'',@CODIGO_COMPANY,@ESTACION,@CODIGO,@DESCRIPCION,@ARTICULO_NOTA,@NUM_LABEL,'',@LOTE,@FECHA,@CODART_CODE,@TIPO_TRANSFER,@TIPO_IMPRESION,@CODIGO_COMPANY_ANT,@ESTACION_ANT,@CODIGO_ANT,@CODIGO, @TIPO_BD)";
            }
        }

        public static string Tran_Tgr_GarnoVio_SALOTEHIST
        {
            get
            {
                return @"EXECUTE GarnoVio_DeleteH_SALOTEHIST, GarnoVio_DeleteH_SALOTEHIST1";
            }
        }


        /// <summary>
        /// CODSUCU, TIPO_TRANSFER and TIPO_IMPRESION get the constant 0 to meet their NOT NULL
        /// rule. TIPO_BD is left out of the column list, so it takes its default of 0. SET NOCOUNT
        /// ON keeps the trigger's insert from adding row-count messages to the caller's DELETE.
        /// </summary>
        public static string TranCreate_Tgr_GarnoVio_SALOTEHIST
        {
            get
            {
                // The trigger fires once per DELETE statement and reads all removed rows from the
                // deleted pseudo-table. The comma join with RENART acts as an inner join. A
                // deleted row is copied only when its hccodigo matches a rencodi and its hcnotaart
                // is not empty. Deleting three rows, of which two qualify and each matches one
                // RENART row, adds two history rows.
                return @"
                    CREATE TRIGGER [dbo].[GarnoVio_DeleteH_SALOTEHIST] on [dbo].[SALOTEHIST]
                    for DELETE
                    as 
                    begin
                     SET NOCOUNT ON;
    
                    insert into [dbo].[GARNOVIO_HISTORICO_LOTE] (CODSUCU,RENCODI,CODEMPRESA,ESTACION,CODIGO,DESCRIPCION,NOTA_ARTICULO,NUM_LABEL,NOTA_ERROR,LOTE,FECHA_LOTE,CODART,TIPO_TRANSFER,TIPO_IMPRESION,CODEMPRESA_OLD,ESTACION_OLD,NOTA_OLD,NOTA_NEW)
                    select 0 as CODSUCU,b.hcrencodi as RENCODI,a.hccodemp AS CODEMPRESA,a.hcestacion AS ESTACION,a.hccodigo as CODIGO,hcdescri as DESCRIPCION,hccanc as NOTA_ARTICULO,
	                    a.hcloteini as NUM_LABEL,'' as NOTA_ERROR,a.hclote as LOTE,a.hcfecha as FECHA_LOTE,a.hccoda as CODART,0 as TIPO_TRANSFER,0 as TIPO_IMPRESION,
	                    a.hccodemp as CODEMPRESA_OLD,a.hcestacion as ESTACION_OLD,a.hccodigo as NOTA_OLD,'' as NOTA_NEW
                    from deleted as a, RENART as b where a.hccodigo=b.rencodi and a.hcnotaart<>'' collate Modern_spanish_CI_AS
                    end";
            }
        }
    }
}
