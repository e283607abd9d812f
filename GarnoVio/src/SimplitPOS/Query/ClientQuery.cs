/*
 * Collects SQL text and procedure names for client lookup, client-linked order lines, purchase
 * totals over a date range, and customer discounts that are in force. Each property returns a
 * fixed string, and the caller fills its positional placeholders. Placeholders in quotes are text,
 * and bare ones must be numeric. Several filters follow the pattern ('{n}' IS NULL OR
 * RTRIM(LTRIM('{n}')) = '' OR condition), so a blank value switches that filter off instead of
 * matching nothing. The detail queries share one join over TA_PACKTOGO and its detail lines, and
 * they differ in extra joins and in the document filter.
 */
using System.Linq;

namespace GarnoVio.SimplitPOS.Query
{
    public static class ClientQuery
    {
        /// <summary>
        /// Holds a bare name rather than a SQL statement, so it has no placeholders.
        /// </summary>
        public static string TranInsertClient => @"TranInsertClient";

        /// <summary>
        /// {0} is the company, {1} the client id, {2} the RIF and {3} a name fragment. With {1}–{3}
        /// all blank, every active client of the company is listed. Id and RIF must match exactly
        /// after trimming, while the name is a contains match. SELECT * plus the aliases returns
        /// client_code, individual_name and individual_rif twice.
        /// </summary>
        public static string GetClient => @"SELECT *,client_code as codigo_cliente,individual_name as nombre_cliente,individual_rif as rif_cliente FROM dbo.sa_client WHERE 
                                                company_id={0} AND 
                                                is_active='S' AND         
                                                ('{1}' IS NULL OR RTRIM(LTRIM('{1}')) = '' OR ( client_id = RTRIM(LTRIM('{1}'))))  AND 
                                                ('{2}' IS NULL OR RTRIM(LTRIM('{2}')) = '' OR ( individual_rif = (RTRIM(LTRIM('{2}')))))  AND 
                                                ('{3}' IS NULL OR RTRIM(LTRIM('{3}')) = '' OR ( individual_name LIKE '%'+RTRIM(LTRIM('{3}'))+'%'))";

        /// <summary>
        /// Reads the lines of one TA_PACKTOGO document with client, item, tax and price data. {0}
        /// is the document number: it appears bare on a.doc_number and quoted in the TA_CORRSALE
        /// lookup. {1} is the price list, {2} the document's company and {3} the company for
        /// TA_CORRSALE. discount_rate is the unexpired TA_DISC_CUST rate with the latest effective
        /// date, or 0 if there is none. The price is the SA_ITEM_PRICE row valid today, or 0. Only
        /// a TA_CORRSALE entry with bonus &gt; 0 qualifies, and the = comparison needs that lookup
        /// to return at most one row.
        /// </summary>
        public static string GetClientDetail => @"
                                                SELECT  a.client_id,'discount_rate'=ISNULL((SELECT top 1 DISC_RATE FROM ta_disc_cust WHERE ta_disc_cust.COMPANY_ID=a.company_id AND ta_disc_cust.CLIENT_ID=a.client_id AND ta_disc_cust.EXPIRE_DATE>=getdate() ORDER BY EFFECTIVE_DATE DESC),0),e.client_type
                                                ,b.item_id as Codigo_Producto,b.quantity as Cantidad,e.client_code as codigo_cliente,e.client_type,e.individual_name as nombre_cliente,e.branch_office
                                                ,c.item_name as Descripción_Producto, ISNULL((SELECT price FROM SA_ITEM_PRICE f WHERE f.company_id=a.company_id AND f.item_id=b.item_id AND f.effective_date<=getdate() AND f.expire_date>=getdate() AND f.price_list_id={1}),0)AS Precio_Producto
                                                ,d.tax_rate/100 as Porcentaje,e.individual_rif as rif_cliente,a.doc_id,a.created_by,d.tax_id,d.tax_class,'descr_disc'=(SELECT discount_descr FROM TA_DISCOUNT WHERE Company_Id=a.company_id AND Doc_ID=a.doc_id AND Doc_Number=a.Doc_Number),0 as is_kilig,b.weight as Peso  
                                                FROM TA_PACKTOGO a 
                                                INNER JOIN TA_PACKTOGO_DET b ON (a.company_id=b.company_id AND a.doc_id=b.doc_id AND a.doc_number=b.doc_number) 
                                                INNER JOIN SA_ITEM c ON (b.company_id=c.company_id AND b.item_id=c.item_id) 
                                                INNER JOIN TA_TAX_RATE d ON (b.tax_rate_id=d.tax_rate_id)
                                                INNER JOIN dbo.sa_client e ON (e.company_id=a.company_id and a.client_id=e.client_id)
                                                WHERE a.doc_number={0} AND a.company_id={2} AND a.doc_id IN(SELECT document_id FROM TA_DOCUMENT WHERE corre_type_id=(SELECT 
                                                corre_type_id FROM TA_CORRSALE WHERE company_id={3} AND doc_number='{0}' AND bonus > 0
                                                ))";

        /// <summary>
        /// Adds terminal_name from SA_USER_TERMINAL, matched on the document's creator and
        /// terminal. Because this is an inner join, lines without such a row are dropped. It has no
        /// bonus &gt; 0 condition, and {0}–{3} mean the same as in GetClientDetail.
        /// </summary>
        public static string GetClientDetailV2 => @"SELECT  a.client_id,'discount_rate'=ISNULL((SELECT top 1 DISC_RATE FROM ta_disc_cust WHERE ta_disc_cust.COMPANY_ID=a.company_id AND ta_disc_cust.CLIENT_ID=a.client_id AND ta_disc_cust.EXPIRE_DATE>=getdate() ORDER BY EFFECTIVE_DATE DESC),0),e.client_type
                                                    ,b.item_id as Codigo_Producto,b.quantity as Cantidad,e.client_code as codigo_cliente,e.client_type,e.individual_name as nombre_cliente,e.branch_office
                                                    ,c.item_name as Descripción_Producto, ISNULL((SELECT price FROM SA_ITEM_PRICE f WHERE f.company_id=a.company_id AND f.item_id=b.item_id AND f.effective_date<=getdate() AND f.expire_date>=getdate() AND f.price_list_id={1}),0)AS Precio_Producto
                                                    ,d.tax_rate/100 as Porcentaje,e.individual_rif as rif_cliente,a.doc_id,a.created_by,d.tax_id,d.tax_class,'descr_disc'=(SELECT discount_descr FROM TA_DISCOUNT WHERE Company_Id=a.company_id AND Doc_ID=a.doc_id AND Doc_Number=a.Doc_Number),0 as is_kilig,b.weight as Peso ,g.terminal_name  
                                                    FROM TA_PACKTOGO a 
                                                    INNER JOIN TA_PACKTOGO_DET b ON (a.company_id=b.company_id AND a.doc_id=b.doc_id AND a.doc_number=b.doc_number) 
                                                    INNER JOIN SA_ITEM c ON (b.company_id=c.company_id AND b.item_id=c.item_id) 
                                                    INNER JOIN TA_TAX_RATE d ON (b.tax_rate_id=d.tax_rate_id)
                                                    INNER JOIN dbo.sa_client e ON (e.company_id=a.company_id and a.client_id=e.client_id)
                                                    inner join SA_USER_TERMINAL g on g.company_id=a.company_id and g.user_id=a.created_by and g.terminal_id=a.terminal_id
                                                    WHERE a.doc_number={0} AND a.company_id={2} AND a.doc_id IN(SELECT document_id FROM TA_DOCUMENT WHERE corre_type_id=(SELECT 
                                                    corre_type_id FROM TA_CORRSALE WHERE company_id={3} AND doc_number='{0}' 
                                                    ))";
        /// <summary>
        /// Client columns come from the SA_CLIENT row whose RIF equals {4}, not from the document's
        /// client. The join on e still requires the document's client to exist, and discount_rate
        /// is still read for a.client_id. If several clients share that RIF, each line is repeated
        /// once per match.
        /// </summary>
        public static string GetClientDetailOffline => @"SELECT  a.client_id,'discount_rate'=ISNULL((SELECT top 1 DISC_RATE FROM ta_disc_cust WHERE ta_disc_cust.COMPANY_ID=a.company_id AND ta_disc_cust.CLIENT_ID=a.client_id AND ta_disc_cust.EXPIRE_DATE>=getdate() ORDER BY EFFECTIVE_DATE DESC),0),s.client_type
                                                    ,b.item_id as Codigo_Producto,b.quantity as Cantidad,s.client_code as codigo_cliente,s.client_type,s.individual_name as nombre_cliente,s.branch_office
                                                    ,c.item_name as Descripción_Producto, ISNULL((SELECT price FROM SA_ITEM_PRICE f WHERE f.company_id=a.company_id AND f.item_id=b.item_id AND f.effective_date<=getdate() AND f.expire_date>=getdate() AND f.price_list_id={1}),0)AS Precio_Producto
                                                    ,d.tax_rate/100 as Porcentaje,s.individual_rif as rif_cliente,a.doc_id,a.created_by,d.tax_id,d.tax_class,'descr_disc'=(SELECT discount_descr FROM TA_DISCOUNT WHERE Company_Id=a.company_id AND Doc_ID=a.doc_id AND Doc_Number=a.Doc_Number),0 as is_kilig,b.weight as Peso ,g.terminal_name  
                                                    FROM TA_PACKTOGO a 
                                                    INNER JOIN TA_PACKTOGO_DET b ON (a.company_id=b.company_id AND a.doc_id=b.doc_id AND a.doc_number=b.doc_number) 
                                                    INNER JOIN SA_ITEM c ON (b.company_id=c.company_id AND b.item_id=c.item_id) 
                                                    INNER JOIN TA_TAX_RATE d ON (b.tax_rate_id=d.tax_rate_id)
                                                    INNER JOIN dbo.sa_client e ON (e.company_id=a.company_id and a.client_id=e.client_id)
                                                    inner join SA_USER_TERMINAL g on g.company_id=a.company_id and g.user_id=a.created_by and g.terminal_id=a.terminal_id
                                                    inner join SA_CLIENT s on s.company_id=a.company_id and s.individual_rif='{4}'
                                                    WHERE a.doc_number={0} AND a.company_id={2} AND a.doc_id IN(SELECT document_id FROM TA_DOCUMENT WHERE corre_type_id=(SELECT 
                                                    corre_type_id FROM TA_CORRSALE WHERE company_id={3} AND doc_number='{0}' 
                                                    ))";

        /// <summary>
        /// Sums line amounts of document type {1} for client {2} in company {0}, counting a null or
        /// blank lign_amount as 0. Only documents dated from {3} to {4} inclusive count, with
        /// doc_status below 2 and no doc_fisc. Dates use style 103, which is day/month/year. With
        /// no matching rows the result is NULL rather than 0.
        /// </summary>
        public static string GetAmountBuyed => @"Select sum(iif(lign_amount is null or ltrim(rtrim(lign_amount))='',0,lign_amount)) as amount_buyed FROM TA_CORRSALEITEM WHERE Company_Id={0} AND DOC_ID='{1}' AND doc_number in(SELECT doc_number from TA_CORRSALE where company_id={0} and client_id='{2}' AND CAST(doc_date AS DATE) BETWEEN CONVERT(DATE,'{3}',103) AND CONVERT(DATE,'{4}',103) and doc_status<2 and doc_fisc is null)";

        /// <summary>
        /// Adds up amount_limit over the in-force, positive-rate discounts of client {1} in company
        /// {0}, and yields NULL when there are none.
        /// </summary>
        public static string GetValidOffer => @"SELECT sum(amount_limit) as amount_limit FROM TA_DISC_CUST WHERE EFFECTIVE_DATE<=GETDATE() AND EXPIRE_DATE>=GETDATE() AND DISC_RATE>0 AND COMPANY_ID={0} AND CLIENT_ID='{1}'";
        /// <summary>
        /// {1} is a file_id prefix (a starts-with match) and {2} an exact client id. When both are
        /// blank, every current discount of company {0} is returned, highest rate first.
        /// </summary>
        public static string GetOfferV2 => @"SELECT  *
                                            FROM TA_DISC_CUST 
                                            WHERE EFFECTIVE_DATE<=GETDATE() AND 
                                            EXPIRE_DATE>=GETDATE() AND 
                                            DISC_RATE>0 AND COMPANY_ID={0} 
                                            AND ('{1}' IS NULL OR RTRIM(LTRIM('{1}')) = '' OR ( file_id LIKE RTRIM(LTRIM('{1}'))+'%'))
                                            AND ('{2}' IS NULL OR RTRIM(LTRIM('{2}')) = '' OR ( client_id = RTRIM(LTRIM('{2}'))))
                                            ORDER BY disc_rate desc";

        /// <summary>
        /// Restricted to doc_id 'TKOFF' and company {1}. The price uses each line's own
        /// price_list_id instead of a placeholder, and no discount rate is read.
        /// </summary>
        public static string GetOfferDetail => @"SELECT b.item_id as Codigo_Producto,b.quantity as Cantidad,cli.client_code as codigo_cliente,cli.client_type,cli.individual_name as nombre_cliente,cli.branch_office
                                            ,item.item_name as Descripción_Producto,    ISNULL((SELECT price FROM SA_ITEM_PRICE ip WHERE ip.company_id=a.company_id AND ip.item_id=b.item_id AND ip.effective_date<=getdate() AND ip.expire_date>=getdate() AND ip.price_list_id=b.price_list_id),0)AS Precio_Producto
                                            ,tax.tax_rate/100 as Porcentaje,cli.individual_rif as rif_cliente,a.doc_id,a.created_by
                                            ,tax.tax_id,tax.tax_class						                  
                                            ,'descr_disc'=(SELECT discount_descr FROM TA_DISCOUNT WHERE Company_Id=a.company_id AND Doc_ID=a.doc_id AND Doc_Number=a.Doc_Number)
                                            ,b.weight as Peso   
                                            FROM TA_PACKTOGO a 
                                            INNER JOIN TA_PACKTOGO_DET b ON (a.company_id=b.company_id AND a.doc_id=b.doc_id AND a.doc_number=b.doc_number) 
                                            INNER JOIN SA_ITEM item ON (b.company_id=item.company_id AND b.item_id=item.item_id) 
                                            INNER JOIN TA_TAX_RATE tax ON (b.tax_rate_id=tax.tax_rate_id)
                                            INNER JOIN dbo.sa_client cli ON (cli.company_id=a.company_id and a.client_id=cli.client_id)
                                            WHERE a.doc_number={0} 
											and a.company_id={1}
                                            AND a.doc_id IN('TKOFF')";

        /// <summary>
        /// {0} and {2} go in bare, while {1} and {3}–{5} go in quoted. EXEC passes them
        /// positionally, so their order must match the procedure's parameters.
        /// </summary>
        public static string InsertAdicClieData => "EXEC Sp_InsertAdicClieInsertClient {0},'{1}',{2},'{3}','{4}','{5}'";
    }
}
