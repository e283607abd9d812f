/*
 * Holds SQL texts that reload a pending sale document and its lines, and build per-line rows
 * carrying fiscal serial, correlative, tax and related-invoice fields, as static string
 * properties. GetDocument finds waiting headers (doc_status 0, doc_fisc NULL), and the detail
 * queries then read the lines of one doc_number. The serial-detail variants split by the
 * correlative type's valid_saint flag: 1 for GetSerialDetailAtoA, 0 for GetSeriDetail, and no
 * filter in GetSerialDetailAtoB. The validation texts test item tax codes through TA_SWAP. Slots
 * are numbered composite-format items: quoted for text, bare for numbers.
 */
using System.Linq;

namespace GarnoVio.SimplitPOS.Query
{
    /// <summary>
    /// Every member returns a fixed string and the class holds no state; the three Traza members
    /// are plain messages, not SQL.
    /// </summary>
    public static class DocumentLoadQuery
    {
        /// <summary>
        /// Returns pending headers of correl_id '{0}' in company {1} for terminal '{2}' and creator
        /// '{3}', with doc_date between '{4}' and '{5}' including both ends. Rows come highest
        /// doc_number first, so a caller taking the first row gets the highest number.
        /// </summary>
        public static string GetDocument => @"SELECT *
                                            FROM TA_CORRSALE
                                            WHERE correl_id = '{0}'
                                            AND doc_status = 0
                                            AND doc_fisc IS NULL
                                            AND company_id={1} AND terminal_id='{2}' AND created_by='{3}' AND doc_date BETWEEN '{4}' AND '{5}' order by doc_number desc
                                            ";

        /// <summary>
        /// Lines of one pending document, selected by company {0}, doc_number '{1}', correl_id
        /// '{2}' and org_generation_number '{3}'. discount_amount spreads the document's
        /// TA_DISCOUNT total over lines by their share of doc_amount and adds the line's own
        /// discount. For example, a total of 10, doc_amount 200, a line of 50 and an item discount
        /// of 2 give 10/200*50+2 = 4.5. ISNULL makes the spread 0 when no discount row exists, and
        /// doc_amount must be non-zero for the division. Both joins are inner, so a line needs its
        /// TA_CORRSALEPYME row.
        /// </summary>
        public static string GetDocumentDetail => @"SELECT a.week,'client_id'=ISNULL(a.client_id,''),c.document_detail_id,c.item_id,c.description,c.price,c.item_quantity,a.created_by AS owner,
		                                        ((ISNULL((SELECT sum(discount_amount) FROM TA_DISCOUNT WHERE company_id=b.company_id AND doc_id=b.document_id AND doc_number=b.doc_number),0)/a.doc_amount)*c.lign_amount)+c.discount_amount AS discount_amount,
                                                c.discount_amount as 'discount_item',c.tax_id,c.tax_rate,c.tax_amount,c.lign_amount AS amount,1 as document_detail_type,c.item_code,b.doc_amount,a.bonus,b.document_id,'flname'='','fl'='',c.secure_value,c.secure_text,c.secure_data,c.btw,c.is_plato_principal, c.price_original,c.tax_class,0 as is_kilig,c.weight,1 AS USER 
                                                FROM TA_CORRSALE a INNER JOIN TA_CORRSALEITEM c ON (a.company_id=c.company_id AND a.doc_number=c.doc_number) INNER JOIN TA_CORRSALEPYME b ON (a.company_id=b.company_id AND a.doc_number=b.doc_number) WHERE a.company_id = {0}
                                                AND a.doc_number = '{1}'
                                                AND a.doc_status in (0)
                                                AND a.doc_fisc IS NULL
                                                AND a.correl_id = '{2}'
                                                AND a.org_generation_number='{3}'";


        /// <summary>
        /// Fiscal line rows for doc_number '{1}' of company {0} whose type has fiscal_type '{2}'.
        /// item_amount is the line amount less its discount; discount_amount is returned only while
        /// setting 2038 reads 'N', otherwise 0. item_discrate is discount over line amount times
        /// 100, so 5 of 50 gives 10, and a zero line amount gives 0. When BTW is non-empty it
        /// replaces both tax columns. Otherwise item_taxrate is tax_rate and discount_tax is
        /// tax_rate*100, so 0.16 becomes 16. For fiscal_type 'NV', lot_nro is 999999999.
        /// </summary>
        public static string GetSerialDetailAtoB => @"                                                
                            SELECT ta_correlativetypeb.fiscal_type as doc_type,sa_correlativetype.correl as fiscal_correl,ta_corrsaleitem.item_id,sa_correlativetype.machine_id as fiscal_serie,
                                ta_corrsaleitem.item_quantity as item_qty,(ta_corrsaleitem.lign_amount-ta_corrsaleitem.discount_amount) AS item_amount,'N' as poscommand_flat,
                              IIF((SELECT setting_value FROM TA_SETTING WHERE settingkey_id=2038 AND company_id=ta_corrsale.company_id)='N',
                            ta_corrsaleitem.discount_amount,0) AS discount_amount,
                              IIF(BTW IS NULL OR BTW='',ta_corrsaleitem.tax_rate,BTW) as item_taxrate, 
                              ta_corrsaleitem.tax_amount as item_taxamt,0 AS discount_percent,iif(ta_corrsaleitem.lign_amount = 0,0,(ta_corrsaleitem.discount_amount/ta_corrsaleitem.lign_amount)*100) AS item_discrate, 
                              ta_corrsaleitem.tax_rate AS tax_rate,ta_corrsaleitem.tax_id,ta_corrsaleitem.price,ta_corrsale.doc_number as invoiceidno,iif(ta_correlativetypeb.fiscal_type='NV','N/A',ta_corrsale.doc_number) as invoiceNumber,
                              ta_corrsale.doc_date as invoiceDate,'N' as invoice_print_time,'N' as invoice_print_date,'N' as report_reset_invoice_no,iif(btw IS NULL OR btw='',ta_corrsaleitem.tax_rate*100,btw) as discount_tax,ta_corrsale.mac_address,
                              table_name.client_id as customer_code,table_name.contributor_rif as customer_taxid,table_name.contributor_name as customer_name,table_name.contributor_address as customer_address,
                              item.item_name as item_description,IIF(table_name.client_type=3,1,NULL) as exempt,
                              IIF(table_name.client_id IN (SELECT client_id FROM SA_CLIENT WHERE tax_type='A19'),'Y','N') as discount_tax_include,'N' as show_gst_time_period, ta_corrsale.saint_correl_id as sa_correlative_id,ta_corrsale.saint_cor_type_id as sa_correlative_type_id,iif((SELECT countrY_code from sa_company where company_id=ta_corrsale.company_id fetch next 1 row only)='BO',1,0) as valid_correl,
                              IIF(ta_correlativetypeb.fiscal_type='NV',999999999,ta_corrsaleitemfi.lote_nro) as lot_nro,
                              ta_corrsale.reason,
                              IIF(ta_correlativetypeb.fiscal_type='NV','N/A',ta_corrsaleitemfi.doc_number_for) as adj_invoice_Number,
                         IIF(ta_correlativetypeb.fiscal_type='NV',CONVERT(datetime,'1901-01-01'),ta_corrsaleitemfi.date_for) as adj_invoice_Date,
                         ta_corrsaleitemfi.control_number_for as control_number,ta_corrsaleitemfi.type_ncn_for as type_adj_invoice_Number,
                        IIF(ta_correlativetypeb.fiscal_type='NV',CONVERT(datetime,'1901-01-01'),ta_corrsaleitemfi.date_for) AS date_for,
                         ta_corrsaleitemfi.control_number_for,ta_correlativetypeb.fiscal_type,ta_corrsaleitemfi.type_ncn_for,ta_corrsaleitemfi.number_for,ta_corrsaleitemfi.imponible_amount_for,
                         ta_corrsaleitemfi.tax_amount_for,ta_corrsaleitemfi.total_amt_for,ta_corrsale.generation_number,
                         ta_corrsale.control_number,table_name.correl_id_secondary,'N' as 'PrintBonus','END' as 'END',item.weight AS ITEM_WEIGHT, iif(ta_corrsale.user_login is null or ta_corrsale.user_login ='','SIMPLITPOS',ta_corrsale.user_login) AS user_login, ta_corrsale.document_cashbox_id as document_cashbox_id, ta_corrsale.cashbox_id,terminal_id,1 as isdefault,ta_corrsaleitem.lign_amount,ta_corrsale.Bonus as bonus
                         FROM TA_CORRSALE ta_corrsale 
                         INNER JOIN SA_CLIENT table_name ON (table_name.company_id=ta_corrsale.company_id 
                         AND table_name.client_id=ta_corrsale.client_id ) 
                         INNER JOIN TA_CORRSALEITEM ta_corrsaleitem ON (ta_corrsale.company_id=ta_corrsaleitem.company_id AND ta_corrsale.doc_number=ta_corrsaleitem.doc_number) 
                         INNER JOIN SA_ITEM item ON (
                         item.company_id=ta_corrsaleitem.company_id 
                         AND item.item_id= ta_corrsaleitem.item_id) 
                         INNER JOIN TA_CORRSALEITEMFI ta_corrsaleitemfi ON (ta_corrsaleitemfi.company_id = ta_corrsaleitem.company_id AND ta_corrsaleitemfi.doc_number=ta_corrsaleitem.doc_number 
                         AND ta_corrsaleitemfi.document_detail_type=ta_corrsaleitem.document_detail_type AND ta_corrsaleitemfi.document_detail_id=ta_corrsaleitem.document_detail_id) 
                         INNER JOIN SA_CORRELATIVETYPE sa_correlativetype ON (
                         sa_correlativetype.company_id=ta_corrsale.company_id 
                         AND sa_correlativetype.corre_type_id=ta_corrsale.corre_type_id) INNER JOIN TA_CORRELATIVETYPE ta_correlativetypeb ON (ta_correlativetypeb.company_id=ta_corrsale.company_id AND ta_correlativetypeb.corre_type_id=ta_corrsale.corre_type_id)
                         INNER JOIN SA_DOCCORRELATIVETYPE sa_doccorrelativetype ON (sa_doccorrelativetype.correl_ntc_id = sa_correlativetype.correl_id) WHERE ta_corrsale.company_id={0}
                         AND ta_corrsale.doc_number='{1}' AND ta_correlativetypeb.fiscal_type='{2}'";

        /// <summary>
        /// Same row shape as GetSerialDetailAtoB but limited to types with valid_saint 1. It sets
        /// invoice_print_time 'Y', fixes discount_tax_include at 'N', and returns the raw lote_nro,
        /// saint_correl_id and saint_cor_type_id columns. For fiscal_type 'NV', invoiceNumber and
        /// adj_invoice_Number come back as 'N/A'. Every join is inner, so a line without a
        /// TA_CORRSALEITEMFI row or an SA_DOCCORRELATIVETYPE match drops out. Several
        /// SA_DOCCORRELATIVETYPE matches repeat each line.
        /// </summary>
        public static string GetSerialDetailAtoA => @"SELECT ta_correlativetypeb.fiscal_type as doc_type,sa_correlativetype.correl as fiscal_correl,ta_corrsaleitem.item_id,sa_correlativetype.machine_id as fiscal_serie,ta_corrsaleitem.item_quantity as item_qty,(ta_corrsaleitem.lign_amount-ta_corrsaleitem.discount_amount) AS item_amount,'N' as poscommand_flat,IIF((SELECT setting_value FROM TA_SETTING WHERE settingkey_id=2038 AND company_id=ta_corrsale.company_id)='N',ta_corrsaleitem.discount_amount,0) AS discount_amount,
     IIF(BTW IS NULL OR BTW='',ta_corrsaleitem.tax_rate,BTW) as item_taxrate, ta_corrsaleitem.tax_amount as item_taxamt,0 AS discount_percent,iif(ta_corrsaleitem.lign_amount = 0,0,(ta_corrsaleitem.discount_amount/ta_corrsaleitem.lign_amount)*100) AS item_discrate, ta_corrsaleitem.tax_rate AS tax_rate,
     ta_corrsaleitem.tax_id,ta_corrsaleitem.price,ta_corrsale.doc_number AS invoiceIdNo,iif(ta_correlativetypeb.fiscal_type='NV','N/A',ta_corrsale.doc_number) as invoiceNumber,ta_corrsale.doc_date as invoiceDate,'Y' as invoice_print_time,'N' as invoice_print_date,'N' as report_reset_invoice_no,iif(btw IS NULL OR btw='',ta_corrsaleitem.tax_rate*100,btw) as discount_tax,
     ta_corrsale.mac_address,table_name.client_id as customer_code,table_name.contributor_rif as customer_taxid,table_name.contributor_name as customer_name,
     table_name.contributor_address as customer_address,item.item_name as item_description,IIF(table_name.client_type=3,1,NULL) as exempt,'N' as 'discount_tax_include','N' as show_gst_time_period,ta_corrsale.saint_correl_id ,
     ta_corrsale.saint_cor_type_id ,iif((SELECT countrY_code from sa_company where company_id=ta_corrsale.company_id fetch next 1 row only)='BO',1,0) as valid_correl,
     ta_corrsaleitemfi.lote_nro,iif(ta_correlativetypeb.valid_saint=1,ta_corrsale.reason,'') as reason,
	IIF(ta_correlativetypeb.fiscal_type='NV','N/A',ta_corrsaleitemfi.doc_number_for) as adj_invoice_Number
,IIF(ta_correlativetypeb.fiscal_type='NV',CONVERT(datetime,'1901-01-01'),ta_corrsaleitemfi.date_for) as adj_invoice_Date
	,ta_corrsaleitemfi.control_number_for ,ta_corrsaleitemfi.type_ncn_for ,ta_correlativetypeb.fiscal_type,ta_corrsaleitemfi.type_ncn_for,ta_corrsaleitemfi.number_for,ta_corrsaleitemfi.imponible_amount_for,ta_corrsaleitemfi.tax_amount_for,ta_corrsaleitemfi.total_amt_for 
,IIF(ta_correlativetypeb.fiscal_type='NV',IIF(ta_correlativetypeb.valid_saint=1,ta_corrsale.generation_number,'10112020'),ta_corrsale.generation_number) as generation_number
	,ta_corrsale.control_number,table_name.correl_id_secondary
         ,'N' as 'PrintBonus','END' as 'END', item.weight AS ITEM_WEIGHT, iif(ta_corrsale.user_login is null or ta_corrsale.user_login ='','SIMPLITPOS',ta_corrsale.user_login) AS user_login,
         ta_corrsale.document_cashbox_id as document_cashbox_id, ta_corrsale.cashbox_id,terminal_id,1 as isdefault,ta_corrsaleitem.lign_amount,ta_corrsale.Bonus as bonus

	FROM TA_CORRSALE ta_corrsale INNER JOIN SA_CLIENT table_name ON (table_name.company_id=ta_corrsale.company_id AND table_name.client_id=ta_corrsale.client_id) 
		INNER JOIN TA_CORRSALEITEM ta_corrsaleitem ON (ta_corrsale.company_id=ta_corrsaleitem.company_id AND ta_corrsale.doc_number=ta_corrsaleitem.doc_number) 
		INNER JOIN SA_ITEM item ON (item.company_id=ta_corrsaleitem.company_id AND item.item_id=ta_corrsaleitem.item_id) 
		INNER JOIN TA_CORRSALEITEMFI ta_corrsaleitemfi ON (ta_corrsaleitemfi.company_id=ta_corrsaleitem.company_id AND ta_corrsaleitemfi.doc_number=ta_corrsaleitem.doc_number 
		AND ta_corrsaleitemfi.document_detail_type=ta_corrsaleitem.document_detail_type AND ta_corrsaleitemfi.document_detail_id=ta_corrsaleitem.document_detail_id) 
		INNER JOIN SA_CORRELATIVETYPE sa_correlativetype ON (sa_correlativetype.company_id=ta_corrsale.company_id AND sa_correlativetype.corre_type_id=ta_corrsale.corre_type_id) 
		INNER JOIN TA_CORRELATIVETYPE ta_correlativetypeb ON (ta_correlativetypeb.company_id=ta_corrsale.company_id AND ta_correlativetypeb.corre_type_id=ta_corrsale.corre_type_id) 
		INNER JOIN SA_DOCCORRELATIVETYPE sa_doccorrelativetype ON (sa_doccorrelativetype.correl_ntc_id=sa_correlativetype.correl_id) 
		WHERE ta_corrsale.company_id={0} 
	AND ta_corrsale.doc_number='{1}'  
	and ta_correlativetypeb.valid_saint=1
	AND ta_correlativetypeb.fiscal_type='{2}'";

        /// <summary>
        /// Lot number of the first line row found for doc_number '{1}'. The left join keeps lines
        /// without a TA_CORRSALEITEMFI row, which give NULL, and TOP 1 without ORDER BY picks any
        /// one line.
        /// </summary>
        public static string GetLotDetail => @"SELECT TOP 1 ta_corrsaleitemfi.lote_nro FROM ta_corrsaleitem LEFT JOIN ta_corrsaleitemfi on(
	 ta_corrsaleitem.company_id=ta_corrsaleitemfi.company_id AND ta_corrsaleitem.doc_number=ta_corrsaleitemfi.doc_number AND ta_corrsaleitem.document_detail_type=ta_corrsaleitemfi.document_detail_type AND ta_corrsaleitem.document_detail_id=ta_corrsaleitemfi.document_detail_id
	) WHERE ta_corrsaleitem.company_id={0} AND ta_corrsaleitem.doc_number='{1}'";

		/// <summary>
		/// Fiscal line rows for types with valid_saint 0, so lot_nro is always 999999999 and reason
		/// always empty. {0} serves as both company_id and companyLicence, and {1} is doc_number.
		/// valid_impresora is 1 when the machine_id of correlative type '{3}' equals this
		/// document's. valid_doc compares this row's generation_number with that of the first
		/// document, by ascending doc_number, that passes the subquery's filters for cash box '{4}'
		/// and user '{5}', excluding '{6}'. Equal gives 1; none found gives 0. user_cashbox is
		/// codigo_ws when code_saint differs from it, else user_login.
		/// </summary>
		public static string GetSeriDetail => @"SELECT ta_correlativetypeb.fiscal_type as doc_type,sa_correlativetype.correl as fiscal_correl,ta_corrsaleitem.item_id,sa_correlativetype.machine_id as fiscal_serie
                                            , ta_corrsaleitem.item_quantity as item_qty,(ta_corrsaleitem.lign_amount-ta_corrsaleitem.discount_amount) AS item_amount,'N' as poscommand_flat
                                            ,IIF((SELECT setting_value FROM TA_SETTING WHERE settingkey_id=2038 AND company_id=ta_corrsale.company_id)='N',ta_corrsaleitem.discount_amount,0) AS discount_amount
                                            ,IIF(BTW IS NULL OR BTW='',ta_corrsaleitem.tax_rate,BTW) as item_taxrate, ta_corrsaleitem.tax_amount as item_taxamt,0 AS discount_percent,iif(ta_corrsaleitem.lign_amount = 0,0,(ta_corrsaleitem.discount_amount/ta_corrsaleitem.lign_amount)*100) AS item_discrate, ta_corrsaleitem.tax_rate AS tax_rate,ta_corrsaleitem.tax_id,ta_corrsaleitem.price,ta_corrsale.doc_number AS invoiceIdNo,iif(ta_correlativetypeb.fiscal_type='NV','N/A',ta_corrsale.doc_number) as invoiceNumber,ta_corrsale.doc_date as invoiceDate,'Y' as invoice_print_time,'N' as invoice_print_date,'N' as report_reset_invoice_no,iif(btw IS NULL OR btw='',ta_corrsaleitem.tax_rate*100,btw) as discount_tax,ta_corrsale.mac_address
                                            ,table_name.client_id as customer_code,table_name.contributor_rif as customer_taxid,table_name.contributor_name as customer_name,table_name.contributor_address as customer_address
                                            ,item.item_name as item_description,IIF(table_name.client_type=3,1,NULL) as exempt,'N' as 'discount_tax_include','N' as show_gst_time_period
                                            ,ta_corrsale.saint_correl_id ,ta_corrsale.saint_cor_type_id ,iif((SELECT countrY_code from sa_company where company_id=ta_corrsale.company_id fetch next 1 row only)='BO',1,0) as valid_correl
                                            ,iif(ta_correlativetypeb.valid_saint=1,ta_corrsaleitemfi.lote_nro,999999999)
                                            as lot_nro,iif(ta_correlativetypeb.valid_saint=1,ta_corrsale.reason,'') as reason,
	                                        IIF(ta_correlativetypeb.fiscal_type='NV','N/A',ta_corrsaleitemfi.doc_number_for) as adj_invoice_Number
                                            ,IIF(ta_correlativetypeb.fiscal_type='NV',CONVERT(datetime,'1901-01-01'),ta_corrsaleitemfi.date_for) as adj_invoice_Date
	                                        ,ta_corrsaleitemfi.control_number_for ,ta_corrsaleitemfi.type_ncn_for ,ta_correlativetypeb.fiscal_type,ta_corrsaleitemfi.type_ncn_for,ta_corrsaleitemfi.number_for,ta_corrsaleitemfi.imponible_amount_for,ta_corrsaleitemfi.tax_amount_for,ta_corrsaleitemfi.total_amt_for 
                                            ,ta_corrsale.generation_number,ta_corrsale.control_number,table_name.correl_id_secondary
                                            ,'N' as 'PrintBonus','END' as 'END',item.weight AS ITEM_WEIGHT, iif(ta_corrsale.user_login is null or ta_corrsale.user_login ='','SIMPLITPOS',ta_corrsale.user_login) AS user_login, ta_corrsale.document_cashbox_id as document_cashbox_id, ta_corrsale.cashbox_id,terminal_id,1 as isdefault,ta_corrsaleitem.lign_amount,ta_corrsale.Bonus as bonus
                                            ,iif((((SELECT MACHINE_ID FROM SA_CORRELATIVETYPE WHERE CORRE_TYPE_ID='{3}')=sa_correlativetype.machine_id and ta_correlativetypeb.valid_saint=0) or ta_correlativetypeb.valid_saint=1),1,0) as 'valid_impresora'
                                           , '' as valid_control
                                          , iif((SELECT TOP 1 generation_number from ta_corrsale where company_id=ta_corrsale.company_id and ta_corrsale.generation_number<ta_corrsale.doc_number and ta_correlativetypeb.fiscal_type!='NV' and ta_corrsale.cashbox_id='{4}' and ta_corrsale.user_id='{5}' and ta_corrsale.doc_number!='{6}' order by doc_number asc)=ta_corrsale.generation_number,1,0) as 'valid_doc',
                                          iif(ta_correlativetypeb.code_saint!=userdat.codigo_ws,userdat.codigo_ws,userdat.user_login) as user_cashbox,
                                            (SELECT top 1  [CODE]FROM TaSPUpdateDownloadApp WHERE SEED =391 AND companyLicence ='{0}')AS GTM, (SELECT top 1  [NAME]  FROM [TaSPUpdateDownloadApp] WHERE SEED =391 AND companyLicence ='{0}')AS GTM_VERSION,
(SELECT top 1  [CODE] FROM [TaSPUpdateDownloadApp]  WHERE SEED =393 AND companyLicence ='{0}')AS SIMPLITINSTALLATIONWIZARD, (SELECT top 1  [NAME] FROM [TaSPUpdateDownloadApp] WHERE SEED =393 AND companyLicence ='{0}')AS SIMPLITINSTALLATIONWIZARD_VERSION,
(SELECT top 1[CODE] FROM [TaSPUpdateDownloadApp] WHERE SEED =397 AND companyLicence ='{0}')AS SUBSERVICIOFISCAL, (SELECT top 1  [NAME]  FROM [TaSPUpdateDownloadApp]  WHERE SEED =397 AND companyLicence ='{0}')AS SUBSERVICIOFISCAL_VERSION,
(SELECT top 1  [CODE]  FROM [TaSPUpdateDownloadApp]  WHERE SEED =397 AND companyLicence ='{0}')AS SUBSERVICIOCE, (SELECT top 1  [NAME]  FROM [TaSPUpdateDownloadApp]  WHERE SEED =397 AND companyLicence ='{0}')AS SUBSERVICIOCE_VERSION
, iif(userdat.user_level=0,0,1) as isconsol,'consol_correl_id'=(SELECT correlative_start FROM ta_cashbox where company_id={0} and cashbox_id='{4}'),'sql'='SELECT correlative_start FROM ta_cashbox where company_id={0} and cashbox_id=''{4}''',falgConsol=''
                                        ,(SELECT SETTING_VALUE FROM TA_SETTING WHERE SETTINGKEY_ID=21001 AND COMPANY_ID=ta_corrsale.COMPANY_ID) AS rif_beneficiario_descuento
                                        , case
                                        when ta_correlativetypeb.fiscal_type='NV' then (SELECT TIPO_NC_ND from TA_REGIMEN_FISCAL WHERE COMPANY_ID=ta_corrsale.company_id and DOC_NUMBER=ta_corrsale.doc_number and RETENTION_ID=ta_corrsaleitemfi.doc_number_for and DOC_ID=ta_corrsale.doc_id)
                                        else '' end as 'tipo_doc_relacionado_retencion'
                                        FROM TA_CORRSALE ta_corrsale 
                                        INNER JOIN SA_CLIENT table_name ON (table_name.company_id=ta_corrsale.company_id 
                                        AND table_name.client_id=ta_corrsale.client_id ) 
                                        INNER JOIN TA_CORRSALEITEM ta_corrsaleitem ON (ta_corrsale.company_id=ta_corrsaleitem.company_id AND ta_corrsale.doc_number=ta_corrsaleitem.doc_number) 
                                        INNER JOIN SA_ITEM item ON (item.company_id=ta_corrsaleitem.company_id AND item.item_id= ta_corrsaleitem.item_id) 
                                        INNER JOIN TA_CORRSALEITEMFI ta_corrsaleitemfi ON (ta_corrsaleitemfi.company_id = ta_corrsaleitem.company_id AND ta_corrsaleitemfi.doc_number=ta_corrsaleitem.doc_number 
                                        AND ta_corrsaleitemfi.document_detail_type=ta_corrsaleitem.document_detail_type AND ta_corrsaleitemfi.document_detail_id=ta_corrsaleitem.document_detail_id) 
                                        INNER JOIN SA_CORRELATIVETYPE sa_correlativetype ON (sa_correlativetype.company_id=ta_corrsale.company_id AND sa_correlativetype.corre_type_id=ta_corrsale.corre_type_id) 
                                        INNER JOIN TA_CORRELATIVETYPE ta_correlativetypeb ON (ta_correlativetypeb.company_id=ta_corrsale.company_id AND ta_correlativetypeb.corre_type_id=ta_corrsale.corre_type_id)
                                        INNER JOIN SA_DOCCORRELATIVETYPE sa_doccorrelativetype ON (sa_doccorrelativetype.correl_ntc_id = sa_correlativetype.correl_id)
	                                    inner join SA_USER userdat on ta_corrsale.user_id=userdat.user_id and ta_corrsale.company_id=userdat.company_id
                                        WHERE ta_corrsale.company_id={0} 
	                                    AND ta_corrsale.doc_number='{1}'
	                                    AND ta_correlativetypeb.valid_saint=0";

        /// <summary>
        /// Returns swap 0 or 1 per kilig line (is_kilig 'S') of doc_number '{1}' in company {0},
        /// and only while an SA_INTERFACEFILE row with tran_status_if 'N' exists.
        /// dbo.FN_NumBtwRange receives the TA_SWAP row's BTW together with 7.001 and either 22.000
        /// (fiscal_type 'IMP') or 18.000. A result of 0 gives swap 0; any other value, NULL
        /// included, gives 1. The WHERE tests on TA_CORRELATIVETYPE drop rows without that type
        /// despite the left join. Only valid_saint 0 types outside fiscal_type 'NV' count here.
        /// </summary>
        public static string Validate_BtwSecondPrintingAndNotFiscal => @"SELECT iif((select * from dbo.FN_NumBtwRange(swap.BTW,7.001,IIF(a.fiscal_type='IMP',22.000,18.000))) = 0,0,1) as swap from ta_corrsale j
                                inner join SA_INTERFACEFILE f on (j.company_id=f.company_id and j.doc_id=f.doc_id and j.doc_number=f.doc_number and f.tran_status_if='N')
                                left join TA_CORRSALEITEM d on(d.company_id=j.company_id and d.doc_number=j.doc_number and is_kilig='S')
                                left join TA_CORRELATIVETYPE a on (j.company_id=a.company_id and j.corre_type_id=a.corre_type_id)
		                        left join SA_CLIENT h on ( a.company_id=h.company_id and j.client_id=h.client_id)
                                left join TA_SWAP swap on(d.company_id=swap.company_id and swap.txb='A' and d.item_id=swap.item_source and d.btw is not null and d.btw!='' and d.btw=swap.txd) 
                                
                                where 
                                a.correl_type!='N' 
                                AND j.company_id={0} 
                                and j.doc_number='{1}'
                                and a.valid_saint=0
                                and a.fiscal_type!='NV'";
        /// <summary>
        /// Same query without the valid_saint 0 and fiscal_type 'NV' filters, so it also covers
        /// those types and documents.
        /// </summary>
        public static string Validate_BtwSecondPrintingAndNotFiscalSAINT => @"SELECT iif((select * from dbo.FN_NumBtwRange(swap.BTW,7.001,IIF(a.fiscal_type='IMP',22.000,18.000))) = 0,0,1) as swap from ta_corrsale j
                                inner join SA_INTERFACEFILE f on (j.company_id=f.company_id and j.doc_id=f.doc_id and j.doc_number=f.doc_number and f.tran_status_if='N')
                                left join TA_CORRSALEITEM d on(d.company_id=j.company_id and d.doc_number=j.doc_number and is_kilig='S')
                                left join TA_CORRELATIVETYPE a on (j.company_id=a.company_id and j.corre_type_id=a.corre_type_id)
		                        left join SA_CLIENT h on ( a.company_id=h.company_id and j.client_id=h.client_id)
                                left join TA_SWAP swap on(d.company_id=swap.company_id and swap.txb='A' and d.item_id=swap.item_source and d.btw is not null and d.btw!='' and d.btw=swap.txd) 
                                
                                where 
                                a.correl_type!='N' 
                                AND j.company_id={0} 
                                and j.doc_number='{1}'";

		/// <summary>
		/// Total of lign_amount for goods lines (is_goods 'S') with document_detail_id up to 128,
		/// across every document of company {0} sharing generation_number '{1}' and correl_id
		/// '{2}'. When no line matches, SUM returns NULL rather than 0.
		/// </summary>
		public static string GetAdvacementForDocument => @"Select sum(lign_amount) as advacement from TA_CORRSALEITEM where is_goods='S' and company_id={0} and doc_number in(Select doc_number from TA_CORRSALE where generation_number='{1}' and company_id={0} and correl_id ='{2}') and document_detail_id<=128";

		/// <summary>
		/// Removes the TA_WAIT rows with seed '{1}' in company {0}; there is no other filter, so
		/// every row with that seed goes.
		/// </summary>
		public static string DeleteWaitDoc => @"DELETE TA_WAIT WHERE COMPANY_ID={0} AND SEED='{1}'";

        /// <summary>
        /// Variant of GetDocumentDetail with upper-case columns. {1} is the company, {2} is
        /// returned as-is in TOKEN, {3} is doc_number, {4} correl_id and {5} org_generation_number.
        /// NAME joins doc_number, saint_correl_id and the correlative type's correl with
        /// underscores, so A10, 7 and X give A10_7_X. With string +, a NULL part makes NAME NULL
        /// under the default setting. VALUE and PATH come back empty, and discount_amount uses the
        /// same spread formula as GetDocumentDetail.
        /// </summary>
        public static string GetDocumentDetail_rest => @"SELECT(select top 1  y.afiliate_id from sa_company y WHERE COMPANY_ID={1} and y.is_active='S' order by y.company_id desc) as AFILIATE_ID, 'WEEK' = ta.WEEK, 'CLIENT_ID' = ISNULL(ta.CLIENT_ID, ''), tb.DOCUMENT_DETAIL_ID, tb.ITEM_ID, tb.DESCRIPTION, tb.PRICE, tb.ITEM_QUANTITY, ta.CREATED_BY AS OWNER, 'DISCOUNT_AMOUNT' = ((ISNULL((SELECT SUM(DISCOUNT_AMOUNT) FROM TA_DISCOUNT WHERE COMPANY_ID = tc.COMPANY_ID AND DOC_ID = tc.DOCUMENT_ID AND DOC_NUMBER = tc.DOC_NUMBER), 0) / ta.DOC_AMOUNT) * tb.LIGN_AMOUNT) + tb.DISCOUNT_AMOUNT, tb.DISCOUNT_AMOUNT AS 'DISCOUNT_ITEM', tb.TAX_ID, tb.TAX_RATE, tb.TAX_AMOUNT, tb.LIGN_AMOUNT AS AMOUNT, 1 AS DOCUMENT_DETAIL_TYPE, tb.ITEM_CODE, tc.DOC_AMOUNT, ta.BONUS, tc.DOCUMENT_ID, tb.BTW, 'NAME'=(tc.DOC_NUMBER + '_' + ta.SAINT_CORREL_ID+'_'+(SELECT CORREL FROM SA_CORRELATIVETYPE WHERE CORRE_TYPE_ID=ta.SAINT_COR_TYPE_ID)), CONVERT(VARBINARY(MAX),'')VALUE, CONVERT(NVARCHAR(MAX),'')PATH, CONVERT(NVARCHAR(MAX),'{2}')TOKEN, 1 AS IS_ACTIVE FROM TA_CORRSALE TA INNER JOIN TA_CORRSALEITEM TB ON (TA.COMPANY_ID = TB.COMPANY_ID AND TA.DOC_NUMBER = TB.DOC_NUMBER) INNER JOIN TA_CORRSALEPYME TC ON (TA.COMPANY_ID = TC.COMPANY_ID AND TA.DOC_NUMBER = TC.DOC_NUMBER) WHERE TA.COMPANY_ID = {1} AND TA.DOC_NUMBER = '{3}' AND CORREL_ID = '{4}' AND TA.DOC_STATUS IN(0)AND TA.DOC_FISC IS NULL AND TA.ORG_GENERATION_NUMBER = '{5}'";

		/// <summary>
		/// Per-line data for one document of company {3}; {4} (the doc_number) goes in bare. cont
		/// and CashboxNumber count POSCOMMAND rows of week {0} with is_daily '{1}', the latter only
		/// where num_caja LIKE '{2}', so {2} may carry % or _ wildcards. descr_disc is the trimmed
		/// doc_number followed by the trimmed doc_fisc, and is NULL when doc_fisc is NULL. fl and
		/// flname come from the document's TA_DISC_CUST row.
		/// </summary>
		public static string GetDocumentDetailForCommand => @"select b.correlative_start,'cont'=(SELECT count(correlative_start) FROM POSCOMMAND WHERE id IN(SELECT ID FROM POSCOMMAND WHERE week={0} AND is_daily='{1}'))as cont,
                                                        b.document_cashbox_id,'CashboxNumber'=(SELECT COUNT(num_caja) as num_caja FROM POSCOMMAND WHERE week={0} AND num_caja like '{2}' AND is_daily='{1}') 
                                                        ,'cod_client'=ISNULL(a.client_id,'')
                                                        ,'item_name'=h.item_name,'descr_disc'=(TRIM(b.doc_number)+TRIM(b.doc_fisc))
                                                        ,'fl'=(SELECT file_id FROM TA_DISC_CUST WHERE company_id= a.company_id AND disc_cust_id=a.Disc_Cust_ID)
                                                        ,'flname'=(SELECT individual_name FROM TA_DISC_CUST WHERE company_id= a.company_id AND disc_cust_id=a.Disc_Cust_ID)
                                                        ,f.is_kilig,h.weight as PESO, 1 as USER,a.created_by as user_login
                                                        from TA_CORRSALE a
                                                        inner join TA_CORRSALEITEM f on a.company_id=f.company_id and a.doc_number=f.doc_number
                                                        inner join TA_CORRSALEPYME b on a.company_id=b.company_id and a.doc_number=b.doc_number
                                                        inner join SA_ITEM h on f.company_id= h.company_id and f.item_id=h.item_id
                                                        where a.company_id={3} and a.doc_number={4}";

        // Trace texts of the advance details of a document (DocumentLoadDAL).
        public static string TrazaDetAdvacenments => "Inicio detalle de anticipos del documento";
        public static string TrazaErrDetAdvacenments => "Error en el detalle de anticipos: ";
        public static string TrazaEndDetAdvacenments => "Fin detalle de anticipos del documento";
        /// <summary>Lines of a waiting document for the sheet {sheetServer} of {boffice} when the full POS document tables are not there (SheetDAL).</summary>
        public static string GetDocumentDetailLight => @"SELECT sales.CodItem AS item_id, sales.Descrip1 AS description, sales.Precio AS price, sales.Cantidad AS item_quantity, sales.MtoTax AS tax_amount,
                                                            sales.TotalItem AS amount, {SalesTipoPvp}, f.CodClie AS client_id, f.CodUsua AS owner
                                                        FROM SAFACT f INNER JOIN SAITEMFAC sales ON sales.CodSucu = f.CodSucu AND sales.TipoFac = f.TipoFac AND sales.NumeroD = f.NumeroD
                                                        INNER JOIN TaSpSheet sh ON sh.numeroD = f.NumeroD
                                                        WHERE sh.sheet = '{sheetServer}' AND f.CodSucu = '{boffice}' ORDER BY sales.NroLinea";
    }
}
