/*
 * Holds the scripts for the user-level and permission tables, the PermissonSP catalog with six
 * seed rows, and foreign keys to Category and Permission. TranInserPermisonDefault inserts its
 * rows first and only then adds the foreign keys WITH CHECK. For it to succeed, spUserLevel,
 * spPermission, PermissonSP, Category and Permission must all exist. Category must already hold
 * codes 2 and 3, and Permission must hold codes 2, 8, 10, 12 and 13, or the ALTER statements fail.
 */
using System.Data.SqlClient;
using GarnoVio.Package;
using Newtonsoft.Json;
using System.Linq.Expressions;

/// <summary>
/// Resumen: Iniciación de configuración del POS en sus tablas de usuarios y permisologias
/// </summary>
namespace GarnoVio.SimplitPOS.Query
{
    public static class InitPermisson
    {

        /// <summary>
        /// Creates spUserLevel with an identity key. CodUserLevel is unique, as it is the column
        /// spPermission references.
        /// </summary>
        public static string TranCreate_TaSpUserLevel
        {
            // Both CodUserLevel (up to 5 characters) and Description (up to 20) are required, and
            // Offline may be NULL.
            get
            {
                return @"
                        CREATE TABLE [dbo].[spUserLevel](
                               [IdUserLevel] [int] IDENTITY(1, 1) PRIMARY KEY CLUSTERED,
                               [CodUserLevel] [varchar](5) NOT NULL UNIQUE,
                               [Description] [varchar](20) NOT NULL,
                               [Offline] [bit] NULL
                        )
                        ON [PRIMARY]";
            }
        }


        /// <summary>
        /// The composite key on (pmUserLevel, pmCriterio) gives each user level one row per
        /// criterion. pmAccept is the only nullable column.
        /// </summary>
        public static string TranCreate_TaSpTaSpPermission
        {
            get
            {
                return @"
                        CREATE TABLE [dbo].[spPermission] (
	                        [pmUserLevel] [varchar](7) NOT NULL,
	                        [pmCriterio] [varchar](30) NOT NULL,
	                        [pmAccept] [bit] NULL,
	                        [pmForm] [varchar](50) NOT NULL,
	                        CONSTRAINT [PK_spPermission] PRIMARY KEY CLUSTERED (
		                        [pmUserLevel] ASC,
		                        [pmCriterio] ASC
	                        )WITH (
		                        PAD_INDEX = OFF,
		                        STATISTICS_NORECOMPUTE = OFF,
		                        IGNORE_DUP_KEY = OFF,
		                        ALLOW_ROW_LOCKS = ON,
		                        ALLOW_PAGE_LOCKS = ON
	                        ) ON [PRIMARY]
                        ) ON [PRIMARY]";
            }
        }


        /// <summary>
        /// Id is a plain int key with no identity, so every insert supplies it. FILLFACTOR = 90
        /// leaves about a tenth of each leaf page free when the index is built.
        /// </summary>
        public static string TranCreate_TaSpPermissonSP
        {
            get
            {
                return @"CREATE TABLE [dbo].[PermissonSP](
	                        [Id] [int] NOT NULL,
	                        [Permission] [int] NOT NULL,
                            [Description] [nvarchar](255) NOT NULL,
	                        [Category] [int] NOT NULL,
	                        [Form] [varchar](100) NOT NULL,
                        PRIMARY KEY CLUSTERED 
                        (
	                        [Id] ASC
                        )WITH (PAD_INDEX = OFF, STATISTICS_NORECOMPUTE = OFF, IGNORE_DUP_KEY = OFF, ALLOW_ROW_LOCKS = ON, ALLOW_PAGE_LOCKS = ON, FILLFACTOR = 90) ON [PRIMARY]
                        ) ON [PRIMARY]";
            }
        }


        public static string TranInserPermisonDefault
        {
            get
            {
                // Permission 13 appears twice, which is allowed because only Id is unique. The
                // three foreign keys are added without names, so SQL Server generates their names.
                // Running the script again fails first on the duplicate Ids.
                return @"
                        INSERT INTO [dbo].[PermissonSP] ([Id],[Permission],[Description],[Category],[Form]) VALUES
	                        (1, 2, N'Editar Descripción', 2, 'frmEditarItem-11111-1-1'),
	                        (2, 10, N'Cambiar Precio', 2, 'frmEditarItem-11111-1-2'),
	                        (3, 12, N'Eliminar Item', 2, 'frmEditarItem-11111-1-3'),
	                        (4, 8, N'Editar Cantidad', 2, 'frmEditarItem-11111-1-4'),
	                        (5, 13, N'Anular Producto', 2, 'frmEditarItem-11111-1-5'),
	                        (6, 13, N'Anular Transacción', 3, 'frmMain-11111-1-6');

                        ALTER TABLE [dbo].[spPermission]  WITH CHECK ADD FOREIGN KEY([pmUserLevel])
                        REFERENCES [dbo].[spUserLevel] ([CodUserLevel])
                        ALTER TABLE [dbo].[PermissonSP]  WITH CHECK ADD FOREIGN KEY([Category])
                        REFERENCES [dbo].[Category] ([CodCate])
                        ALTER TABLE [dbo].[PermissonSP]  WITH CHECK ADD FOREIGN KEY([Permission])
                        REFERENCES [dbo].[Permission] ([PrCode])";
            }
        }


        public static string fixTablePermissonSpBoffice
        {
            get
            {
                // Adds named foreign keys from Permission.pmAreaBO and Permission.pmCategory to
                // Category.CodCate, checking the existing rows. CHECK CONSTRAINT then keeps both
                // constraints enabled.
                return @"
				    ALTER TABLE [dbo].[Permission]  WITH CHECK ADD  CONSTRAINT [FK_pmAreaBO_CODE] FOREIGN KEY([pmAreaBO])
				    REFERENCES [dbo].[Category] ([CodCate])
				    ALTER TABLE [dbo].[Permission] CHECK CONSTRAINT [FK_pmAreaBO_CODE]
				    ALTER TABLE [dbo].[Permission]  WITH CHECK ADD  CONSTRAINT [FK_pmCategory_CODE] FOREIGN KEY([pmCategory])
				    REFERENCES [dbo].[Category] ([CodCate])
				    ALTER TABLE [dbo].[Permission] CHECK CONSTRAINT [FK_pmCategory_CODE]";
            }
        }



        public static string fixTablePermissonSpPhase
        {
            get
            {
                // Returns the same text as fixTablePermissonSpBoffice. Constraint names are unique
                // per schema, so once either script has run, the other fails.
                return @"
				    ALTER TABLE [dbo].[Permission]  WITH CHECK ADD  CONSTRAINT [FK_pmAreaBO_CODE] FOREIGN KEY([pmAreaBO])
				    REFERENCES [dbo].[Category] ([CodCate])
				    ALTER TABLE [dbo].[Permission] CHECK CONSTRAINT [FK_pmAreaBO_CODE]
				    ALTER TABLE [dbo].[Permission]  WITH CHECK ADD  CONSTRAINT [FK_pmCategory_CODE] FOREIGN KEY([pmCategory])
				    REFERENCES [dbo].[Category] ([CodCate])
				    ALTER TABLE [dbo].[Permission] CHECK CONSTRAINT [FK_pmCategory_CODE]";
            }
        }
    }
}
