/*
 * Supplies the T-SQL CREATE TABLE scripts for the formula tables: the spFormula header keyed by
 * FoCodigo, its detail, modifier, price and custom-description rows, the modifier catalog, extras,
 * accompaniments, a custom-formula table with an xml column, an item-history table and a
 * cost-monitoring table. Every property getter returns a fixed verbatim string and touches no
 * state, so a caller only reads the text and runs it on its own connection. The child tables
 * repeat FoCodigo or FoModCode as plain columns and declare no foreign keys, so the database
 * imposes no order of creation or insertion between them. No script checks whether its table
 * already exists, so each can succeed only once per database.
 */
using System.Data.SqlClient;
using GarnoVio.Package;
using Newtonsoft.Json;
using System.Linq.Expressions;

namespace GarnoVio.SimplitPOS.Query
{
    /// <summary>
    /// All members are static. The public constructor allows an instance, but an instance holds no
    /// fields, so every script is reached through the type name.
    /// </summary>
    public class InitFormula
    { 
        public InitFormula()
        { }

        /// <summary>
        /// Creates spFormula with a clustered primary key on FoCodigo. IGNORE_DUP_KEY = OFF makes a
        /// second row with the same code raise an error. Inserts that omit FoPlLista get 1, and
        /// those that omit FoCost, FoMinimum or FoSyncIsSync get 0.
        /// </summary>
        public static string TranCreate_TaSpFormula
        {
            get
            {
                return @"
                CREATE TABLE [dbo].[spFormula](
	                [FoCodigo] [varchar](20) NOT NULL,
	                [FoCatego] [varchar](12) NULL,
	                [FoDescri] [varchar](40) NULL,
	                [FoDetail] [varchar](120) NULL,
	                [FoImage] [varchar](255) NULL,
	                [FoClave] [varchar](254) NULL,
	                [FoPlLista] [tinyint] NULL DEFAULT ((1)),
	                [FoStart] [int] NULL,
	                [FoEnd] [int] NULL,
	                [FoChangePrice] [bit] NULL,
	                [FoCost] [numeric](18, 6) NULL DEFAULT (0),
	                [FoMinimum] [numeric](18, 6) NULL DEFAULT (0),
	                [FoNotShow] [varchar](30) NULL,
	                [FoAnswer] [bit] NULL,
	                [FoOrder] [numeric](18, 6) NULL,
	                [FoFilter] [bit] NULL,
	                [FoMedida] [numeric](18, 6) NULL,
	                [FoTipo] [varchar](10) NULL,
	                [FoMedDual] [numeric](18, 6) NULL,
	                [FoPorcUti] [numeric](18, 6) NULL,
	                [FoCanType] [int] NULL,
	                [FoSyncIsSync] [bit] NULL DEFAULT ((0)),
                   CONSTRAINT [PK_spFormula] PRIMARY KEY CLUSTERED 
                  ([FoCodigo] ASC)WITH (IGNORE_DUP_KEY = OFF)ON [PRIMARY])ON [PRIMARY]";
            }
        }


        /// <summary>
        /// Creates spFormulaDetail. The unique index on (FoCodigo, FoCodArt) uses IGNORE_DUP_KEY =
        /// ON, so a repeated pair is dropped with a warning instead of failing: inserting
        /// ('F1','A1') twice in one multi-row INSERT keeps one row, and the statement still
        /// succeeds. This applies only to INSERT, so an UPDATE that creates a duplicate still
        /// fails. Both columns are nullable, and the unique index counts NULLs as equal, so only
        /// one row may have both of them NULL.
        /// </summary>
        public static string TranCreate_TaSpFormulaDetail
        {
            get
            {
                return @"
                CREATE TABLE [dbo].[spFormulaDetail](
	                [FoCodigo] [varchar](20) NULL,
	                [FoCodArt] [varchar](15) NULL,
	                [FoMedida] [numeric](18, 6) NULL,
	                [FoCanDual] [numeric](18, 6) NULL,
                    CONSTRAINT [IX_spFormulaDetail] UNIQUE NONCLUSTERED 
                    ([FoCodigo] ASC,[FoCodArt] ASC)WITH (IGNORE_DUP_KEY = ON)ON [PRIMARY])ON [PRIMARY]";
            }
        }


        /// <summary>
        /// Creates spFormulaModifier, unique on (FoCodigo, FoGroupM), with repeated pairs skipped
        /// as in spFormulaDetail. FoModMin, FoModMax and FoSelMod are plain ints, and no check ties
        /// them to each other.
        /// </summary>
        public static string TranCreate_TaSpFormulaModifier
        {
            get
            {
                return @"
                CREATE TABLE [dbo].[spFormulaModifier](
	                [FoCodigo] [varchar](20) NULL,
	                [FoGroupM] [varchar](20) NULL,
	                [FoPosMod] [int] NULL,
	                [FoTextMod1] [varchar](20) NULL,
	                [FoTextMod2] [varchar](254) NULL,
	                [FoModMin] [int] NULL,
	                [FoModMax] [int] NULL,
	                [FoSelMod] [int] NULL,
	                CONSTRAINT [IX_spFormulaModifier] UNIQUE NONCLUSTERED 
                  ([FoCodigo] ASC,[FoGroupM] ASC)WITH (IGNORE_DUP_KEY = ON)ON [PRIMARY])ON [PRIMARY]";
            }
        }


        /// <summary>
        /// Creates spCustomDescrip with an identity key that starts at 1 and grows by 1, so inserts
        /// leave Id out. Nothing is unique on FoCodigo or FoModCod, so the same pair may appear in
        /// several rows.
        /// </summary>
        public static string TranCreate_TaSpCustomDescrip
        {
            get
            {
                return @"
                CREATE TABLE [dbo].[spCustomDescrip](
	                [Id] [int] IDENTITY(1,1) NOT NULL,
	                [FoCodigo] [varchar](20) NULL,
	                [FoModCod] [varchar](20) NULL,
	                [FoModDes] [varchar](255) NULL,
                    CONSTRAINT [PK_spCustomDescrip] PRIMARY KEY CLUSTERED 
                    ([Id] ASC)WITH (PAD_INDEX  = OFF, STATISTICS_NORECOMPUTE  = OFF, IGNORE_DUP_KEY = OFF, ALLOW_ROW_LOCKS  = ON, ALLOW_PAGE_LOCKS  = ON)ON [PRIMARY]) ON [PRIMARY]";
            }
        }


        /// <summary>
        /// Creates spFormulaPrice. Unlike the detail tables, its unique (FoCodigo, FoListNam) index
        /// has IGNORE_DUP_KEY = OFF, so a repeated pair makes the INSERT fail. FoPrioridad is an
        /// identity column outside the index. FoPrecio keeps two decimals, so 12.345 is stored as
        /// 12.35.
        /// </summary>
        public static string TranCreate_TaSpFormulaPrice
        {
            get
            {
                return @"
                CREATE TABLE [dbo].[spFormulaPrice](
	                [FoCodigo] [varchar](20) NULL,
	                [FoListNam] [varchar](20) NULL,
	                [FoPrioridad] [int] IDENTITY(1,1) NOT NULL,
	                [FoPriceTyp] [varchar](3) NULL,
	                [FoPrecio] [numeric](18, 2) NULL DEFAULT ((0)),
                    CONSTRAINT [IX_spFormulaPrice] UNIQUE NONCLUSTERED 
                   ([FoCodigo] ASC,[FoListNam] ASC)WITH (IGNORE_DUP_KEY = OFF)ON [PRIMARY])ON [PRIMARY]";
            }
        }


        /// <summary>
        /// Creates spModifier, which holds one row per FoModCode through its clustered primary key.
        /// </summary>
        public static string TranCreate_TaSpModifier
        {
            get
            {
                return @"
                  CREATE TABLE [dbo].[spModifier](
	                [FoModCode] [varchar](20) NOT NULL,
	                [FoModDesc] [varchar](20) NULL,
                 CONSTRAINT [PK_spModifier] PRIMARY KEY CLUSTERED 
                  ([FoModCode] ASC)WITH (IGNORE_DUP_KEY = OFF)ON [PRIMARY]) ON [PRIMARY]";
            }
        }


        /// <summary>
        /// Creates spModifierDetail, unique on (FoModCode, FoModProdCode), with repeated pairs
        /// skipped. FoModCode is NOT NULL but FoModProdCode is nullable, so each modifier code can
        /// hold at most one row without a product code. The price keeps two decimals, while both
        /// cost columns keep six.
        /// </summary>
        public static string TranCreate_TaSpModifierDetail
        {
            get
            {
                return @"
                CREATE TABLE [dbo].[spModifierDetail](
	                [FoModCode] [varchar](20) NOT NULL,
	                [FoDescrip] [varchar](20) NULL,
	                [FoModProdCat] [varchar](12) NULL,
	                [FoModProdCode] [varchar](15) NULL,
	                [FoModPrice] [numeric](18, 2) NULL,
	                [FoModCostP] [numeric](18, 6) NULL,
	                [FoModCostD] [numeric](18, 6) NULL,
                CONSTRAINT [IX_spModifierDetail] UNIQUE NONCLUSTERED 
                ([FoModCode] ASC,[FoModProdCode] ASC)WITH (IGNORE_DUP_KEY = ON)ON [PRIMARY])ON [PRIMARY]";
            }
        }


        /// <summary>
        /// Creates spRestextras with no key and only nullable columns, so duplicate codes are
        /// accepted. REEXPRECIO defaults to 0 when an insert leaves it out.
        /// </summary>
        public static string TranCreate_TaSpRestExtra
        {
            get
            {
                return @"
                    CREATE TABLE [dbo].[spRestextras](
	                    [REEXCODIGO] [varchar](15) NULL,
	                    [REEXDESCRI] [varchar](50) NULL,
	                    [REEXPRECIO] [numeric](18, 2) NULL DEFAULT ((0))
                    ) ON [PRIMARY]";
            }
        }


        /// <summary>
        /// Creates spRestaccompaniment as two nullable varchar columns with no key. REACCODIGF
        /// holds up to 40 characters, against 15 for REACCODIGO.
        /// </summary>
        public static string TranCreate_TaSpRestAccompaniment
        {
            get
            {
                return @"
                        CREATE TABLE [dbo].[spRestaccompaniment](
	                        [REACCODIGO] [varchar](15) NULL,
	                        [REACCODIGF] [varchar](40) NULL
                        ) ON [PRIMARY]";
            }
        }


        /// <summary>
        /// Creates spCustomFormula keyed on FocCodigo, which allows 22 characters against 20 for
        /// spFormula.FoCodigo. TEXTIMAGE_ON places the large-object data of the xml column
        /// FocDetalles on the PRIMARY filegroup. FoSearch defaults to 0.
        /// </summary>
        public static string TranCreate_TaSpCustomFormula
        {
            get
            {
                return @"
                    CREATE TABLE [dbo].[spCustomFormula](
	                    [FocCodigo] [varchar](22) NOT NULL,
	                    [FoCatego] [varchar](22) NULL,
	                    [FoDescri] [varchar](50) NULL,
	                    [FoImage] [varchar](40) NULL,
	                    [FoClave] [varchar](255) NULL,
	                    [FoFilter] [bit] NULL,
	                    [FoSearch] [int] NULL DEFAULT ((0)),
	                    [FoOrder] [numeric](18, 2) NULL,
	                    [FocDetalles] [xml] NULL,
	                    [Estatus] [int] NULL,
                    CONSTRAINT [PK_spCustomFormula] PRIMARY KEY CLUSTERED 
                    ([FocCodigo] ASC)WITH (IGNORE_DUP_KEY = OFF)ON [PRIMARY]) ON [PRIMARY] TEXTIMAGE_ON [PRIMARY]";
            }
        }


        /// <summary>
        /// Creates spFormulaItemHist with the spFormula columns, preceded by IdSucu and IdReten
        /// (both NOT NULL) and idMo. It adds FoIva and drops FoSyncIsSync. It has no key and
        /// FoCodigo is nullable, so the same formula can be recorded many times.
        /// </summary>
        public static string TranCreate_TaSpFormulaHistItem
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


        /// <summary>
        /// Returns the same spFormulaItemHist definition as TranCreate_TaSpFormulaHistItem and
        /// InitRestaurant.TranCreateTaSpFormulaItemHist. All three create the same table name, so
        /// only the first of them run on a database succeeds.
        /// </summary>
        public static string TranCreateTable_TaSpFormulaItemHist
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


        /// <summary>
        /// Creates spHistCostMonitoring with no key, where only HiCoSuc is NOT NULL. Cost and price
        /// keep six decimals here, unlike the two-decimal FoPrecio in spFormulaPrice.
        /// </summary>
        public static string TranCreate_TaSpHistCostMonitoring
        {
            get
            {
                return @"
                CREATE TABLE[dbo].[spHistCostMonitoring](
	                [HiCoSuc] [varchar](10) NOT NULL,
	                [HiCoId] [varchar](30) NULL,
	                [HiCoFoCod] [varchar](20) NULL,
	                [HiCoPlate] [varchar](15) NULL,
	                [HiCoDescr] [varchar](40) NULL,
	                [HiCoCost] [numeric](18, 6) NULL,
	                [HiCoPrice] [numeric](18, 6) NULL
                ) ON [PRIMARY]";
            }
        }

    }
}
