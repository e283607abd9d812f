/*
 * Holds the scripts for the restaurant module: environments and their tables, discount policies,
 * restaurant users and their types, interfaces, table transactions and transfers, command and
 * waiter assignments, and per-station configuration. ALTER scripts add restaurant columns to
 * spItemFac and spRestConfig; they need those tables to exist and the new columns to be absent.
 * One pair of scripts drops and creates the session temp table #GarnoVio_spItemFac. No table
 * created here declares a key or unique constraint, so duplicates are accepted and rows relate
 * only by equal codes.
 */
using System.Data.SqlClient;
using GarnoVio.Package;
using Newtonsoft.Json;
using System.Linq.Expressions;

namespace GarnoVio.SimplitPOS.Query
{
    public static class InitRestaurant
    {
        /// <summary>
        /// Environments are identified by CodRestEnv, which spRestTable and the CodRestEnv column
        /// added to spItemFac repeat.
        /// </summary>
        public static string TranCreate_TaSpRestEnvironment
        {
            get
            {
                return @"
                    CREATE TABLE [dbo].[spRestEnvironment](
	                    [CodRestEnv] [varchar](5) NULL,
	                    [Descrip] [varchar](50) NULL,
	                    [Imagen] [varchar](40) NULL
                    ) ON [PRIMARY]";
            }
        }

        
        /// <summary>
        /// RestQuant and RestDesper are decimal(6,2), with four digits before the point. 9999.99 is
        /// the largest value they hold, and 10000 raises an overflow error. RestAdditional allows
        /// eight digits before the point.
        /// </summary>
        public static string TranCreate_TaSpRestTable
        {
            get
            {
                return @"
                    CREATE TABLE [dbo].[spRestTable](
	                    [CodRestEnv] [varchar](5) NULL,
	                    [RestTable] [varchar](5) NULL,
	                    [RestQuant] [decimal](6, 2) NULL,
	                    [RestDesper] [decimal](6, 2) NULL,
	                    [ImageX] [int] NULL,
	                    [ImageY] [int] NULL,
	                    [StationID] [bit] NULL,
	                    [redescri] [varchar](20) NULL,
	                    [LeftG] [int] NULL,
	                    [TopG] [int] NULL,
	                    [HeightG] [int] NULL,
	                    [WidthG] [int] NULL,
	                    [type] [tinyint] NULL,
	                    [RestAdditional] [decimal](10, 2) NULL,
	                    [MinConsumption] [decimal](18, 2) NULL,
	                    [CoverConsumption] [decimal](18, 2) NULL,
	                    [Color] [int] NULL
                    ) ON [PRIMARY]";
            }
        }


        /// <summary>
        /// discount is decimal(6,2), so 15.5 fits, and any value of 10000 or more overflows.
        /// </summary>
        public static string TranCreate_TaSpPoliticsRest
        {
            get
            {
                return @"
                    CREATE TABLE [dbo].[spPoliticsRest](
	                    [code_Politic] [varchar](5) NULL,
	                    [Politic] [int] NULL,
	                    [discount] [decimal](6, 2) NULL
                    ) ON [PRIMARY]";
            }
        }


        /// <summary>
        /// Activ defaults to 1, and Dolar, Bolivares and Euro default to 0. Dolar is decimal(10,2),
        /// which caps it at 99999999.99, while Bolivares and Euro allow 18 digits.
        /// </summary>
        public static string TranCreate_TaSpRestUser
        {
            get
            {
                return @"
                    CREATE TABLE [dbo].[spRestUser](
	                    [UsRestCode] [varchar](5) NULL,
	                    [UsRestName] [varchar](20) NULL,
	                    [UsRestClai] [varchar](4) NULL,
	                    [Activ] [int] NULL DEFAULT ((1)),
	                    [Password] [varchar](254) NULL,
	                    [Dolar] [decimal](10, 2) NULL DEFAULT ((0)),
	                    [Bolivares] [decimal](18, 2) NULL DEFAULT ((0)),
	                    [Euro] [decimal](18, 2) NULL DEFAULT ((0)),
	                    [RestPrinterL] [varchar](20) NULL,
	                    [RestPrinterR] [varchar](20) NULL
                    ) ON [PRIMARY]";
            }
        }


        /// <summary>
        /// Creates spTipoRestUser without an identity column. DBCC CHECKIDENT runs only when the
        /// table has an identity column.
        /// </summary>
        public static string TranCreate_TaSpTipoRestUser
        {
            get
            {
                return @"
                    CREATE TABLE spTipoRestUser (
	                    [UsType] [int] NULL,
	                    [UsDescrip] [varchar](50) NULL,
	                    [UsActive] [bit] NULL DEFAULT (1)
                    ) ON [PRIMARY];
                    IF OBJECTPROPERTY(OBJECT_ID('spTipoRestUser'), 'TableHasIdentity') = 1
                        DBCC CHECKIDENT ('spTipoRestUser', RESEED, 50);";
            }
        }


        /// <summary>
        /// Infa_Id and Infa_Name are both nullable and unkeyed, so one id may be listed with
        /// several names.
        /// </summary>
        public static string TranCreate_TaSpInterfaceRestUser
        {
            get
            {
                return @"
                CREATE TABLE [dbo].[spInterfacesRestUser](
	                    [Infa_Id] [int] NULL,
	                    [Infa_Name] [nvarchar](60) NULL
                    ) ON [PRIMARY]";
            }
        }



        /// <summary>
        /// Document, CodClie and RestTable default to a single space rather than NULL when an
        /// insert leaves them out. DateInit and DateEnd are smalldatetime, which keeps minutes but
        /// no seconds. The separate TimeInit and TimeEnd hold five characters, enough for a value
        /// such as 13:45. Accompaniment, Extra and Modif use the legacy text type.
        /// </summary>
        public static string TranCreate_TaSpRestTransaction
        {
            get
            {
                return @"
                    CREATE TABLE [dbo].[spRestTransaction](
	                    [FactNume] [varchar](15) NULL,
	                    [TipoFact] [varchar](10) NULL,
	                    [CodSucu] [varchar](10) NULL,
	                    [StationID] [varchar](30) NULL,
	                    [Document] [varchar](20) NULL DEFAULT (' '),
	                    [CodClie] [varchar](10) NULL DEFAULT (' '),
	                    [RestTable] [varchar](5) NULL DEFAULT (' '),
	                    [Accompaniment] [text] NULL,
	                    [Extra] [text] NULL,
	                    [Modif] [text] NULL DEFAULT (NULL),
	                    [DateInit] [smalldatetime] NULL,
	                    [TimeInit] [varchar](5) NULL,
	                    [DateEnd] [smalldatetime] NULL,
	                    [TimeEnd] [varchar](5) NULL,
	                    [UserWaiter] [varchar](10) NULL
                    ) ON [PRIMARY]";
            }
        }


        /// <summary>
        /// IdSucu and IdReten are required. An insert that leaves out the other columns gets Id 0,
        /// a single space in the text columns, PosType 2, MovType 10 and Status 1. Commments has no
        /// default and stays NULL.
        /// </summary>
        public static string TranCreate_TaSpRestTransferTable
        {
            get
            {
                return @"
                    CREATE TABLE [dbo].[spRestTransferTable](
	                    [IdSucu] [int] NOT NULL,
	                    [IdReten] [int] NOT NULL,
	                    [Id] [int] NULL DEFAULT ((0)),
	                    [NumDoc] [varchar](15) NULL DEFAULT (' '),
	                    [numbermh] [varchar](15) NULL DEFAULT (' '),
	                    [TipoFact] [varchar](10) NULL DEFAULT (' '),
	                    [CodSucu] [varchar](10) NULL DEFAULT (' '),
	                    [StationID] [varchar](30) NULL DEFAULT (' '),
	                    [CodClie] [varchar](10) NULL DEFAULT (' '),
	                    [RestCodigoorigin] [varchar](5) NULL DEFAULT (' '),
	                    [RestTableorigin] [varchar](5) NULL DEFAULT (' '),
	                    [RestTablefinal] [varchar](5) NULL DEFAULT (' '),
	                    [Commments] [varchar](120) NULL,
	                    [PosType] [int] NULL DEFAULT ((2)),
	                    [MovType] [int] NULL DEFAULT ((10)),
	                    [Status] [int] NULL DEFAULT ((1))
                    ) ON [PRIMARY]";
            }
        }


        /// <summary>
        /// Branch, station, table and command code are required, and NumNoti defaults to 1.
        /// </summary>
        public static string TranCreate_TaSpRestTableCommand
        {
            get
            {
                return @"
                    CREATE TABLE [dbo].[spRestTable_Command](
	                    [CodSucu] [varchar](10) NOT NULL,
	                    [StationID] [varchar](30) NOT NULL,
	                    [RestTable] [varchar](5) NOT NULL,
	                    [CodCommand] [varchar](15) NOT NULL,
	                    [DescripCommand] [varchar](60) NULL,
	                    [NumNoti] [int] NULL DEFAULT ((1))
                    ) ON [PRIMARY]";
            }
        }


        public static string Tran_Alter_TaspItemFac_OgTable
        {
            get
            {
                // Adds forty nullable columns to spItemFac with no defaults, so existing rows get
                // NULL in each. Every ADD fails if spItemFac already has that column, so the
                // script suits a table that has none of them. TimeMarch uses the time type, and
                // RDescuento is numeric(6,2), which caps it at 9999.99.
                return @"
                ALTER TABLE spItemFac ADD [CodRestEnv] [varchar](5) NULL;
                ALTER TABLE spItemFac ADD RCurrency varchar(3) NULL;
                ALTER TABLE spItemFac ADD RExchange numeric(18,6) NULL;
                ALTER TABLE spItemFac ADD RCanFractionation numeric(18,2) NULL;
                ALTER TABLE spItemFac ADD RCanDecimalPortion numeric(18,2) NULL;
                ALTER TABLE spItemFac ADD RCanMod int NULL;
                ALTER TABLE spItemFac ADD RCodRestCla varchar(4) NULL;
                ALTER TABLE spItemFac ADD RAdicional numeric(6,2) NULL;
                ALTER TABLE spItemFac ADD ROrdenMod int NULL;
                ALTER TABLE spItemFac ADD RCostDolarMod numeric(18,6) NULL;
                ALTER TABLE spItemFac ADD RCostTaxeMod numeric(18,6) NULL;
                ALTER TABLE spItemFac ADD RCostFoodMod numeric(18,6) NULL;
                ALTER TABLE spItemFac ADD RTasaIvaMod numeric(18,2) NULL;
                ALTER TABLE spItemFac ADD RPrecioMod numeric(18,6) NULL;
                ALTER TABLE spItemFac ADD RTasaIvaAdit numeric(18,2) NULL;
                ALTER TABLE spItemFac ADD RPrecioAdit numeric(18,6) NULL;
                ALTER TABLE spItemFac ADD RCostoAdit numeric(18,6) NULL;
                ALTER TABLE spItemFac ADD REditDesc bit NULL;
                ALTER TABLE spItemFac ADD REditMod bit NULL;
                ALTER TABLE spItemFac ADD DescriBK varchar(255) NULL;
                ALTER TABLE spItemFac ADD RestCodigoOrigin varchar(5) NULL;
                ALTER TABLE spItemFac ADD RestTableOrigin varchar(5) NULL;
                ALTER TABLE spItemFac ADD TimeMarch time NULL;
                ALTER TABLE spItemFac ADD RUser_Password varchar(30) NULL;
                ALTER TABLE spItemFac ADD RDescuento numeric(6,2) NULL;
                ALTER TABLE spItemFac ADD RDescrip_Discount varchar(35) NULL;
                ALTER TABLE spItemFac ADD RPrice_Before numeric(18, 2) NULL;
                ALTER TABLE spItemFac ADD RTasa_Before numeric(18, 2) NULL;
                ALTER TABLE spItemFac ADD RImpuesto_Before numeric(18, 2) NULL;
                ALTER TABLE spItemFac ADD VoidMan varchar(30) NULL;
                ALTER TABLE spItemFac ADD iUser int NULL;
                ALTER TABLE spItemFac ADD isdePay int NULL;
                ALTER TABLE spItemFac ADD RTypeMod int NULL;
                ALTER TABLE spItemFac ADD RstatusMod int NULL;
                ALTER TABLE spItemFac ADD ProdLot int NULL;
                ALTER TABLE spItemFac ADD Is_Accompaniment int NULL;
                ALTER TABLE spItemFac ADD ReNum int NULL;
                ALTER TABLE spItemFac ADD IdRENum int NULL;
                ALTER TABLE spItemFac ADD IdPolitic_Discount int NULL;
                ALTER TABLE spItemFac ADD Intercambio int NULL;";  
            }
        }


        /// <summary>
        /// Has no key, so the same waiter can be listed twice for one table. NumNoti defaults to 1.
        /// </summary>
        public static string TranCreate_TaSpRestTableWaiter
        {
            get
            {
                return @"
                    CREATE TABLE [dbo].[spRestTable_Waiter](
	                    [CodSucu] [varchar](10) NOT NULL,
	                    [StationID] [varchar](30) NOT NULL,
	                    [RestTable] [varchar](5) NOT NULL,
	                    [CodUser] [varchar](5) NOT NULL,
	                    [NameUser] [varchar](50) NULL,
	                    [NumNoti] [int] NULL DEFAULT ((1))
                    ) ON [PRIMARY]";
            }
        }


        /// <summary>
        /// Rows carry the same IdSucu and IdReten pair as spRestTransferTable, with one user code
        /// each. Nothing enforces that a matching transfer row exists.
        /// </summary>
        public static string TaspTransferTableDetail_User
        {
            get
            {
                return @"
                    CREATE TABLE [dbo].[spRestTransferTable_User](
	                    [IdSucu] [int] NOT NULL,
	                    [IdReten] [int] NOT NULL,
	                    [SpUser_CodeUser] [varchar](5) NOT NULL
                    ) ON [PRIMARY]";
            }
        }


        /// <summary>
        /// Branch, station and client code are required, and LastQuant and LastDescuent default to
        /// 0. The later ALTER scripts add more columns to this table.
        /// </summary>
        public static string TranCreate_TaSpConfigRest
        {
            get
            {
                return @"
                    CREATE TABLE [dbo].[spRestConfig](
	                    [rcCodSucu] [varchar](10) NOT NULL,
	                    [rcStationId] [varchar](30) NOT NULL,
	                    [rcCodClie] [varchar](10) NOT NULL,
	                    [rcDescri] [varchar](40) NULL,
	                    [rcRif] [varchar](15) NULL,
	                    [rcDireccion] [varchar](200) NULL,
	                    [rcTelf] [varchar](15) NULL,
	                    [rcRestCode] [varchar](5) NULL,
	                    [rcRestTable] [varchar](5) NULL,
	                    [rcRestAuto] [bit] NULL,
	                    [rcAperturar] [bit] NULL,
	                    [rcForze] [bit] NULL,
	                    [LastQuant] [decimal](18, 2) NULL DEFAULT ((0)),
	                    [LastDescuent] [decimal](18, 2) NULL DEFAULT ((0))
                    ) ON [PRIMARY]";
            }
        }


        public static string TranAlterTable_TaSpConfingGRest
        {
            get
            {
                // The three ADD statements are separated only by whitespace, which T-SQL accepts.
                // No column gets a default, so existing rows hold NULL. spRestConfig must already
                // exist and lack these columns.
                return @"
                    ALTER TABLE spRestConfig ADD Gratification bit
                    ALTER TABLE spRestConfig ADD rcMinimunConsumption decimal(18, 2)
                    ALTER TABLE spRestConfig ADD rcCoverConsumption decimal(18, 2)";

            }
        }


        public static string TranAlterTable_TaSpConfingGRest_Exempt
        {
            get
            {
                // PercentIGTF has DEFAULT 0, but it is nullable and WITH VALUES is not given, so
                // rows already in spRestConfig get NULL. Only later inserts that omit it get 0.
                return @"
                    ALTER TABLE spRestConfig ADD IsExemptGratification bit
                    ALTER TABLE spRestConfig ADD PercentIGTF decimal(18, 2) DEFAULT((0))";

            }
        }


        public static string DeleteFnTempTable
        {
            get
            {
                // OBJECT_ID with the tempdb prefix finds the local temp table of the current
                // session. Once the first line has dropped it, the second check finds nothing, so
                // at most one DROP runs. A missing table causes no error.
                return @"
                        IF OBJECT_ID('TEMPDB.DBO.#GarnoVio_spItemFac', 'U') IS NOT NULL DROP TABLE #GarnoVio_spItemFac;
                        IF OBJECT_ID('TEMPDB.DBO.#GarnoVio_spItemFac', 'U') IS NOT NULL DROP TABLE TEMPDB.DBO.#GarnoVio_spItemFac;";
            }
        }


        public static string TranCrerateFnTempTable
        {
            get
            {
                // A single-# table is visible only to the connection that creates it and
                // disappears when that connection closes. Creating it again on the same connection
                // fails unless DeleteFnTempTable ran first.
                return @"CREATE TABLE #GarnoVio_spItemFac(
	                        [NumFac] [varchar](20) NULL,
	                        [TipoFac] [varchar](15) NULL,
	                        [CodSucu] [varchar](15) NULL,
	                        [StationID] [varchar](30) NULL,
	                        [UniqueID] [varchar](50) NULL,
	                        [FacART] [varchar](20) NULL,
	                        [EscaPos] [tinyint] NULL,
	                        [BackColor] [int] NULL,
	                        [Color] [int] NULL
                        )";
            }
        }


        /// <summary>
        /// Creates spFormulaItemHist with the same columns as the two scripts in InitFormula.
        /// Whichever of them runs first on a database is the only one that succeeds.
        /// </summary>
        public static string TranCreateTaSpFormulaItemHist
        {
            get
            {
                return @"
                CREATE TABLE [dbo].[spFormulaItemHist](
	                [IdSucu] [int] NOT NULL,
	                [IdReten] [int] NOT NULL,
	                [idMo] [int] NULL,
	                [FoCodigo] [varchar](20) NULL,
	                [FoCatego] [varchar](12) NULL,
	                [FoDescri] [varchar](40) NULL,
	                [FoDetail] [varchar](120) NULL,
	                [FoImage] [varchar](255) NULL,
	                [FoClave] [varchar](254) NULL,
	                [FoPlLista] [tinyint] NULL DEFAULT ((1)),
	                [FoIva] [varchar](254) NULL,
	                [FoStart] [int] NULL,
	                [FoEnd] [int] NULL,
	                [FoChangePrice] [bit] NULL,
	                [FoCost] [numeric](18, 6) NULL DEFAULT ((0)),
	                [FoMinimum] [numeric](18, 6) NULL DEFAULT ((0)),
	                [FoNotShow] [varchar](30) NULL,
	                [FoAnswer] [bit] NULL,
	                [FoOrder] [numeric](18, 6) NULL,
	                [FoFilter] [bit] NULL,
	                [FoMedida] [numeric](18, 6) NULL,
	                [FoTipo] [varchar](10) NULL,
	                [FoMedDual] [numeric](18, 6) NULL,
	                [FoPorcUti] [numeric](18, 6) NULL,
	                [FoCanType] [int] NULL
                ) ON [PRIMARY]";
            }
        }


        public static string TranAlterTable_TaSpConfingGRest_isWithout
        {
            get;
        }


        public static string TranAlterTable_Environment
        {
            get;
        }
    }
}
