/*
 * Reverses closed cash boxes and consolidated records, and writes one audit row for each reverse.
 * All SQL is built by replacing @-tokens in CashBoxQuery templates. ReverseCashBox checks a scalar
 * first, then reads the encrypted record, decrypts and deserializes it, changes its status,
 * re-encrypts it, writes it back and calls PostAuditTransact. ReverseConsolidated updates first
 * and reads afterwards. Each database step's outcome is read from the inherited IsOK right after
 * the call, so every check has to stay directly after the call it belongs to.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using CalvoTia.GarnoVio.SimplitPOS.Message;
using GarnoVio.SimplitPOS.Query;
using GarnoVio.Package.LINQ;
using GarnoVio.Package;
using GarnoVio.Package.DTO;
using GarnoVio.SimplitPOS.Util;
using static GarnoVio.Package.THelperValidate;
using static GarnoVio.SimplitPOS.Util.GenericInfoModel;
using static GarnoVio.Package.THelper_Encrypt_Compress;
using static GarnoVio.Package.THelperJson;
using static GarnoVio.SimplitPOS.Model.CashboxReverse;
using static GarnoVio.SimplitPOS.Model.Movement;
using static GarnoVio.PelvavexPOS.Model.CashBoxModel;
using static GarnoVio.SimplitPOS.Model.Generic;
using GarnoVio.Package.DAL;

namespace GarnoVio.SimplitPOS.DAL
{
    public partial class CashBoxDAL : TBase_ExecScript_DAL
    {
        #region Validaciones
        /// <summary>
        /// Returns false with the already-generated message when the validation query yields any
        /// row, and true with the not-found message when it yields none; an exception is rethrown.
        /// </summary>
        public (bool status, string message) ValidateCashboxConsol(string sKey, string lang = "ES")
        {
            (bool status, string message) valido = (false, "");

            string cnx = TFuncSP.GetCnx(sKey);

            // This first value is replaced in both branches below.
            valido = (Convert.ToInt32(TTablaTablero.Consolidated) != 0, "");
            try
            {
                string query = CashBoxQuery.GetValidateConsol;

                List<GetGenericKey> list = Get_List_SqlServer<GenericInfoModel.GetGenericKey>(cnx, query);

                if (list.Count() > TConstant_DefaultValue.intValorCero)
                {
                    // Every row sets the same failure tuple; the return only leaves the lambda,
                    // not the method.
                    list.TForEach(x =>
                    {
                        valido = (false, Message.CB_ConsolAlreadyGenerated(lang)); return;
                    });
                }
                else
                {
                    valido = (true, Message.NotFoundInfo(lang));
                }
            }
            catch (Exception) { throw; }

            return valido;
        }
        #endregion

        #region Audit Transactional
        /// <summary>
        /// Runs the Tbl_AuditReverse script first and inserts the row only when that reports IsOK.
        /// The result is Created when the insert succeeds and InternalServerError when it fails. If
        /// the first script fails, the DTO comes back as it was constructed.
        /// </summary>
        public TInfoEstatus_DTO PostAuditTransact(CashboxReverseTable oDto, string sKey, string lang = "ES")
        {
            string cnx = TFuncSP.GetCnx(sKey);
            TInfoEstatus_DTO resultHectorAPI = new TInfoEstatus_DTO();

            try
            {

                string query = CashBoxQuery.Tbl_AuditReverse;

                var result = Tran_Exec_SqlServer(cnx, query);

                if (IsOK)
                {
                    query = CashBoxQuery.Save_AuditReverse;
                    // Text values go through EscapeSqlLiteral before they replace their tokens;
                    // typeReverse is an int and the date is formatted, so neither of those is
                    // escaped.
                    query = query.Replace("@user", EscapeSqlLiteral(oDto.user));
                    query = query.Replace("@comment", EscapeSqlLiteral(oDto.comment));
                    query = query.Replace("@typeReverse", oDto.typeReverse.ToString());
                    query = query.Replace("@userReverse", EscapeSqlLiteral(oDto.userReverse));
                    query = query.Replace("@dataReverse", EscapeSqlLiteral(oDto.dataReverse));
                    // The pattern gives yyyyMMdd, a space, then hours, minutes, seconds and four
                    // fraction digits joined by colons, e.g. "… 14:07:09:1234".
                    query = query.Replace("@dateReverse", oDto.dateReverse.ToString("yyyyMMdd HH:mm:ss:ffff"));
                    query = query.Replace("@from", EscapeSqlLiteral(oDto.from));
                    query = query.Replace("@cashBoxId", EscapeSqlLiteral(oDto.cashBoxId));

                    var idResultp = Tran_Exec_SqlServer(cnx, query);
                    if (IsOK)
                    {
                        resultHectorAPI.Created(Message.RegisterSucces(lang));
                    }
                    else
                    {
                        resultHectorAPI.InternalServerError(Message.ErrorInCreate(lang), TTypeError.info);
                    }

                }
            }
            catch (Exception) { throw; }

            return resultHectorAPI;
        }

        /// <summary>
        /// Doubles each single quote so the value can sit inside a quoted SQL literal, e.g. it's
        /// becomes it''s; a null value stays null.
        /// </summary>
        private static string EscapeSqlLiteral(string value)
        {
            return value?.Replace("'", "''");
        }

        #endregion

        #region ReverseCashboxe

        /// <summary>
        /// The validate scalar must equal 0 before the record is read. The status becomes 0 when
        /// unconfirm is true and 2 otherwise. Exceptions are caught and returned as
        /// InternalServerError rather than rethrown.
        /// </summary>
        public TInfoEstatus_DTO ReverseCashBox(CashboxReversePost oCb, string sKey, bool unconfirm = false, string lang = "ES")
        {
            string cnx = TFuncSP.GetCnx(sKey);
            TInfoEstatus_DTO resultHectorAPI = new TInfoEstatus_DTO();

            try
            {
                string query = CashBoxQuery.GetData_CahsboxIdValidate;

                // cashBoxId is placed into the query through ToString, without quote escaping.
                query = query.Replace("@cashBoxId", oCb.cashBoxId.ToString());

                var result = Convert.ToInt32(Get_Scalar_SqlServer(cnx, query));
                if (result == TConstant_DefaultValue.intValorExitoso)
                {
                    query = CashBoxQuery.GetData_CahsboxId;

                    query = query.Replace("@cashBoxId", oCb.cashBoxId.ToString());

                    var oReturn = Get_Object_SqlServer<CashBoxEncrypt>(cnx, query);


                    if (IsOK)
                    {
                        // Decrypts the stored key and deserializes it to PostCashBox; a null
                        // result leads to NotFound below.
                        var data = THelperJson.TDeserializeObjectOrDefault<PostCashBox>(THelper_Encrypt_Compress.TDecrypting(oReturn.key));
                        if (!THelperValidate.TIsNull(data))
                        {
                            // Taken before the status changes, so the audit row keeps the
                            // encrypted record as it was before the reverse.
                            string dataReverse = oReturn.key;

                            string updateStatus = "";
                            if (unconfirm) { data.status = TConstant_Business.intStatusUnconfirm; } else { data.status = TConstant_Business.intStatusIrregular; }
                            updateStatus = CashBoxQuery.ReverseCashBox;
                            // Serializes with the same date format used in the audit insert, then
                            // encrypts the result to replace the stored record.
                            updateStatus = updateStatus.Replace("@resumeEncrypt", THelper_Encrypt_Compress.TEncrypt(THelperJson.TSerializeObjectOrDefault(data, "yyyyMMdd HH:mm:ss:ffff")));
                            updateStatus = updateStatus.Replace("@cashBoxId", oCb.cashBoxId.ToString());

                            // The return value is not read; success is taken from IsOK on the next
                            // line.
                            Tran_Exec_SqlServer(cnx, updateStatus);

                            if (IsOK)
                            {

                                CashboxReverseTable oCbrt = new CashboxReverseTable();

                                oCbrt.user = oCb.user;
                                oCbrt.typeReverse = TConstant_Business.intTypeCashBox;
                                // User and date come from the stored cash box, not from the
                                // request, so the audit row describes the record that was
                                // reversed.
                                oCbrt.userReverse = data.user;
                                oCbrt.dateReverse = data.iDate;
                                oCbrt.dataReverse = dataReverse;
                                oCbrt.cashBoxId = data.id.ToString();
                                oCbrt.comment = oCb.comment;

                                var auditT = PostAuditTransact(oCbrt, sKey, lang);

                                // When the audit does not report IsOK, no status is set here, even
                                // though the update has already run.
                                if (auditT.IsOK)
                                {
                                    resultHectorAPI.OK();
                                }

                            }

                        }
                        else
                        {
                            resultHectorAPI.NotFound(Message.NotFoundInfo(lang), TTypeError.warning);
                        }
                    }
                    else
                    {
                        // Passes on the inherited Mensaje from the failed read.
                        resultHectorAPI.InternalServerError(Mensaje, TTypeError.info);
                    }
                }
                else
                {
                    // Any scalar other than 0 blocks the reverse.
                    resultHectorAPI.InternalServerError(Message.CB_ReverseCashBox(lang), TTypeError.warning);
                }

            }
            catch (Exception ex)
            {
                resultHectorAPI.InternalServerError(ex, TConstant_DefaultValue.strValorVacio);
            }

            return resultHectorAPI;
        }

        /// <summary>
        /// Unlike ReverseCashBox, this runs the status update without a prior validation and reads
        /// the consolidated record only once the update reports IsOK. The record is deserialized as
        /// TemplateConsolidated, and the audit date comes from the row's regDate through
        /// Convert.ToDateTime. Exceptions become InternalServerError.
        /// </summary>
        public TInfoEstatus_DTO ReverseConsolidated(CashboxReversePost oCb, string sKey, bool unconfirm = false, string lang = "ES")
        {
            string cnx = TFuncSP.GetCnx(sKey);
            TInfoEstatus_DTO resultHectorAPI = new TInfoEstatus_DTO();
            try
            {
                string updateStatus = CashBoxQuery.ReverseCashBoxCons;

                updateStatus = updateStatus.Replace("@cashBoxId", oCb.cashBoxId.ToString());

                Tran_Exec_SqlServer(cnx, updateStatus);

                if (IsOK)
                {
                    string query = CashBoxQuery.GetData_CahsboxConsId;

                    query = query.Replace("@cashBoxId", oCb.cashBoxId.ToString());

                    var oReturn = Get_Object_SqlServer<CashBoxEncrypt>(cnx, query);

                    // When the update fails or the record is null, no status is set and the DTO is
                    // returned as constructed.
                    if (!THelperValidate.TIsNull(oReturn))
                    {
                        // Unlike ReverseCashBox, the deserialized data is not checked for null
                        // before its fields are read.
                        var data = THelperJson.TDeserializeObjectOrDefault<TemplateConsolidated>(THelper_Encrypt_Compress.TDecrypting(oReturn.key));
                        string dataReverse = oReturn.key;
                        CashboxReverseTable oCbrt = new CashboxReverseTable();

                        oCbrt.user = oCb.user;
                        oCbrt.typeReverse = TConstant_Business.intTypeConsolidated;
                        oCbrt.userReverse = data.user;
                        oCbrt.dateReverse = Convert.ToDateTime(oReturn.regDate);
                        oCbrt.dataReverse = dataReverse;
                        oCbrt.cashBoxId = data.id.ToString();
                        oCbrt.comment = oCb.comment;

                        var auditT = PostAuditTransact(oCbrt, sKey, lang);

                        if (auditT.IsOK)
                        {
                            resultHectorAPI.OK();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                resultHectorAPI.InternalServerError(ex, TConstant_DefaultValue.strValorVacio);
            }

            return resultHectorAPI;
        }



        /// <summary>
        /// Runs UpdateStatusMovement once per movement, filling in its id, transaction type and
        /// payment method. When id is 0, nothing is executed. Exceptions are rethrown.
        /// </summary>
        public void UpdateStatusMovement(string sKey, List<GetMovement> oList, int id)
        {
            try
            {
                string cnx = TFuncSP.GetCnx(sKey);

                if (id != 0)
                {
                    oList.ForEach(x =>
                    {
                        string query = "";

                        query = CashBoxQuery.UpdateStatusMovement;

                        query = query.Replace("@id", x.id.ToString());
                        query = query.Replace("@typeMov", x.transactionType.ToString());
                        query = query.Replace("@typePayment", x.methodId.ToString());

                        // Each movement is a separate execution, and IsOK is not checked between
                        // them.
                        Tran_Exec_SqlServer(cnx, query);
                    });
                }

            }

            catch (Exception) { throw; }
        }
        #endregion

        /// <summary>Boards a reverse applies to; the consolidated one is checked first.</summary>
        private enum TTablaTablero
        {
            CashBox = 0,
            Consolidated = 1
        }

        /// <summary>Default values of the reverse checks: a scalar of 0 (no pending reverse of the cash box) lets the reverse go on.</summary>
        private static class TConstant_DefaultValue
        {
            public const int intValorCero = 0;
            public const int intValorExitoso = 0;
            public const string strValorVacio = "";
        }

        /// <summary>Cash box states a reverse leaves (0 pending, as the movements read it) and the kinds of reverse.</summary>
        private static class TConstant_Business
        {
            public const int intStatusUnconfirm = 0;
            public const int intStatusIrregular = 2;
            /// <summary>
            /// Stored as typeReverse in the audit row: 1 for a cash box reverse, 2 for a
            /// consolidated one.
            /// </summary>
            public const int intTypeCashBox = 1;
            public const int intTypeConsolidated = 2;
        }
    }
}
