using System.Linq;

namespace GarnoVio.SimplitPOS.Query.Assembly
{
    public class SaConv{ 

        public SaConv()
        {
        } 

        /// <summary>
        /// Each Sa* class holds the CREATE TABLE for one TGR_ staging table used during import;
        /// none checks whether the table already exists, so running one twice fails.
        /// </summary>
        public static string TranCreate_GarnoVio_TGR_Conv { get; } = @"CREATE TABLE TGR_CONV (
	CVBPARM nvarchar(50) NULL,
	CVMPARM decimal (18,4) NULL
)";
    }


public class SaInsta{ 

        public SaInsta()
        {
        } 

        /// <summary>
        /// The key covers BRIF and BCLAVE together, so the same RIF may appear once per key value.
        /// </summary>
        public static string TranCreate_GarnoVio_TGR_Insta { get; } = @"CREATE TABLE [dbo].[TGR_INSTA](
	[BRIF] [nvarchar](50) NOT NULL,
	[BRAZON] [nvarchar](200) NOT NULL,
	[BDIRECCION] [nvarchar](400) NULL,
	[BMENSAJE] [nvarchar](300) NULL,
	[BCLAVE] [nvarchar](50) NOT NULL,
 CONSTRAINT [PK_TATINSTA] PRIMARY KEY CLUSTERED 
(
	[BRIF] ASC,
	[BCLAVE] ASC
)WITH (PAD_INDEX = OFF, STATISTICS_NORECOMPUTE = OFF, IGNORE_DUP_KEY = OFF, ALLOW_ROW_LOCKS = ON, ALLOW_PAGE_LOCKS = ON) ON [PRIMARY]
) ON [PRIMARY]";
    }



public class SaClie{ 

        public SaClie()
        {
        } 

        public static string TranCreate_GarnoVio_TGR_Clie { get; } = @"CREATE TABLE [dbo].[TGR_CLIE](
	[BSISTEMA] [nvarchar](200) NULL,
	[BRIF] [nvarchar](200) NULL,
	[BCODIGO] [nvarchar](200) NULL,
	[BDESCRI] [nvarchar](400) NULL,
	[BCONTACTO] [nvarchar](400) NULL,
	[BDIRECCION] [nvarchar](400) NULL,
	[BRAZON] [nvarchar](400) NULL,
	[BSTATUS] [nvarchar](200) NULL,
	[BTELEFONOS] [nvarchar](200) NULL
) ON [PRIMARY] ";
    }




public class SaCodBar{ 

        public SaCodBar()
        {
        } 

        public static string TranCreate_GarnoVio_TGR_CodBar { get; } = @"CREATE TABLE [dbo].[TGR_CODBAR](
	[BCODIGO] [nvarchar](50) NULL,
	[BCODESP] [nvarchar](50) NULL
) ON [PRIMARY]";
    }


public class InitAssembler{ 

        public InitAssembler()
        {
        } 

        /// <summary>
        /// Updates every row of TATCONFIS with these fixed values, since there is no WHERE.
        /// </summary>
        public static string TranConfig_Advance { get; } = @"UPDATE TC SET BLOQUEO = '9999', BIVA = 16 FROM TATCONFIS AS TC";
        /// <summary>
        /// Meant to run behind TranConfig_AsseblyConditionCreate, which checks that the column is
        /// missing, so a repeated run doesn't fail.
        /// </summary>
        public static string TranConfig_Security { get; } = @"ALTER TABLE TATPROD ADD BUSINESS nvarchar (10) NULL";
        /// <summary>
        /// Pairs with TranConfig_AsseblyConditionTest, which checks for CI1 in the same way.
        /// </summary>
        public static string TranConfig_Enabled { get; } = @"ALTER TABLE TATPROD ADD CI1 nvarchar (30) NULL";
        /// <summary>
        /// An IF with no body; it only works when the caller appends the statement it guards.
        /// </summary>
        public static string TranConfig_AsseblyConditionCreate { get; } = @"IF NOT EXISTS (SELECT * FROM sys.columns WHERE Name      = N'BUSINESS' AND Object_ID = Object_ID(N'TATPROD'))";
        public static string TranConfig_AsseblyConditionTest { get; } =   @"IF NOT EXISTS (SELECT * FROM sys.columns WHERE Name = 'CI1' AND Object_ID = Object_ID(N'TATPROD'))";
     
        /// <summary>
        /// The view is schema-bound and lists its tables without join conditions, so it returns
        /// their cross product.
        /// </summary>
        public static string TranCreate_GarnoVio_Querys { get; } = @"CREATE VIEW [dbo].[GarnoVio_View_Querys]
WITH SCHEMABINDING AS
Select REK.BIRRAZON as BIRRAZON, RAZON as BRAZON, ESTADOS as BDESCRI, DIRECCION as BDIRECCION, TELEFONO1 as  BTELEFONOS, SISTEMA as BSISTEMA
 , BUSINESS from dbo.TATPROD as TPROD, dbo.TATRAZON  as REK, dbo.TATESTATUS

-- crar view
-- GarnoVio_View_Querys

-- tabla de principal

-- crear en PRODTemp el campo CI1 
-- leer en la vista de garnovio el campo CI1
-- leer en la vista obtwner RIF


-- seleccionar bussiness
-- si existe business porceacar con el iva
-- sino leer en la vista de garnovio que esta en tabla IVA";
        /// <summary>
        /// Returns 1 only when the name check matches; otherwise the ISNULL fallback 'N' fails the
        /// comparison and it returns 0.
        /// </summary>
        public static string TranConfig_AsseblyConditionFunction { get; } = @"SELECT CASE WHEN IsNull(DB_NAME (DB_ID('TProdcc')),'N') = 'TProdCc' THEN 1 ELSE 0 END";

    }




public class SaExis{ 

        public SaExis()
        {
        } 

        public static string TranCreate_GarnoVio_TGR_Exis { get; } = @"CREATE TABLE [dbo].[TGR_EXIS](
	[BCODIGO] [nvarchar](200) NOT NULL,
	[BSERIAL] [nvarchar](200) NOT NULL,
	[BCANTIDAD] [decimal] (18,4) NULL
) ON [PRIMARY]";
    }




public class SaLot{ 

        public SaLot()
        {
        } 

        public static string TranCreate_GarnoVio_TGR_Lot { get; } = @"CREATE TABLE [dbo].[TGR_LOT](
	[BCODIGO] [nvarchar](50) NULL,
	[BLOTE] [nvarchar](50) NULL,
	[BCOSTO] [decimal] (18,4) NULL,
	[BCANTIDAD] [decimal] (18,4) NULL,
	[BSELECCION] [smallint] NULL
) ON [PRIMARY]";
    }




public class SaProd{ 

        public SaProd()
        {
        } 

        /// <summary>
        /// BDESCRI and BUNIDADVE are NOT NULL, so imported product rows need a description and a
        /// sale unit.
        /// </summary>
        public static string TranCreate_GarnoVio_TGR_Prod { get; } = @"CREATE TABLE [dbo].[TGR_PROD](
	[BCODIGO] [nvarchar](200) NULL,
	[BCODPLU] [nvarchar](18) NULL,
	[BMARCA] [nvarchar](20) NULL,
	[BREFERENCIA] [nvarchar](20) NULL,
	[BDESCRI] [nvarchar](200) NOT NULL,
	[BDESCRI2] [nvarchar](100) NULL,
	[BDESCRI3] [nvarchar](100) NULL,
	[BDESCRI4] [nvarchar](100) NULL,
	[BDESCRI5] [nvarchar](100) NULL,
	[BUNIDADCA] [nvarchar](75) NULL,
	[BPESO] [decimal] (18,4) NULL,
	[BUNIDADVE] [nvarchar](50) NOT NULL,
	[BUNIDADMA] [nvarchar](50) NULL,
	[BUNIDADMI] [nvarchar](50) NULL,
	[BCOSTO] [decimal] (18,4) NULL,
	[BPRECIO1] [decimal] (18,4) NULL,
	[BPRECIO2] [decimal] (18,4) NULL,
	[BPRECIO3] [decimal] (18,4) NULL,
	[BPRECIO4] [decimal] (18,4) NULL,
	[BCANTIDAD] [decimal] (18,4) NULL,
	[BCODIMPTO1] [nvarchar](20) NULL,
	[BCODIMPTO2] [nvarchar](20) NULL,
	[BCODIMPTO3] [nvarchar](20) NULL,
	[BCODIMPTO4] [nvarchar](20) NULL,
	[BCODIMPTO5] [nvarchar](20) NULL,
	[BSTATUS] [nvarchar](200) NULL,
	[BFECHAULT] [datetime2] (7) NULL,
	[BHORAULT] [nvarchar](50) NULL,
	[BLOTE] [nvarchar](50) NULL,
	[BSERIAL] [nvarchar](50) NULL,
	[BCUENTAMOV] [nvarchar](15) NULL,
	[BCUENTAEGR] [nvarchar](15) NULL,
	[BCUENTACOS] [nvarchar](15) NULL,
	[BCOD_IVA] [nvarchar](50) NULL,
	[BCODALTERNO] [nvarchar](200) NULL,
	[BABASTO] [smallint] NULL,
	[BVIGENCIAD] [smallint] NULL,
	[BSERIALIZA] [smallint] NULL,
	[BTIENELOTE] [smallint] NULL,
	[BPRECOMP] [decimal] (18,4) NULL,
	[BPREVENTA] [decimal] (18,4) NULL,
	[BSUGERIDO] [decimal] (18,4) NULL,
	[BDEMITE] [smallint] NULL,
	[BNIVELP] [nvarchar](200) NULL,
	[BFECHAPRE] [datetime] NULL,
	[BCODCOLOR] [smallint] NULL,
	[BPRECIOIGUAL] [bit] NULL,
	[BTIPO] [smallint] NULL,
	[BCODTARJ] [nvarchar](200) NULL
) ON [PRIMARY]";
    }




public class SaSeri{ 

        public SaSeri()
        {
        } 

        public static string TranCreate_GarnoVio_TGR_Seri { get; } = @"CREATE TABLE [dbo].[TGR_SERI](
	[BCODIGO] [nvarchar](50) NULL,
	[BSERIAL] [nvarchar](100) NULL,
	[BCOSTO] [decimal] (18,4) NULL,
	[BCANTIDAD] [decimal] (18,4) NULL,
	[BSELECCION] [smallint] NULL
) ON [PRIMARY]";
    }



public class SaServ{ 

        public SaServ()
        {
        } 

        public static string TranCreate_GarnoVio_TGR_Serv { get; } = @"CREATE TABLE [dbo].[TGR_SERV](
	[BCODIGO] [nvarchar](50) NULL,
	[BCODPLU] [nvarchar](50) NULL,
	[BMARCA] [nvarchar](50) NULL,
	[BREFERENCIA] [nvarchar](50) NULL,
	[BDESCRI] [nvarchar](200) NOT NULL,
	[BDESCRI2] [nvarchar](100) NULL,
	[BDESCRI3] [nvarchar](100) NULL,
	[BDESCRI4] [nvarchar](100) NULL,
	[BDESCRI5] [nvarchar](100) NULL,
	[BUNIDADPE] [nvarchar](75) NULL,
	[BPESO] [decimal] (18,4) NULL,
	[BUNIDADVE] [nvarchar](50) NOT NULL,
	[BUNIDADMA] [nvarchar](50) NULL,
	[BUNIDADMI] [nvarchar](50) NULL,
	[BPRECIO1] [decimal] (18,4) NULL,
	[BPRECIO2] [decimal] (18,4) NULL,
	[BPRECIO3] [decimal] (18,4) NULL,
	[BPRECIO4] [decimal] (18,4) NULL,
	[BCODIMPTO1] [nvarchar](50) NULL,
	[BCODIMPTO2] [nvarchar](50) NULL,
	[BCODIMPTO3] [nvarchar](50) NULL,
	[BCODIMPTO4] [nvarchar](50) NULL,
	[BCODIMPTO5] [nvarchar](50) NULL,
	[BSTATUS] [nvarchar](50) NULL,
	[BFECHAULT] [datetime2] (7) NULL,
	[BHORAULT] [nvarchar](50) NULL,
	[BCODIVA] [nvarchar](50) NULL
) ON [PRIMARY]";
    }


public class SaOfer{ 

        public SaOfer()
        {
        } 

        public static string TranCreate_GarnoVio_TGR_Ofer { get; } = @"CREATE TABLE [dbo].[TGR_OFER](
	[BCODIGO] [nvarchar](50) NULL,
	[BDESCRI] [nvarchar](200) NULL,
	[BTALLA] [nvarchar](200) NULL,
	[BPRECIO] [decimal] (18,4) NULL,
	[BFHASTA] [datetime2] (7) NULL,
	[BPARAM] [nvarchar](200) NULL,
	[BACTIVA] [bit] NULL
) ON [PRIMARY]";
    }


public class SaOper{ 

        public SaOper()
        {
        } 

        public static string TranCreate_GarnoVio_TGR_Oper { get; } = @"CREATE TABLE [dbo].[TGR_OPER](
	[BCODIGO] [nvarchar](50) NULL,
	[BNOMBRE] [nvarchar](200) NULL,
	[BDESCRICO] [nvarchar](200) NULL,
	[BCLAVE] [nvarchar](50) NULL
) ON [PRIMARY]";
    }


public class SaPart{ 

        public SaPart()
        {
        } 

        public static string TranCreate_GarnoVio_TGR_Part { get; } = @"CREATE TABLE [dbo].[TGR_PART](
	[BCPARAM] [nvarchar](200) NULL,
	[BNPARAM] [nvarchar](200) NULL,
	[BVPARAM] [nvarchar](200) NULL,
	[BHPARAM] [nvarchar](200) NULL
) ON [PRIMARY]";
    }

public class SaTarj{ 

        public SaTarj()
        {
        } 

        public static string TranCreate_GarnoVio_TGR_Tarj { get; } = @"CREATE TABLE [dbo].[TGR_TARJ](
	[BCEDULA] [nvarchar](50) NULL,
	[BDESCRI] [nvarchar](200) NOT NULL,
	[BTOTAL] [decimal] (18,4) NULL,
	[BFECHAULT] [datetime2] (7) NULL,
	[BHORAULT] [nvarchar](50) NULL
) ON [PRIMARY]";
    }


public class SaVend{ 

        public SaVend()
        {
        } 

        public static string TranCreate_GarnoVio_TGR_Vend { get; } = @"CREATE TABLE [dbo].[TGR_VEND](
	[BCEDULA] [nvarchar](50) NULL,
	[BDESCRI] [nvarchar](200) NOT NULL,
	[BNIVEL] [smallint] NULL,
	[BTALLA] [nvarchar](50) NULL
) ON [PRIMARY]";
    }



public class SaDepo{ 

        public SaDepo()
        {
        } 

        public static string TranCreate_GarnoVio_TGR_Depo { get; } = @"CREATE TABLE [dbo].[TGR_DEPO](
	[BCODIGO] [nvarchar](200) NULL,
	[BNOMBLARGO] [nvarchar](200) NULL,
	[BNOMBCORTO] [nvarchar](50) NULL,
	[BREMOTO] [nvarchar](50) NULL,
	[BDEPOGRUP] [nvarchar](50) NULL
) ON [PRIMARY]";
    }



public class SaTaxPrd{ 

        public SaTaxPrd()
        {
        } 

        public static string TranCreate_GarnoVio_TGR_TaxPrd { get; } = @"CREATE TABLE [dbo].[TGR_TAXPRD](
	[BCODIGO] [nvarchar](200) NULL,
	[BCODIVA] [nvarchar](20) NULL
) ON [PRIMARY]";
    }




public class SaTaxSrv{ 

        public SaTaxSrv()
        {
        } 

        public static string TranCreate_GarnoVio_TGR_SataxSrv { get; } = @"CREATE TABLE [dbo].[TGR_TAXSRV](
	[BCODIGO] [nvarchar](200) NULL,
	[BCODIVA] [nvarchar](20) NULL
) ON [PRIMARY]";
    }
}
