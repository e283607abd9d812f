/*
 * Holds the SQL texts and stored-procedure names behind cash-box opening, closing, extraction,
 * reversal and report work, as static string properties of one class. Most texts use numbered
 * composite-format slots: quoted slots take text, and bare slots are pasted in as numbers or SQL
 * fragments. A few use other token styles instead: named braces, angle-bracket tokens, #...#
 * markers or @ parameters. Each of those needs its own substitution. Several members hold only a
 * procedure name, and the AC and CD report inserts repeat the base inserts into the same RPT_V2
 * tables.
 */
using System;
using System.Linq;

namespace GarnoVio.SimplitPOS.Query
{
  /// <summary>
  /// Every member is a get-only property returning a string literal, so the class keeps no state
  /// and reading members in any order gives the same text; nothing here runs SQL by itself.
  /// </summary>
  public static  class CashBoxQuery
    {
        /// <summary>
        /// Reads one sale header joined to its company for cash box {0}, company {1}, correlative
        /// type {2} and correl_id {3}. All four slots are unquoted, so each must be a numeric
        /// literal. The tax column falls back to 0.16 when the company's percent_tax is NULL, and
        /// the literal 'IVA' comes back as an unnamed column.
        /// </summary>
        public static string GetTemplate => @"SELECT z.DocFisc as DOC_FISC,z.Bonus as Bonus,z.Serie as Serie,z.Generation_Number as Generation_Number
	                                            ,z.Control_Number as Control_Number,z.doc_status as doc_status,z.doc_number as doc_number
	                                            ,c.contributor_name,c.contributor_rif,c.contributor_address,c.warning_days,c.nex_payment,c.mac_address,c.afiliate
	                                            ,'IVA',isnull(c.percent_tax,0.16),c.country_code,c.corre_type_id,c.correl,z.org_generation_number
	                                             from ta_corrsale z 
                                            inner join Sa_company c ON c.company_id=z.company_id
                                            WHERE z.cashbox_id={0} and z.company_id={1} and z.corre_type_id={2} and correl_id={3}";

        /// <summary>
        /// Unlike GetTemplate, {0} is the quoted fiscal_type and {1}, {2} are cash box and company.
        /// The company row must match both the company and the correlative type. Only rows with
        /// doc_status up to 99, doc_fisc 'N' and afiliate_id among the listed values pass. The tax
        /// rate comes from a scalar subquery over 'IVA' rates whose effective/expire window
        /// contains GETDATE(): no row yields NULL, and more than one raises an error. correl_id
        /// falls back to the company's value when the sale's is NULL, so NULL and 5 give 5.
        /// </summary>
        public static string GetTemplateV2 => @"SELECT d.fiscal_type,z.DocFisc as DOC_FISC,ISNULL(z.Bonus,0.00) as Bonus,z.Serie as Serie,z.Generation_Number as Generation_Number
	                                            ,z.Control_Number as Control_Number,z.doc_status as doc_status,z.doc_number as doc_number
	                                            ,c.contributor_name,c.contributor_rif,c.contributor_address,c.warning_days,c.nex_payment,c.mac_address,c.afiliate
	                                            ,'IVA'
                                                ,(SELECT A.TAX_RATE
	                                                FROM TA_TAX_RATE A
	                                                 INNER JOIN TA_TAX B ON b.tax_type_ve=A.tax_type_ve
	                                                 WHERE b.tax_type='IVA' AND A.effective_date<=GETDATE() AND A.expire_date>=GETDATE())--,c.percent_tax
                                                ,c.country_code,c.corre_type_id,'correl_id'= ISNULL(z.correl_id,c.correl_id) 
	                                            from ta_corrsale z 
                                                inner join Sa_CorrelativeType d on z.corre_type_id=d.corre_type_id 
                                                inner join Sa_company c ON d.company_id=c.company_id and d.corre_type_id=c.corre_type_id
                                                WHERE d.fiscal_type='{0}' and  z.cashbox_id={1} and z.company_id={2} and z.doc_status<=99 and doc_fisc='N'
									            and c.afiliate_id in (1,3,6) ";
        #region insert
        /// <summary>
        /// This and the next three members hold only a stored-procedure name with no slots, so any
        /// arguments have to travel as command parameters rather than be formatted into the text.
        /// </summary>
        public static string TranPostCashBox => @"TranPostCashBox";
        public static string TranPostCashBoxDet => @"TranPostCashBoxDet";
        public static string TranPostCashBoxDenom => @"TranPostCashBoxDenom";
        public static string TranUpdateCashBox => @"TranUpdateCashBox";
        #endregion

        #region  consultas y otros
        /// <summary>
        /// Whole cash-box row for cash box {0} in company {1}; both slots are unquoted and must be
        /// numbers.
        /// </summary>
        public static string GetCashBox => @"SELECT * FROM TA_CashBox where cashbox_id={0} and company_id={1}";
        /// <summary>
        /// Lists closed (tran_status_cashbox 'C') and posted (is_posted 'S') cash boxes of cashier
        /// '{1}' in company {0} whose date_close equals '{2}' exactly. Código uses codigo_ws unless
        /// it is NULL or only spaces, in which case it uses user_login. The per-box figures are
        /// correlated subqueries. NumOP counts sale headers. ExpBase and EXPIVA sum line base and
        /// tax with ISNULL, so a box with no sales gives 0 rather than NULL. ExpItems counts only
        /// lines with is_status 'S'. Versions is the first affcode of affiliate 12 for the company.
        /// </summary>
        public static string GetCashierWithSales => @"SELECT
		                                            (
			                                            case 
			                                            when ltrim(rtrim(c.codigo_ws))='' then c.user_login 
			                                            when c.codigo_ws is null then c.user_login 
			                                            else c.codigo_ws 
			                                            end 
		                                            ) as Código,
		                                            a.user_id as Cajero,a.date_open as Fecha_Apertura,a.date_close as Fecha_Cierre,(SELECT COUNT(doc_number)AS ExpOp FROM dbo.TA_CORRSALE WHERE cashbox_id=a.cashbox_id AND company_id=a.company_id) as NumOP 
		                                            ,(SELECT ISNULL(SUM(ISNULL(d.base_imp,0)),0) FROM TA_CORRSALE s INNER JOIN ta_corrsaleitem d ON(s.doc_number=d.doc_number) 
		                                            WHERE s.cashbox_id=a.cashbox_id AND s.company_id=a.company_id) as ExpBase 
		                                            ,(SELECT ISNULL(SUM(ISNULL(d.tax_imp,0)),0) FROM TA_CORRSALE s INNER JOIN ta_corrsaleitem d ON(s.doc_number=d.doc_number) 
		                                            WHERE s.cashbox_id=a.cashbox_id AND s.company_id=a.company_id) as EXPIVA 
		                                            ,(SELECT COUNT(doc_number)AS ExpOp FROM dbo.TA_corrsaleitem WHERE cashbox_id=a.cashbox_id AND company_id=a.company_id) as ItemsFacturados  
		                                            ,(SELECT COUNT(doc_number)AS ExpOp FROM dbo.TA_corrsaleitem WHERE cashbox_id=a.cashbox_id AND company_id=a.company_id AND is_status='S') as ExpItems ,SUM(a.amount)as Monto,a.cashbox_id as Caja
		                                            ,(SELECT TOP 1 affcode FROM TA_AFFILIATE WHERE company_id={0} AND afiliate_id=12) AS Versions,1 as Estatus,c.user_id as Codigo,a.seed as Semilla FROM TA_CashBox a INNER JOIN Sa_User c ON (a.user_id=c.user_id AND a.company_id=c.company_id)
		                                            where a.company_id={0} and a.user_id='{1}' and a.date_close='{2}' and a.is_posted='S' and tran_status_cashbox='C' group by c.user_login,c.codigo_ws,a.user_id,a.date_open,a.date_close,a.amount,a.cashbox_id,c.user_id,a.seed";

        /// <summary>
        /// Returns closed turns (tran_status_turn 'C') of company {0} that opened at or after '{2}'
        /// and closed at or before '{3}', earliest close first; with a non-empty {1}, only turns
        /// whose user_id_open equals it pass.
        /// </summary>
        public static string GetHorario => @"SELECT turn_id as id_turno, company_id as company_id, date_open as Apertura, date_close as Cierre FROM TA_TURN
							                WHERE company_id ={0} and tran_status_turn='C' and (case when'{1}'='' then '0' else user_id_open end)='{1}'
							                and date_open >='{2}' and date_close <='{3}'
							                ORDER BY date_close ASC";

        /// <summary>
        /// One row for cash box {1} of user '{3}' in company {0}. Every join is inner, so a row
        /// appears only through terminal '{2}' and only when document 'CTZ', its currency, its
        /// document-currency row and payment type 1 all exist. When {4} is the text 'true', ExpBase
        /// and EXPIVA sum sales stored under cashbox_id '0' instead of this box; any other value
        /// sums this box. level_perc and tpv_decimal carry the company's values only when the box's
        /// cierre_consolida is 'N', otherwise 0.
        /// </summary>
        public static string GetCashBoxCons => @"SELECT a.cashbox_id,t.user_login,a.user_id as id_usuario, t.codigo_ws, a.date_open as hora_apertura, a.date_close as hora_cierre,a.document_cashbox_id as num_doc, q.terminal_id, w.document_id, r.symbol,q.terminal_name
                                                    ,r.currency_id,r.is_decimal,x.level_amount_rnd,a.amount as monto,'false'is_autorize,(select top 1 affcode from TA_AFFILIATE where company_id={0} and afiliate_id=12)as Version 
                                                    ,(SELECT ISNULL(SUM(ISNULL(d.base_imp,0)),0) FROM TA_CORRSALE s INNER JOIN ta_corrsaleitem d ON(s.doc_number=d.doc_number) 
                                                    WHERE s.cashbox_id=case when'{4}'='true' then '0' else a.cashbox_id END AND s.company_id=a.company_id) as ExpBase 
                                                    ,(SELECT ISNULL(SUM(ISNULL(d.tax_imp,0)),0) FROM TA_CORRSALE s INNER JOIN ta_corrsaleitem d ON(s.doc_number=d.doc_number) 
                                                    WHERE s.cashbox_id=case when'{4}'='true' then '0' else a.cashbox_id END AND s.company_id=a.company_id) as EXPIVA 
                                                    ,(select iif(a.cierre_consolida='N',e.level_perc,0) from SA_Company e where e.company_id=a.company_id) as level_perc
													,(select iif(a.cierre_consolida='N',e.tpv_decimal,0) from SA_Company e where e.company_id=a.company_id) as tpv_decimal
                                                    FROM TA_CASHBOX a inner join SA_USER t on t.company_id=a.company_id and a.user_id= t.user_id 
                                                    inner join SA_USER_TERMINAL q on q.company_id = t.company_id and q.user_id=t.user_id and q.terminal_id = '{2}'
                                                    inner join TA_DOCUMENT w on w.company_id=a.company_id and w.document_id='CTZ'
                                                    inner join SA_CURRENCY r on r.currency_id=w.currency_id
                                                    inner join TA_DOCUMENT_CURRENCY x on x.document_id=w.document_id and x.currency_id=r.currency_id and x.company_id=a.company_id
                                                    inner join TA_PAYMENT_TYPE_DOCUMENT y on y.document_id=w.document_id and y.company_id=a.company_id and y.payment_type_id in (1)
                                                    where a.company_id={0} and a.cashbox_id={1} and a.user_id='{3}'";


        /// <summary>
        /// Same text and slots as GetCashBoxCons, kept as a separate member, so a change to one
        /// does not reach the other.
        /// </summary>
        public static string GetCashBoxCons_User => @"SELECT a.cashbox_id,t.user_login,a.user_id as id_usuario, t.codigo_ws, a.date_open as hora_apertura, a.date_close as hora_cierre,a.document_cashbox_id as num_doc, q.terminal_id, w.document_id, r.symbol,q.terminal_name
                                                    ,r.currency_id,r.is_decimal,x.level_amount_rnd,a.amount as monto,'false'is_autorize,(select top 1 affcode from TA_AFFILIATE where company_id={0} and afiliate_id=12)as Version 
                                                    ,(SELECT ISNULL(SUM(ISNULL(d.base_imp,0)),0) FROM TA_CORRSALE s INNER JOIN ta_corrsaleitem d ON(s.doc_number=d.doc_number) 
                                                    WHERE s.cashbox_id=case when'{4}'='true' then '0' else a.cashbox_id END AND s.company_id=a.company_id) as ExpBase 
                                                    ,(SELECT ISNULL(SUM(ISNULL(d.tax_imp,0)),0) FROM TA_CORRSALE s INNER JOIN ta_corrsaleitem d ON(s.doc_number=d.doc_number) 
                                                    WHERE s.cashbox_id=case when'{4}'='true' then '0' else a.cashbox_id END AND s.company_id=a.company_id) as EXPIVA 
                                                    ,(select iif(a.cierre_consolida='N',e.level_perc,0) from SA_Company e where e.company_id=a.company_id) as level_perc
													,(select iif(a.cierre_consolida='N',e.tpv_decimal,0) from SA_Company e where e.company_id=a.company_id) as tpv_decimal
                                                    FROM TA_CASHBOX a inner join SA_USER t on t.company_id=a.company_id and a.user_id= t.user_id 
                                                    inner join SA_USER_TERMINAL q on q.company_id = t.company_id and q.user_id=t.user_id and q.terminal_id = '{2}'
                                                    inner join TA_DOCUMENT w on w.company_id=a.company_id and w.document_id='CTZ'
                                                    inner join SA_CURRENCY r on r.currency_id=w.currency_id
                                                    inner join TA_DOCUMENT_CURRENCY x on x.document_id=w.document_id and x.currency_id=r.currency_id and x.company_id=a.company_id
                                                    inner join TA_PAYMENT_TYPE_DOCUMENT y on y.document_id=w.document_id and y.company_id=a.company_id and y.payment_type_id in (1)
                                                    where a.company_id={0} and a.cashbox_id={1} and a.user_id='{3}'";


        /// <summary>
        /// Calls Sp_GetSaintAmount with five positional arguments; {1} and {3} are quoted text and
        /// the other three are pasted in bare.
        /// </summary>
        public static string GetSaintAmount => "exec Sp_GetSaintAmount {0},'{1}',{2},'{3}',{4}";
        /// <summary>
        /// Two arguments: bare {0} followed by quoted {1}.
        /// </summary>
        public static string GetSaintAmountTotalUser => "exec Sp_GetSaintAmount_PayWay_User {0},'{1}'";

        /// <summary>
        /// Runs Sp_GetExtracts with a bare first argument and three quoted ones.
        /// </summary>
        public static string GetExtracts => "EXEC Sp_GetExtracts {0},'{1}','{2}','{3}'";
        /// <summary>
        /// Returns closed, posted cash boxes of user '{1}' in company {0}, one row per box with the
        /// user's login; codigo_ws comes back as 'N/A' when it is NULL or blank after trimming.
        /// </summary>
        public static string GetUser => "SELECT b.cashbox_id,a.user_login,a.user_id,CASE WHEN LTRIM(RTRIM(a.codigo_ws))='' THEN 'N/A' WHEN a.codigo_ws is NULL THEN 'N/A' ELSE a.codigo_ws END AS codigo_ws,b.date_open,b.date_close FROM SA_USER a INNER JOIN TA_CASHBOX b ON(a.user_id=b.user_id AND a.company_id=b.company_id) where a.company_id={0} and a.user_id='{1}' and b.tran_status_cashbox='C' and b.is_posted='S'";
        /// <summary>
        /// Returns all cash-box columns plus amount_total = amount + amount_extracts, so 100 and 20
        /// give 120, and a NULL in either gives NULL. The SA_SESSION join needs session {2} to
        /// belong to the same company and user, so another user's session returns no row.
        /// </summary>
        public static string GetInfoCashBox => @"SELECT a.*,'amount_total'=a.amount+a.amount_extracts,a.date_open as hour_open,a.date_close as hour_close,b.session_id,c.user_login,c.codigo_ws FROM TA_CASHBOX a INNER JOIN SA_SESSION b ON(a.company_id=b.company_id AND a.user_id=b.user_id) INNER JOIN SA_USER c ON (a.company_id=c.company_id AND a.user_id=c.user_id) WHERE a.cashbox_id={0} AND a.company_id={1} AND b.session_id={2}";

        #endregion

        #region post
        public static string TranUpdateStatusCashBox => @"TranUpdateStatusCashBox";
        public static string TranInsertCashBoxAudit => @"TranInsertCashBoxAudit";
        public static string TranInsertCashBoxCons => @"TranInsertCashBoxCons";
        public static string TranUpdateUnconfirmCashBox => @"TranUpdateUnconfirmCashBox";

        /// <summary>
        /// Runs SpTaCashBoxCons with bare {0} and {2} around a quoted {1}.
        /// </summary>
        public static string GetTaSpCashBoxCons => "Exec SpTaCashBoxCons {0},'{1}',{2}";
        //Extracciones
        public static string PostExtractsDeclare => @"InsertTaSpCashBoxExtractsDeclare";
        public static string PostExtracts => "InsertTaSpCashBoxExtracts";


        public static string GetReportDeleteTable => "Exec SpRialDeleteTable_ERorr {0}";

        /// <summary>
        /// Reads a table-valued function rather than a procedure; the last argument is fixed at 1
        /// and only {1} is quoted. GetReportCashBoxHead below has the same argument layout.
        /// </summary>
        public static string GetReportHead => "SELECT * FROM  dbo.RptHead({0},'{1}',{2},{3},{4},1)";
        public static string GetReportCashBoxHead => "SELECT * FROM  dbo.RptCashBoxHead({0},'{1}',{2},{3},{4},1)";
        /// <summary>
        /// Has no EXEC keyword, and SQL Server accepts a bare procedure name only as the first
        /// statement of a batch, so this text cannot follow other statements. The same holds for
        /// GetStatusTurnFromCasher, Rpt_SaleforItem, Rpt_SaleforItemConsol and GetValidateConsol.
        /// </summary>
        public static string GetReportPaymentDynamic => "Sp_GetPayWayDynamic {0},'{1}',{2},{3},{4},{5}";
        public static string GetReportPayment => "SELECT * FROM FN_GetRptSpPayment({0},'{1}',{2})";
        public static string GetReportDenominationDet => "SELECT * FROM dbo.RptCashDenominationDet({0},'{1}')";
        /// <summary>
        /// First and third arguments are quoted; the fifth is fixed at 0.
        /// </summary>
        public static string GetCashBoxUsu => "EXEC Sp_GetCashboxUser '{0}',{1},'{2}',{3},0";
        /// <summary>
        /// Finds a user of a closed, posted brigade cash box matched by seed and by either e-mail
        /// column: {3} against user_email or {4} against user_email_ios. Every slot is quoted,
        /// including the ids, so SQL Server converts them implicitly. TOP 1 without ORDER BY
        /// returns any one match.
        /// </summary>
        public static string GetReportDenominationDetUser => @"SELECT TOP 1 a.user_id FROM TA_CASHBOX AS a INNER JOIN SA_USER AS b ON (a.user_id=b.user_id AND a.company_id=b.company_id) WHERE (a.company_id='{0}') AND (a.cashbox_id='{1}') AND (a.seed='{2}') AND (a.is_posted='S') AND (a.tran_status_cashbox='C') AND (a.is_brigade='S') AND ((b.user_email='{3}') OR (b.user_email_ios='{4}'))";

        /// <summary>
        /// Arguments are not in slot order: the procedure receives {0}, '{1}', {3}, {4}, {5} and
        /// then '{2}', so the caller's {2} lands in the sixth parameter.
        /// </summary>
        public static string GetReportDenominationDetUserU => "Exec Sp_RptSpCashDenominationDetUser {0},'{1}',{3},{4},{5},'{2}'";

        /// <summary>
        /// This and the next two calls share one argument layout, so the same argument array fits
        /// all three: bare {0} and {1}, quoted {2}, bare {3} and {4}, and a fixed trailing 0.
        /// </summary>
        public static string GetReportPayInstUser => "EXEC SP_User_RptSpPayInst {0},{1},'{2}',{3},{4},0";
        public static string GetReportPayInstUser_Dynamic => "EXEC SP_User_GetPayWayDynamic {0},{1},'{2}',{3},{4},0";
        public static string GetReportZ => "EXEC SP_RptsUser_GetZ {0},{1},'{2}',{3},{4},0";
        /// <summary>
        /// The _User variant below takes the same four arguments in the same order.
        /// </summary>
        public static string Get_RptSpConsolPayInst => "Exec Sp_RptSpConsolPayInst {0},'{1}',{2},{3}";
        public static string Get_RptSpConsolPayInst_User => "Exec Sp_RptSpConsolPayInst_User {0},'{1}',{2},{3}";

        /// <summary>
        /// Same layout as the _User variant below: bare {0}, quoted {1}, bare {2} and a fixed
        /// trailing 0.
        /// </summary>
        public static string Get_RptSpC_RptSpPayInstUser => "Exec Sp_RptSpPayInstUser {0},'{1}',{2},0";
        public static string Get_RptSpC_RptSpPayInstUser_User => "Exec Sp_RptSpPayInstUser_User {0},'{1}',{2},0";


        public static string Get_RptSpC_RptSpDenominationDetUser => "Exec Sp_RptSpCashDenominationDetUser {0},'{1}','{2}','{3}'";


        /// <summary>
        /// Calls Sp_InsertBaseCash; {0} and {2} go in bare and the other three are quoted.
        /// </summary>
        public static string Insert_BaseCash => "Exec Sp_InsertBaseCash {0},'{1}',{2},'{3}','{4}'";


        public static string Get_ExtractsManual => "Exec Sp_TaSpCashBoxManualExtract {0},'{1}'";
        /// <summary>
        /// Bare {0} and {1} followed by two quoted values.
        /// </summary>
        public static string Get_ExtractsManualByDate => "Exec Sp_GeTaSpCashBoxLastManualExtract {0},{1},'{2}','{3}'";

        public static string GetStatusTurnFromCasher => "Sp_GetStatusTurnFromCasher {0},{1}";

        public static string Insert_RptSpExtractsUserHead => @"INSERT INTO RptSpExtractsUser (company_id,seed,document_id,user_id,Operation,terminal_name,user_login
        ,codigo_ws,date_open,date_close,cashbox_id,seed_turn,doc_number,amount,tran_id,note)VALUES ('{0}','{1}','{2}','{3}','{4}','{5}','{6}','{7}',convert(datetime,'{8}',103),convert(datetime,'{9}',103),'{10}','{11}','{12}','{13}','{14}','{15}')
        SET @seq=@@identity";

        /// <summary>
        /// {11} is pasted into the column list and {12}, {13} into the values list, so they carry
        /// SQL fragments that must line up: each added column needs a value, and the extracts
        /// column needs one too. For example, {0}=1, {1}=2, {2}=X, with {11} and {12} empty and
        /// {13} ',25.5', gives VALUES (1,2,'X'  ,25.5) against four columns.
        /// </summary>
        public static string Insert_RptSpExtractsUser => @"INSERT INTO RptSpExtractsUser_Det (extracts_id,payway_id,payway_name,{11} extracts) VALUES ({0},{1},'{2}' {12} {13});";

        /// <summary>
        /// {8} and {9} are converted with style 103 (day/month/year); {17} and {19} are the only
        /// unquoted values.
        /// </summary>
        public static string Insert_RptSpIncomeUser => "INSERT INTO RptSpIncomeUser_Det (company_id,seed,document_id,user_id,Operation,terminal_name,user_login,codigo_ws,date_open,date_close,cashbox_id,seed_turn,doc_number,amount,total_invoiced,payway_id,payway_name,payway_type,amount_invoiced) VALUES ('{0}','{1}','{2}','{3}','{4}','{5}','{6}','{7}',convert(datetime,'{8}',103),convert(datetime,'{9}',103),'{10}','{11}','{12}','{13}','{14}','{15}','{16}',{17},'{18}',{19})";
        /// <summary>
        /// {0}, {1}, {2} and {4} go in bare, so they must be numeric text; only the payway name is
        /// quoted.
        /// </summary>
        public static string Insert_RptSpConsolExtracts => "INSERT INTO RPTSpConsolExtracts_det (CompGrpId, CompId, Payway_id, Payway_Name, Amount) VALUES ({0}, {1}, {2}, '{3}', {4})";

        /// <summary>
        /// {4} and {5} are converted with style 103 (day/month/year), and the values list holds a
        /// literal 0 after {9}.
        /// </summary>
        public static string Insert_RptSpConsolIncome => @"INSERT INTO RptSpConsolIncome_det (company_id,terminal_name,user_login,codigo_ws,
        date_open,date_close,cashbox_id,seed_turn,doc_number,amount,total_invoiced,payway_id,payway_name,payway_type,amount_invoiced) 
        VALUES('{0}','{1}','{2}','{3}',convert(datetime,'{4}',103),convert(datetime,'{5}',103),'{6}','{7}',{8},{9},0,{10},'{11}',{12},'{13}',{14})";

        /// <summary>
        /// One denomination count per row: company, seed and seed_turn are quoted, while the ids
        /// and the quantity go in bare.
        /// </summary>
        public static string Insert_TaSpCashBoxdet => @"INSERT INTO TaSpCashBox_Det(company_id,seed,cashbox_id,seed_turn,extracts_id,payway_id,denomination_id,quantity) 
       	VALUES ('{0}','{1}',{2},'{3}',{4},{5},{6},{7})";

        public static string AddFactorTaspCashboxDet => @"Tran_AddFactorTaspCashboxDet";
        public static string UpdateFactorTaspCashboxDet => @"Tran_UpdateFactorTaspCashboxDet";

        /// <summary>
        /// Has no slots; returns the symbol of every SA_CURRENCY row whose currency_id is 'USD'.
        /// </summary>
        public static string GetSymbol => "SELECT symbol FROM SA_CURRENCY WHERE currency_id = 'USD'";
        /// <summary>
        /// Both this and Rpt_SaleforItemConsol call Sp_Rpt_SaleforItemConsol. The Consol member
        /// passes an extra literal 'Consol' as a fifth argument, and the installment pair differs
        /// in the same way.
        /// </summary>
        public static string Rpt_SaleforItem => "Sp_Rpt_SaleforItemConsol {0},'{1}',{2},{3}";
        public static string Rpt_SaleForInsta => "EXEC Sp_Rpt_SaleForInstallments '{0}',{1},{2},{3}";
        public static string Rpt_SaleforItemConsol => "Sp_Rpt_SaleforItemConsol {0},'{1}',{2},{3},'Consol'";
        public static string Rpt_SaleForInstaConsol => "EXEC Sp_Rpt_SaleForInstallments '{0}',{1},{2},{3},'Consol'";
        public static string GetValidateConsol => "Sp_GetValidateConsol";
        /// <summary>
        /// Pending reversal audit rows (status 0) of cash box {0} in company {1};
        /// GetData_CahsboxIdValidate reads the same status across the whole company.
        /// </summary>
        public static string Tbl_AuditReverse => "SELECT * FROM Tbl_AuditReverse Where cashbox_id={0} and company_id={1} AND status=0";
        public static string Save_AuditReverse => "exec Sp_SaveAuditReverse '{0}'";
        /// <summary>
        /// GetData_CahsboxConsId below has identical text, so both reach Sp_GetData_CahsboxId with
        /// a quoted first argument and two bare ones.
        /// </summary>
        public static string GetData_CahsboxId => "exec Sp_GetData_CahsboxId '{0}',{1},{2}";
        public static string GetData_CahsboxConsId => "exec Sp_GetData_CahsboxId '{0}',{1},{2}";
        public static string GetData_CahsboxIdValidate => "select cashbox_id from tbl_auditReverse Where status=0 and company_id={0}";
        /// <summary>
        /// ReverseCashBox and ReverseCashBoxCons each pass one quoted argument to their own
        /// procedure.
        /// </summary>
        public static string ReverseCashBox => "EXEC Sp_ReverseCashBoxId '{0}'";
        public static string ReverseCashBoxCons => "EXEC Sp_ReverseCashBoxCons '{0}'";
        /// <summary>
        /// Has no company filter: it updates every MOVEMENT_DATE row whose company has
        /// tax_payer_type 'ESP', setting all three columns to the quoted values {0}, {1} and {2}.
        /// </summary>
        public static string UpdateMovement => "UPDATE MOVEMENT_DATE set cashbody_date = '{0}', report_cierrez = '{1}', cashbox_id = '{2}' from MOVEMENT_DATE rth inner join SA_COMPANY b ON rth.company_id = b.company_id where b.tax_payer_type ='ESP'";
        /// <summary>
        /// Reads no table: it turns twelve formatted values into a one-row result with each column
        /// cast to nvarchar(max), so numbers come back as text exactly as they were written into
        /// the SQL.
        /// </summary>
        public static string GetCurrencyDetail => "SELECT Cast('{0}' as nvarchar(max)) In_Tea,Cast('{1}' as nvarchar(max)) Egress,Cast('{2}' as nvarchar(max)) Card_Debit,Cast('{3}' as nvarchar(max)) Card_Credit,Cast('{4}' as nvarchar(max)) Card_Igtf,Cast('{5}' as nvarchar(max)) Cash,Cast('{6}' as nvarchar(max)) Cash_Igtf,Cast('{7}' as nvarchar(max)) Deposit,Cast('{8}' as nvarchar(max)) Cash_Final,Cast('{9}' as nvarchar(max)) Crcy_Flag,Cast('{10}' as nvarchar(max)) Currency_name,Cast('{11}' as nvarchar(max)) Currency_Symbol";

        /// <summary>
        /// Eighteen columns filled by slots {0} to {17}; only CashBox ({13}) and Cashier ({15}) are
        /// bare, and every other value is quoted.
        /// </summary>
        public static string Insert_RPTV2_ArqueoCaja => @"INSERT INTO RPT_V2_ArqueoCaja (Last_Close, In_Tea, Egress, Card_Debit, Card_Credit, Card_Igtf, Cash, Cash_Igtf, Deposit, Cash_Final, Crcy_Flag, Currency_name, Currency_Symbol, CashBox, Fiscal_Week, Cashier, Initial_Hour, Final_Hour) 
                                                                       VALUES ('{0}', '{1}', '{2}', '{3}', '{4}', '{5}', '{6}', '{7}', '{8}', '{9}', '{10}', '{11}', '{12}', {13}, '{14}', {15}, '{16}', '{17}');";

        /// <summary>
        /// FirstIncome is bare, so {0} must be a numeric literal such as 150.25.
        /// </summary>
        public static string Insert_RPTV2_FondoEgresoIngreso => @"INSERT INTO RPT_V2_FondoEgresoIngreso (FirstIncome) VALUES ({0});";
        /// <summary>
        /// All four values are quoted and rely on the column types for implicit conversion.
        /// </summary>
        public static string Insert_RPTV2_ConteoSistema => @"INSERT INTO RPT_V2_ConteoSistema (MoneyName, Amount, Currency_stamp, Convert_rate) VALUES ('{0}', '{1}', '{2}', '{3}');";
        public static string Insert_RPTV2_TotalIngreso => @"INSERT INTO RPT_V2_TotalIngreso (Today_Income, Cur_stamp, Total_In_principal, Total_in_cur_local, Total) VALUES ('{0}', '{1}', '{2}', '{3}', '{4}');";
        public static string Insert_RPTV2_MovimientoCajaIngreso => @"INSERT INTO RPT_V2_MovimientoCajaIngreso (TypeMove, Doc, Amount, Crcy_Stamp, CurrExp, Convert_Rate) VALUES ('{0}', {1}, '{2}', '{3}', '{4}', '{5}');";
        public static string Insert_RPTV2_MovimientoCajaEgreso => @"INSERT INTO RPT_V2_MovimientoCajaEgreso (TypeMove, Doc, Amount, Crcy_Stamp, CurrExp, Convert_Rate) VALUES ('{0}', {1}, '{2}', '{3}', '{4}', '{5}');";
        public static string Insert_RPTV2_DetalleDenom => @"INSERT INTO RPT_V2_DetalleDenom (Denom, Qty, Amount, Type, symbol, currency_id) VALUES ('{0}', '{1}', '{2}', '{3}', '{4}', '{5}');";
        public static string Insert_RPTV2_AuditoriaCajero => @"INSERT INTO RPT_V2_AuditoriaCajero (Ing_Prop, Ing_Jor, Egr_Jor, Total_Koncar) VALUES ('{0}', '{1}', '{2}', '{3}');";

        /// <summary>
        /// The AC members from here to Insert_RPTV2_DetalleDenomAC repeat the base inserts above
        /// character for character and write to the same tables.
        /// </summary>
        public static string Insert_RPTV2_FondoEgresoIngresoAC => @"INSERT INTO RPT_V2_FondoEgresoIngreso (FirstIncome) VALUES ({0});";
        public static string Insert_RPTV2_ConteoSistemaAC => @"INSERT INTO RPT_V2_ConteoSistema (MoneyName, Amount, Currency_stamp, Convert_rate) VALUES ('{0}', '{1}', '{2}', '{3}');";
        public static string Insert_RPTV2_TotalIngresoAC => @"INSERT INTO RPT_V2_TotalIngreso (Today_Income, Cur_stamp, Total_In_principal, Total_in_cur_local, Total) VALUES ('{0}', '{1}', '{2}', '{3}', '{4}');";
        public static string Insert_RPTV2_MovimientoCajaIngresoAC => @"INSERT INTO RPT_V2_MovimientoCajaIngreso (TypeMove, Doc, Amount, Crcy_Stamp, CurrExp, Convert_Rate) VALUES ('{0}', {1}, '{2}', '{3}', '{4}', '{5}');";
        public static string Insert_RPTV2_MovimientoCajaEgresoAC => @"INSERT INTO RPT_V2_MovimientoCajaEgreso (TypeMove, Doc, Amount, Crcy_Stamp, CurrExp, Convert_Rate) VALUES ('{0}', {1}, '{2}', '{3}', '{4}', '{5}');";
        public static string Insert_RPTV2_DetalleDenomAC => @"INSERT INTO RPT_V2_DetalleDenom (Denom, Qty, Amount, Type, symbol, currency_id) VALUES ('{0}', '{1}', '{2}', '{3}', '{4}', '{5}');";
        /// <summary>
        /// Six quoted values; Insert_RPTV2_ResumenCierreCD has the same text.
        /// </summary>
        public static string Insert_RPTV2_ResumenCierre => @"INSERT INTO RPT_V2_ResumenCierre (last_close_date_time, cie_system, Cashbox_Id, Date, login, CodWS) VALUES ('{0}', '{1}', '{2}', '{3}', '{4}', '{5}');";

        /// <summary>
        /// Same columns as Insert_RPTV2_ArqueoCaja plus hour_close, which is filled by the bare
        /// slot {18}, so {18} must itself be a SQL value such as a number or NULL.
        /// </summary>
        public static string Insert_RPTV2_CierreDiario => @"INSERT INTO RPT_V2_CierreDiario (Last_Close, In_Tea, Egress, Card_Debit, Card_Credit, Card_Igtf, Cash, Cash_Igtf, Deposit, Cash_Final, Crcy_Flag, Currency_name, Currency_Symbol, CashBox, Fiscal_Week, Cashier, Initial_Hour, Final_Hour,hour_close) 
                                                                       VALUES ('{0}', '{1}', '{2}', '{3}', '{4}', '{5}', '{6}', '{7}', '{8}', '{9}', '{10}', '{11}', '{12}', {13}, '{14}', {15}, '{16}', '{17}', {18});";

        /// <summary>
        /// The CD members repeat the base inserts into the same RPT_V2 tables;
        /// Insert_RPTV2_DetalleCajeroCD writes RPT_V2_AuditoriaCajero.
        /// </summary>
        public static string Insert_RPTV2_FondoEgresoIngresoCD => @"INSERT INTO RPT_V2_FondoEgresoIngreso (FirstIncome) VALUES ({0});";
        public static string Insert_RPTV2_ConteoSistemaCD => @"INSERT INTO RPT_V2_ConteoSistema (MoneyName, Amount, Currency_stamp, Convert_rate) VALUES ('{0}', '{1}', '{2}', '{3}');";
        public static string Insert_RPTV2_TotalIngresoCD => @"INSERT INTO RPT_V2_TotalIngreso (Today_Income, Cur_stamp, Total_In_principal, Total_in_cur_local, Total) VALUES ('{0}', '{1}', '{2}', '{3}', '{4}');";
        public static string Insert_RPTV2_ResumenCierreCD => @"INSERT INTO RPT_V2_ResumenCierre (last_close_date_time, cie_system, Cashbox_Id, Date, login, CodWS) VALUES ('{0}', '{1}', '{2}', '{3}', '{4}', '{5}');";

        /// <summary>
        /// Bare {0} and {1}, then quoted {2}.
        /// </summary>
        public static string GetSaintTRanByUser => "Exec Sp_GetSaintTRanByUser {0},{1},'{2}'";

        /// <summary>
        /// Eighteen columns and eighteen quoted slots, {0} to {17}, in column order.
        /// </summary>
        public static string Insert_RPTV2_ReversoCD => "INSERT INTO RPT_V2_REVERSE (RTipo_doc, RTipo_trans, RFecha, RNum_doc, RMoneda, RVendedor, RProducto, RCantidad, RPrecio, RMonto, RTerminal, RCaja, RApertura, RCierre, Rusuario, RCodWS, Rmodalidad, Rnum_control) VALUES  ('{0}', '{1}', '{2}', '{3}', '{4}', '{5}', '{6}', '{7}', '{8}', '{9}', '{10}', '{11}', '{12}', '{13}', '{14}', '{15}', '{16}', '{17}');";
        public static string Insert_RPTV2_DetalleDenomCD => @"INSERT INTO RPT_V2_DetalleDenom (Denom, Qty, Amount, Type, symbol, currency_id) VALUES ('{0}', '{1}', '{2}', '{3}', '{4}', '{5}');";
        public static string Insert_RPTV2_DetalleCajeroCD => @"INSERT INTO RPT_V2_AuditoriaCajero (Ing_Prop, Ing_Jor, Egr_Jor, Total_Koncar) VALUES ('{0}', '{1}', '{2}', '{3}');";
        public static string Insert_RPTV2_MovimientoCajaIngresoCD => @"INSERT INTO RPT_V2_MovimientoCajaIngreso (TypeMove, Doc, Amount, Crcy_Stamp, CurrExp, Convert_Rate) VALUES ('{0}', {1}, '{2}', '{3}', '{4}', '{5}');";
        public static string Insert_RPTV2_MovimientoCajaEgresoCD => @"INSERT INTO RPT_V2_MovimientoCajaEgreso (TypeMove, Doc, Amount, Crcy_Stamp, CurrExp, Convert_Rate) VALUES ('{0}', {1}, '{2}', '{3}', '{4}', '{5}');";

        /// <summary>
        /// Uses #ID# and #boffice# markers instead of numbered slots, so it must be filled by text
        /// replacement; #ID# goes in bare and #boffice# quoted.
        /// </summary>
        public static string Get_ExtractsManualById => "Exec Sp_TaSpCashBoxManualExtractById #ID#,'#boffice#'";

        #endregion

        #region members the cash-box DALs use that had no text
        /// <summary>Sales of one cashier and cash box by payment instrument, in the payment's and the original currency (parameters).</summary>
        public static string GetSaintValues => @"SELECT t.CodTarj AS id, t.Descrip AS name, ISNULL(m.Simbolo, '') AS symbol, SUM(p.Monto) AS amount,
                                                        SUM(ISNULL(p.MontoMEx, p.Monto)) AS originalAmount, ISNULL(p.CodMone, 0) AS currencyId
                                                 FROM SAIPAVTA p
                                                 INNER JOIN SAFACT f ON f.CodSucu = p.CodSucu AND f.TipoFac = p.TipoFac AND f.NumeroD = p.NumeroD
                                                 INNER JOIN SATARJ t ON t.CodTarj = p.CodTarj
                                                 LEFT JOIN SAMONE m ON m.CodMone = p.CodMone
                                                 WHERE f.CodSucu = @bankOffice AND f.CodUsua = @userId AND f.CodEsta = @cashBoxId
                                                   AND (t.CodTarj = @code OR t.Refere = @refSaint OR t.CodBarra = @barcode) AND (@coin = '' OR m.Simbolo = @coin)
                                                 GROUP BY t.CodTarj, t.Descrip, m.Simbolo, p.CodMone";
        /// <summary>Closings whose time falls in a range; the caller appends the two quoted bounds joined by "and".</summary>
        public static string Get_GetExistClose => @"SELECT CONVERT(VARCHAR(20), id) AS id, [key] FROM TaSpCashBoxCons WHERE CONVERT(VARCHAR(8), dateCB, 108) BETWEEN ";
        /// <summary>
        /// No filter: returns id as text together with [key] for every TaSpCashBoxDet row.
        /// </summary>
        public static string VerifityFactorTaspCashboxDet => @"SELECT CONVERT(VARCHAR(20), id) AS id, [key] FROM TaSpCashBoxDet";
        /// <summary>
        /// This and the next two members use named tokens such as {id} and {user}. string.Format
        /// rejects non-numeric slots with a FormatException, so these texts must be filled by
        /// replacing the tokens.
        /// </summary>
        public static string TranUpdateStatusCashBoxOpenTurn => @"UPDATE TaSpCashBox SET status = 1 WHERE id = {id} AND [user] = '{user}';";
        public static string TranPaymentMethodCashBoxDetail => @"INSERT INTO TaSpCashBoxDet (idCashBox, [user], bOffice, idPayModeDet) VALUES ({id}, '{user}', '{bOffice}', {idPayModeDet});";
        public static string TranUpdateCashBoxDenom => @"UPDATE TaSpCashBoxDenom SET status = 1 WHERE id = {id} AND [user] = '{user}';";
        public static string UpdateStatusMovement => @"UPDATE TaSpCashBoxMovement SET status = 1 WHERE id = @id AND typeMov = @typeMov AND typePayment = @typePayment;";
        /// <summary>
        /// Angle-bracket tokens such as &lt;cd.divicion&gt; and &lt;save.Modif&gt; are replaced as
        /// plain text; the unquoted ones must become numeric SQL values.
        /// </summary>
        public static string Insert_RPTV2_Botones => @"INSERT INTO RPT_V2_Botones (Division, Instrument, CountTran, Amount, IsWay, Modif) VALUES (<cd.divicion>, '<cd.instrumento>', <cd.cantidad>, <cd.monto>, <cd.isWay>, '<save.Modif>');";
        public static string Insert_RPTV2_Botones_C => @"INSERT INTO RPT_V2_Botones_C (Division) VALUES (<cd.divicion>);";
        /// <summary>One row per cashier of the daily close (CashBoxDAL.DailyClose); the table is created when missing.</summary>
        public static string Insert_RPTV2_CierreDiario_Cajero => @"IF OBJECT_ID('dbo.RPT_V2_CierreDiario_Cajero') IS NULL
    CREATE TABLE dbo.RPT_V2_CierreDiario_Cajero (ClosingDate VARCHAR(8), ClosingHour VARCHAR(10), Cashier VARCHAR(20), CashBox VARCHAR(20), CashBoxName VARCHAR(60), Currency VARCHAR(20),
        Division INT, Instrument VARCHAR(60), CountTran INT, Amount DECIMAL(28, 4));
INSERT INTO RPT_V2_CierreDiario_Cajero (ClosingDate, ClosingHour, Cashier, CashBox, CashBoxName, Currency, Division, Instrument, CountTran, Amount)
VALUES ('<cd.fechacierre>', '<cd.horacierre>', '<cd.usuario>', '<cd.cajaNumero>', '<cd.cajaNombre>', '<cd.moneda>', <cd.divicion>, '<cd.instrumento>', <cd.cantidad>, <cd.monto>);
";
        /// <summary>
        /// Nine tokens: &lt;cd.percepcion&gt; and &lt;cd.extraccion&gt; are bare numbers, while
        /// motivo, pais, instrumento and Modif are quoted.
        /// </summary>
        public static string Insert_RPTV2_CierreDiario_Arqueo => @"INSERT INTO RPT_V2_CierreDiario_Arqueo (Division, Instrument, CountTran, Amount, Intake, Extract, Reason, Country, Modif) VALUES (<cd.divicion>, '<cd.instrumento>', <cd.cantidad>, <cd.monto>, <cd.percepcion>, <cd.extraccion>, '<cd.motivo>', '<cd.pais>', '<save.Modif>');";
        /// <summary>
        /// Tokens must be replaced exactly as spelled here: this text uses &lt;cd.division&gt;
        /// rather than the &lt;cd.divicion&gt; of the other inserts, and its flag token is the
        /// self-closing &lt;cd.incluirArqueo/&gt;.
        /// </summary>
        public static string Insert_RPTV2_DetalleDenominacionesCierreDiario => @"INSERT INTO RPT_V2_DetalleDenominacionesCierreDiario (ClosingDate, CashBox, Division, Instrument, BillDenominationCode, BillDenominationName, Currency, Quantity, BillCurrencyValue, BillValueDollar, BankSaleRate, Amount, BillCanceled, IncludeArqueo, Modif) VALUES ('<cd.fechacierre>', '<cd.cajaNumero>', <cd.division>, '<cd.instrumento>', '<cd.billDenominacionCode>', '<cd.billDenominacionName>', '<cd.moneda>', <cd.cantidad>, <cd.montodivisa>, <cd.montodolar>, <cd.tipodecambio>, <cd.monto>, <cd.anulada>, <cd.incluirArqueo/>, '<save.Modif>');";
        /// <summary>
        /// Deletes the row for the cashier and currency before inserting, so repeated runs leave
        /// one row per pair from this text. The doubled braces become single braces if the text
        /// passes through string.Format, giving {LoopCashierId}, {LoopMonedaId} and {LoopValor}.
        /// </summary>
        public static string Insert_RPTV2_TotalesReporteSalidaCajaPago4CD => @"DELETE FROM RPT_V2_TotalesReporteSalidaCajaPago4CD WHERE CashierId = '{{LoopCashierId}}' AND CurrencyId = {{LoopMonedaId}};
                                                                              INSERT INTO RPT_V2_TotalesReporteSalidaCajaPago4CD (CashierId, CurrencyId, Amount) VALUES ('{{LoopCashierId}}', {{LoopMonedaId}}, {{LoopValor}});";
        /// <summary>
        /// The delete half of the statement above, with the same tokens.
        /// </summary>
        public static string Delete_RPTV2_TotalesReporteSalidaCajaPago4CD => @"DELETE FROM RPT_V2_TotalesReporteSalidaCajaPago4CD WHERE CashierId = '{{LoopCashierId}}' AND CurrencyId = {{LoopMonedaId}};";
        #endregion
    }
}
