/*
 * Holds the scripts for the currency table spMultiCurrency, its copy spMultiCurrencyKeys, and a
 * statement that empties spTpMsp. Each getter returns fixed text for the caller to run.
 */
using System.Data.SqlClient;
using GarnoVio.Package;
using Newtonsoft.Json;
using System.Linq.Expressions;

namespace GarnoVio.SimplitPOS.Query
{
    public static class MultiCurrency
    {
        /// <summary>
        /// The primary key is the pair of code and description, so one code may appear under
        /// different descriptions. idMulti is an identity column outside the key. NumDecimal
        /// defaults to 2 and Status to 0.
        /// </summary>
        public static string TaspCreateMultiCurrency 
        { get { return @"CREATE TABLE [dbo].[spMultiCurrency](
	                        [CurrencyCode] [varchar](4) NOT NULL,
	                        [CurrencyDescription] [varchar](20) NOT NULL,
	                        [CurrencyTC] [numeric](18, 6) NULL,
	                        [NumDecimal] [int] NULL DEFAULT (2),
	                        [ConvertAutomatic] [bit] NULL,
	                        [UseMulti] [bit] NULL,
	                        [SymbolL] [varchar](3) NULL,
	                        [SymbolR] [varchar](3) NULL,
	                        [Status] [bit] NULL DEFAULT (0),
	                        [idMulti] [int] IDENTITY(1,1) NOT NULL,
	                        [Weigth] [bit] NULL,
	                        [Picture] [varchar](255) NULL,
	                        [BarCode] [varchar](max) NULL,
                         CONSTRAINT [PK_spMultiCurrency] PRIMARY KEY CLUSTERED 
                        ([CurrencyCode] ASC,[CurrencyDescription] ASC)WITH (IGNORE_DUP_KEY = OFF)ON [PRIMARY]) ON [PRIMARY]"; }
        }


        /// <summary>
        /// Repeats the currency columns without Weigth, Picture or BarCode. There is no key, and
        /// IdKeyMutCurrency has no identity, so every insert supplies it. CurrencyTC is decimal
        /// here, where spMultiCurrency uses numeric of the same precision.
        /// </summary>
        public static string TaspCreateMultiCurrencyKey
        {
            get
            {
                return @"CREATE TABLE [dbo].[spMultiCurrencyKeys](
	                        [IdKeyMutCurrency] [int] NOT NULL,
	                        [CurrencyCode] [varchar](4) NULL,
	                        [CurrencyDescription] [varchar](20) NULL,
	                        [CurrencyTC] [decimal](18, 6) NULL,
	                        [NumDecimal] [int] NULL,
	                        [ConvertAutomatic] [bit] NULL,
	                        [UseMulti] [bit] NULL,
	                        [SymbolL] [varchar](3) NULL,
	                        [SymbolR] [varchar](3) NULL,
	                        [Status] [bit] NULL,
	                        [idMulti] [int] NULL)ON [PRIMARY]";
            }
        }


        /// <summary>
        /// Removes every row of spTpMsp, since there is no WHERE clause; the table itself stays.
        /// </summary>
        public static string TaspDeleteTPMSP
        {
            get
            {
                return @"DELETE FROM [dbo].[spTpMsp]";
            }
        }
    }
}
