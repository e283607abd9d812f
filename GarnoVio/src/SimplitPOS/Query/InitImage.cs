/*
 * Holds the scripts for the image-path tables of items, categories and payment methods, plus one
 * insert that seeds four payment-method images. Each getter returns fixed text, and the spImagepm
 * create script must run before InsertImageCash.
 */
using System.Data.SqlClient;
using GarnoVio.Package;
using Newtonsoft.Json;
using System.Linq.Expressions;

namespace GarnoVio.SimplitPOS.Query
{
    public static class InitImage
    {

        /// <summary>
        /// Has no key and only nullable columns, so one category and code can hold several paths of
        /// up to 100 characters.
        /// </summary>
        public static string TranCreate_TaSpImageItem
        {
            get
            {
                return @"
                    CREATE TABLE [dbo].[spImageItem](
	                    [ImCatego] [varchar](12) NULL,
	                    [ImFoCode] [varchar](22) NULL,
	                    [ImPath] [varchar](100) NULL
                    ) ON [PRIMARY]";
            }
        }


        /// <summary>
        /// Follows the same pattern for category images, which are located by group, form and
        /// control names plus the category.
        /// </summary>
        public static string TranCreate_TaSpImageCat
        {
            get
            {
                return @"
                    CREATE TABLE [dbo].[spImageCat](
	                    [ImGroup] [varchar](30) NULL,
	                    [ImForm] [varchar](30) NULL,
	                    [ImControl] [varchar](30) NULL,
	                    [ImCatego] [varchar](12) NULL,
	                    [ImPath] [varchar](100) NULL
                    ) ON [PRIMARY]";
            }
        }


        /// <summary>
        /// Keyed on IEPMCODIGO, so each payment code holds one pair of image paths.
        /// </summary>
        public static string TranCreate_TaSpImagePM 
        {
            get
            {
                return @"
                    CREATE TABLE [dbo].[spImagepm](
	                    [IEPMCODIGO] [varchar](30) NOT NULL,
	                    [IMGFORMAPAGO] [varchar](254) NULL,
	                    [IMGFORMAPREDE] [varchar](254) NULL,
                     CONSTRAINT [PK_spImagepm] PRIMARY KEY CLUSTERED 
                    ([IEPMCODIGO] ASC)WITH (PAD_INDEX  = OFF, STATISTICS_NORECOMPUTE  = OFF, IGNORE_DUP_KEY = OFF, ALLOW_ROW_LOCKS  = ON, ALLOW_PAGE_LOCKS  = ON)ON [PRIMARY]) ON [PRIMARY]";
            }
        }
        
        /// <summary>
        /// Seeds codes 01, 10, 20 and 30 in one multi-row statement. If any of these codes already
        /// exists, the key violation rejects all four rows. Every row uses the same second path.
        /// </summary>
        public static string InsertImageCash
        {get { return @"INSERT INTO [dbo].[spImagepm] ([IEPMCODIGO] ,[IMGFORMAPAGO] ,[IMGFORMAPREDE]) 
                        VALUES ('01','./Public/img/pm/Efectivo.png', './Public/img/pm/Efectivo.png'),
                               ('10','./Public/img/pm/Transferencia.png', './Public/img/pm/Efectivo.png'),
                               ('20','./Public/img/pm/Biopago.png', './Public/img/pm/Efectivo.png'),
                               ('30','./Public/img/pm/Tickets.png', './Public/img/pm/Efectivo.png')"; }
        }
    }
}
