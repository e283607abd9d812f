/*
 * Builds SQL text for closing a cash-box shift: report inserts for a user's extracts and income,
 * per-payment-instrument report rows, and the update that moves movements to the closed status.
 * Each builder loads a template from CashBoxQuery and fills placeholders by plain string
 * replacement, passing text through EscapeSql and writing numbers with a dot as the decimal mark.
 * RegisterMovementItem is the only method here that runs SQL itself; the builders return text for
 * the caller to run. ValidateGenericKey decrypts and deserializes a stored closure key to decide
 * whether the closure can go ahead.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GarnoVio.Package;
using GarnoVio.Package.DAL;
using GarnoVio.Package.DTO;
using GarnoVio.Package.LINQ;
using GarnoVio.SimplitPOS.Query;
using static GarnoVio.SimplitPOS.Model.Movement;
using static GarnoVio.SimplitPOS.Util.GenericInfoModel;
using CalvoTia.GarnoVio.SimplitPOS.Models.CashBox;
using MessageSimplitPOS = CalvoTia.GarnoVio.SimplitPOS.Message.Message;
using static GarnoVio.PelvavexPOS.Model.CashBoxModel;

namespace GarnoVio.SimplitPOS.DAL
{
    public partial class CashBoxDAL : TBase_ExecScript_DAL
    {
        #region Guardar el cierre del turno en la tabla de report

        /// <summary>
        /// Arma el insert en la tabla RPT_SP del saldo de inicio y salida del turno.
        /// </summary>
        private string BuildReportExtractsUser(ExtractsV2 item, string user, string check, TClassGeneric_DTO<TInfoEstatus_DTO, TurnModel> turn)
        {
            string queryInsert1 = CashBoxQuery.Insert_RptSpExtractsUser;

            // @IDTURN must be replaced before @ID: "@ID" is a prefix of "@IDTURN", so the reverse
            // order would leave "TURN" after the item id.
            queryInsert1 = queryInsert1.Replace("@IDTURN", EscapeSql(turn.Data.idturn));
            queryInsert1 = queryInsert1.Replace("@ID", item.id.ToString());
            queryInsert1 = queryInsert1.Replace("@NAME", EscapeSql(item.name.ToString()));
            // Culture-formatted decimals may use a comma, which would split the value in SQL;
            // 1234,5 becomes 1234.5.
            queryInsert1 = queryInsert1.Replace("@AMOUNT", item.amount.ToString().Replace(",", "."));
            queryInsert1 = queryInsert1.Replace("@USER", EscapeSql(user));
            queryInsert1 = queryInsert1.Replace("@USR", EscapeSql(check));
            // Dates are written month-first with a 24-hour time, so the shift start and end keep
            // their order when read back as text.
            queryInsert1 = queryInsert1.Replace("@DATE_INIT", turn.Data.dateInit.ToString("MM/dd/yyyy HH:mm:ss"));
            queryInsert1 = queryInsert1.Replace("@DATE_END", turn.Data.dateEnd.ToString("MM/dd/yyyy HH:mm:ss"));
            queryInsert1 = queryInsert1.Replace("@CURRENCYID", item.currencyId.ToString());

            return queryInsert1;
        }

        /// <summary>
        /// Arma el insert en la tabla RPT_SP del saldo de ingreso y salida del turno (Intervalo de la session).
        /// </summary>
        private string BuildReportIncomeUser(ExtractsV2 item, string user, string check, TClassGeneric_DTO<TInfoEstatus_DTO, TurnModel> turn)
        {
            string queryInsert2 = CashBoxQuery.Insert_RptSpIncomeUser;

            // Same fill as BuildReportExtractsUser but with the income template; @IDTURN again
            // goes before @ID for the prefix reason.
            queryInsert2 = queryInsert2.Replace("@IDTURN", EscapeSql(turn.Data.idturn));
            queryInsert2 = queryInsert2.Replace("@ID", item.id.ToString());
            queryInsert2 = queryInsert2.Replace("@NAME", EscapeSql(item.name.ToString()));
            queryInsert2 = queryInsert2.Replace("@AMOUNT", item.amount.ToString().Replace(",", "."));
            queryInsert2 = queryInsert2.Replace("@USER", EscapeSql(user));
            queryInsert2 = queryInsert2.Replace("@USR", EscapeSql(check));
            queryInsert2 = queryInsert2.Replace("@DATE_INIT", turn.Data.dateInit.ToString("MM/dd/yyyy HH:mm:ss"));
            queryInsert2 = queryInsert2.Replace("@DATE_END", turn.Data.dateEnd.ToString("MM/dd/yyyy HH:mm:ss"));
            queryInsert2 = queryInsert2.Replace("@CURRENCYID", item.currencyId.ToString());

            return queryInsert2;
        }

        #endregion

        #region Valida la llave del cierre de caja

        /// <summary>
        /// Leaves the incoming result unchanged when the key decrypts to a PostCashBox whose status
        /// is not 0. In each other case it sets the flag to true with a message built from
        /// message_error.
        /// </summary>
        private (bool, string) ValidateGenericKey(GetGenericKey item, string message_error, (bool, string) result)
        {
            if (!THelperValidate.TIsNull(item))
            {
                // The key is encrypted and compressed JSON; a null result after decrypting and
                // deserializing is reported as corrupt data.
                PostCashBox data = THelperJson.TDeserializeObjectOrDefault<PostCashBox>(THelper_Encrypt_Compress.TDecrypting(item.key));
                if (!THelperValidate.TIsNull(data))
                {
                    // A status of 0 yields the consolidation error message with the record's iDate
                    // appended.
                    if (data.status == 0)
                        result = (true, MessageSimplitPOS.CB_CashClousureUser_ErrorConsol(message_error) + data.iDate.ToString());
                }
                else
                {
                    result = (true, MessageSimplitPOS.CorruptData(message_error));
                }
            }
            else
            {
                // A null key item is reported as a creation error.
                result = (true, MessageSimplitPOS.ErrorInCreate(message_error));
            }

            return result;
        }

        #endregion

        #region registrar movimiento

        /// <summary>
        /// Actualiza la tabla movimiento, pasándole el status cierre.
        /// </summary>
        private void RegisterMovementItem(GetMovement movement, int count, string user)
        {
            // Writes count into the history field for the turn given by movement.id and runs it in
            // a transaction under the user's name.
            string query = CashBoxQuery.UpdateMovement;

            query = query.Replace("@HISTORY", count.ToString());
            query = query.Replace("@IDTURN", EscapeSql(movement.id));

            Tran_Exec_SqlServer(user, query, true);
        }

        #endregion

        #region PaymentInstrument

        /// <summary>
        /// Arma el insert de fondo, egreso e ingreso de un instrumento de pago.
        /// </summary>
        private string BuildFondoEgresoIngreso(GetPaymentInstrument item, List<ExtractsV2> expectedList, List<ExtractsV2> differenceList)
        {
            string queryInsert1 = CashBoxQuery.Insert_RPTV2_FondoEgresoIngreso;

            // Totals only the entries in the item's currency: expected values of 100 and 50 in
            // currency 1 give @EXPECTED = 150, and other currencies are left out of the sum.
            var expected = THelperLinq.TWhereIf(expectedList, invoice => invoice.currencyId == item.currencyId).Sum(x => x.expected);
            var difference = THelperLinq.TWhereIf(differenceList, invoice => invoice.currencyId == item.currencyId).Sum(x => x.amount);

            queryInsert1 = queryInsert1.Replace("@NAME", EscapeSql(item.name));
            queryInsert1 = queryInsert1.Replace("@EXTRACT", item.amount.ToString().Replace(",", "."));
            queryInsert1 = queryInsert1.Replace("@EXPECTED", expected.ToString().Replace(",", "."));
            queryInsert1 = queryInsert1.Replace("@DIFFERENCE", difference.ToString().Replace(",", "."));

            // The trailing semicolon lets the caller join several instrument inserts into one
            // batch.
            return queryInsert1 + ";";
        }

        /// <summary>
        /// Arma el insert del conteo del sistema de saint de un instrumento de pago.
        /// </summary>
        private string BuildConteoSistema(GetPaymentInstrument item, bool checkChangeAmount)
        {
            string insert2 = "";

            // The instrument with id "E171" gets no system-count row, so an empty string comes
            // back.
            if (item.id != "E171")
            {
                string queryInsert2 = CashBoxQuery.Insert_RPTV2_ConteoSistema;

                queryInsert2 = queryInsert2.Replace("@NAME", EscapeSql(item.name));
                // When checkChangeAmount is true, the row compares the counted amount with
                // saintAmount and the item's own difference; otherwise the expected and difference
                // columns are written as 0.
                if (checkChangeAmount)
                {
                    queryInsert2 = queryInsert2.Replace("@EXTRACT", item.amount.ToString().Replace(",", "."));
                    queryInsert2 = queryInsert2.Replace("@EXPECTED", item.saintAmount.ToString().Replace(",", "."));
                    queryInsert2 = queryInsert2.Replace("@DIFFERENCE", item.difference.ToString().Replace(",", "."));
                }
                else
                {
                    queryInsert2 = queryInsert2.Replace("@EXTRACT", item.amount.ToString().Replace(",", "."));
                    queryInsert2 = queryInsert2.Replace("@EXPECTED", "0");
                    queryInsert2 = queryInsert2.Replace("@DIFFERENCE", "0");
                }
                insert2 = queryInsert2 + ";";
            }

            return insert2;
        }

        #endregion

    }
}
