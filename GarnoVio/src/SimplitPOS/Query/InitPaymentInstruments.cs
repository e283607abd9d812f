using System;
using System.Data.SqlClient;
using GarnoVio.Package;
using Newtonsoft.Json;
using System.Linq.Expressions;

namespace GarnoVio.SimplitPOS.Query
{
    /// <summary>
    /// Holds the card-payment response scripts again, matching InitIGTF. A change to either class
    /// must be repeated in the other.
    /// </summary>
    public static class InitPaymentInstruments
    {
        /// <summary>
        /// Is a get-only auto-property with no initializer, so it is always null.
        /// </summary>
        public static string TranInitPaymentInstruments
        {
            get;
        }


        /// <summary>
        /// Is a get-only auto-property with no initializer, so it is always null.
        /// </summary>
        public static string TranDesactivateIGTF { get; }


        #region InitSolvaTiaInterface
        /// <summary>
        /// Creates the same spSolvaTiaResponse table as InitIGTF. Running both scripts against one
        /// database fails on the second CREATE.
        /// </summary>
        public static string TranCreateTableSolvaTia { get { return @"
                    CREATE TABLE [dbo].[spSolvaTiaResponse](
	                    [numero_doc] [varchar](20) NULL,
	                    [tipo_factu] [varchar](10) NULL,
	                    [codsucu] [varchar](10) NULL,
	                    [IsPrincipal] [int] NULL,
	                    [Id] [int] NULL,
	                    [code_IdException] [int] NULL, 
	                    [Function] [int] NULL,
	                    [no_unico] [varchar](50) NULL,
	                    [no_estacion] [varchar](50) NULL,
	                    [cust_code] [varchar](15) NULL,
	                    [customer_name] [varchar](90) NULL,
	                    [customer_identif] [varchar](20) NULL,
	                    [issuccess] [bit] NULL,
	                    [message] [varchar](1000) NULL,
	                    [ip] [varchar](20) NULL,
	                    [code] [varchar](50) NULL,
	                    [reference] [varchar](50) NULL,
	                    [voucher_num] [varchar](50) NULL,
	                    [order_number] [varchar](20) NULL,
	                    [sequence] [varchar](10) NULL,
	                    [approval] [varchar](10) NULL,
	                    [lote] [varchar](10) NULL,
	                    [resposecode] [varchar](10) NULL,
	                    [isdeferred] [bit] NULL,
	                    [datetime] [varchar](30) NULL,
	                    [amount] [decimal](18, 6) NULL,
	                    [authid] [varchar](20) NULL,
	                    [merchantid] [varchar](50) NULL,
	                    [terminal_id] [varchar](50) NULL,
	                    [bank] [varchar](50) NULL,
	                    [datablock] [varchar](max) NULL,
	                    [ins_SolvaTia] [varchar](max) NULL,
                        [tipo_tdc] [varchar](30) NULL
                    ) ON [PRIMARY]"; }
        }



        /// <summary>
        /// Holds the insert template, which GetInsertSolvaTia fills in by text replacement.
        /// </summary>
        public static string TranInsertSolvaTia { get { return @"INSERT INTO [spSolvaTiaResponse] ([IsPrincipal],[Id],[code_IdException],
                    [Function],[no_unico],[no_estacion],[cust_code],[customer_name],[customer_identif],[issuccess],[message],[ip],[code],
                    [reference],[voucher_num],[order_number],[sequence],[approval],[lote],[resposecode],[isdeferred],[datetime],[amount],
                    [authid],[merchantid],[terminal_id],[bank],[datablock],[ins_SolvaTia],[numero_doc],[tipo_factu],[codsucu]) 
                    VALUES(@IsPrincipal,@Id,@code_IdException,@Function,@no_unico,
                    @no_estacion,@cust_code,@customer_name,@customer_identif,@issuccess,@message,@ip,@code,@reference,@voucher_num,@order_number,@sequence,
                    @approval,@lote,@resposecode,@isdeferred,@datetime,@amount,@authid,@merchantid,@terminal_id,@bank,@datablock,@ins_SolvaTia,
                    @numero_doc, @tipo_factu, @codsucu)"; }
        }


        /// <summary>
        /// Updates every row with the given Id. Id is not unique in this table.
        /// </summary>
        public static string TranUpdateSolvaTia { get { return @"UPDATE [spSolvaTiaResponse] SET [no_unico] = @no_unico, [no_estacion] = @no_estacion,[Function] = @Function, [cust_code] = @cust_code,
                                                    [customer_name] = @customer_name, [customer_identif] = @customer_identif, [issuccess] = @issuccess,
                                                    [message] = @message, [ip] = @ip, [code] = @code, [reference] = @reference, [voucher_num] = @voucher_num,
                                                    [order_number] = @order_number, [datablock] = @datablock, [code_IdException] = @code_IdException
                                                    WHERE [Id] = @Id"; }
        }


        /// <summary>
        /// Returns rows for one IsPrincipal value, ordered by id.
        /// </summary>
        public static string GetSolvaTia { get { return @"SELECT numero_doc, tipo_factu, codsucu, IsPrincipal, Id, code_IdException, Function, no_unico, no_estacion, cust_code, customer_name,
                        customer_identif, issuccess, message, ip, code, reference, voucher_num, order_number, sequence, approval, lote,
                        resposecode, isdeferred, datetime, amount, authid, merchantid, terminal_id, bank, datablock, ins_SolvaTia, tipo_tdc
                        FROM spSolvaTiaResponse WHERE IsPrincipal = @IsPrincipal ORDER BY id"; }
        }


        /// <summary>
        /// Turns each string into a quoted literal, with null or empty becoming ''. The booleans
        /// become the idError or idSucces codes (bIssuccess also the issuccess bit). Id has no
        /// argument and is left NULL.
        /// </summary>
        public static string GetInsertSolvaTia(int nStatus, string sNumeroD, string sTipoFact, string sCodSucu, int nFunction, string sUniqueSpId, string sStationId, string sCodClie, string sCliente, string sID3, bool bIssuccess,
            string smessage, string sidIP, string scode, string sreference, string svoucher, string sordernumber, string ssequence, string sapproval, string slote,string sresponsecode,bool bIsdeferred,string sdatetime, decimal damount,string sauthid,string sidmerchant, string sterminal, string sbank, 
            string sdatablock, string sJson) 
        {
            string sQuery = string.Empty;
            sQuery = InitPaymentInstruments.TranInsertSolvaTia;

            sQuery = sQuery.Replace("@IsPrincipal", nStatus.ToString());
            sQuery = sQuery.Replace("@Id", "NULL");
            sQuery = sQuery.Replace("@numero_doc", ToSqlLiteral(THelperValidate.TIsNullOrEmpty(sNumeroD) ? "" : sNumeroD));
            sQuery = sQuery.Replace("@tipo_factu", ToSqlLiteral(THelperValidate.TIsNullOrEmpty(sTipoFact) ? "" : sTipoFact));
            sQuery = sQuery.Replace("@codsucu", ToSqlLiteral(THelperValidate.TIsNullOrEmpty(sCodSucu) ? "" : sCodSucu));
            sQuery = sQuery.Replace("@Function", nFunction.ToString());
            sQuery = sQuery.Replace("@no_unico", ToSqlLiteral(THelperValidate.TIsNullOrEmpty(sUniqueSpId) ? "" : sUniqueSpId));
            sQuery = sQuery.Replace("@no_estacion", ToSqlLiteral(THelperValidate.TIsNullOrEmpty(sStationId) ? "" : sStationId));
            sQuery = sQuery.Replace("@cust_code", ToSqlLiteral(THelperValidate.TIsNullOrEmpty(sCodClie) ? "" : sCodClie));
            sQuery = sQuery.Replace("@customer_name", ToSqlLiteral(THelperValidate.TIsNullOrEmpty(sCliente) ? "" : sCliente));
            sQuery = sQuery.Replace("@customer_identif", ToSqlLiteral(THelperValidate.TIsNullOrEmpty(sID3) ? "" : sID3));
            sQuery = sQuery.Replace("@issuccess", (bIssuccess == false ? 0 : 1).ToString());
            // Must run before the @code replace, because "@code" is a prefix of
            // "@code_IdException".
            sQuery = sQuery.Replace("@code_IdException", (!bIssuccess ? idError.Codigo_Cargado : idSucces.Procesado).ToString());            
            sQuery = sQuery.Replace("@message", ToSqlLiteral(THelperValidate.TIsNullOrEmpty(smessage) ? "" : smessage));
            sQuery = sQuery.Replace("@ip", ToSqlLiteral(THelperValidate.TIsNullOrEmpty(sidIP) ? "" : sidIP));
            sQuery = sQuery.Replace("@code", ToSqlLiteral(THelperValidate.TIsNullOrEmpty(scode) ? "" : scode));
            sQuery = sQuery.Replace("@reference", ToSqlLiteral(THelperValidate.TIsNullOrEmpty(sreference) ? "" : sreference));
            sQuery = sQuery.Replace("@voucher_num", ToSqlLiteral(THelperValidate.TIsNullOrEmpty(svoucher) ? "" : svoucher));
            sQuery = sQuery.Replace("@order_number", ToSqlLiteral(THelperValidate.TIsNullOrEmpty(sordernumber) ? "" : sordernumber));
            sQuery = sQuery.Replace("@sequence", ToSqlLiteral(THelperValidate.TIsNullOrEmpty(ssequence) ? "" : ssequence));
            sQuery = sQuery.Replace("@approval", ToSqlLiteral(THelperValidate.TIsNullOrEmpty(sapproval) ? "" : sapproval));
            sQuery = sQuery.Replace("@lote", ToSqlLiteral(THelperValidate.TIsNullOrEmpty(slote) ? "" : slote));
            sQuery = sQuery.Replace("@resposecode", ToSqlLiteral(THelperValidate.TIsNullOrEmpty(sresponsecode) ? "" : sresponsecode));
            sQuery = sQuery.Replace("@isdeferred",(!bIsdeferred ? idError.Codigo_Cargado : idSucces.Procesado).ToString());
            sQuery = sQuery.Replace("@datetime", ToSqlLiteral(THelperValidate.TIsNullOrEmpty(sdatetime) ? "" : sdatetime));
            sQuery = sQuery.Replace("@amount", damount.ToString(System.Globalization.CultureInfo.InvariantCulture));
            sQuery = sQuery.Replace("@authid", ToSqlLiteral(THelperValidate.TIsNullOrEmpty(sauthid) ? "" : sauthid));
            sQuery = sQuery.Replace("@merchantid", ToSqlLiteral(THelperValidate.TIsNullOrEmpty(sidmerchant) ? "" : sidmerchant));
            sQuery = sQuery.Replace("@terminal_id", ToSqlLiteral(THelperValidate.TIsNullOrEmpty(sterminal) ? "" : sterminal));
            sQuery = sQuery.Replace("@bank", ToSqlLiteral(THelperValidate.TIsNullOrEmpty(sbank) ? "" : sbank));
            sQuery = sQuery.Replace("@datablock", ToSqlLiteral(THelperValidate.TIsNullOrEmpty(sdatablock) ? "" : sdatablock));
            sQuery = sQuery.Replace("@ins_SolvaTia", ToSqlLiteral(THelperValidate.TIsNullOrEmpty(sJson) ? "" : sJson));
            
            return sQuery;
        }

        /// <summary>
        /// Doubles single quotes and wraps the result in quotes. null becomes ''.
        /// </summary>
        private static string ToSqlLiteral(string value)
        {
            return "'" + (value ?? string.Empty).Replace("'", "''") + "'";
        }
        #endregion
    }
}
