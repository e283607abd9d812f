using System.Globalization;
using CalvoTia.GarnoVio.SimplitPOS.Models.CashBox;
using static GarnoVio.PelvavexPOS.Model.CashBoxModel;

namespace GarnoVio.SimplitPOS.DAL
{
    // Constants and placeholder fillers the cash-box audit and daily close (CashBoxDAL.CashierAudit/.DailyClose) use,
    // written from their callers. Placeholders are the tokens of the SQL texts below; values written
    // into SQL have their quotes doubled.

    /// <summary>Message and label names of the daily close.</summary>
    public static class TAppMessages
    {
        public static class Info
        {
            public static string NotFoundInfo(string lang = "ES") => CalvoTia.GarnoVio.SimplitPOS.Message.Message.NotFoundInfo(lang);
        }

        public static class LabelsSettings
        {
            /// <summary>The default settings group ("00", as GetConfigSP is called elsewhere).</summary>
            public const string Defaults = "00";
        }
    }

    /// <summary>Folders, files and free-form names of the daily close PDF.</summary>
    public static class FolderName
    {
        public const string LOGS = "/";
    }

    public static class FileName
    {
        public const string DAILY_CLOSING = "_DailyClosing.pdf";
    }

    public static class NameFreeForm
    {
        public const string ClosingDay = "ClosingDay_";
    }

    /// <summary>Config sections and print formats the audit asks for.</summary>
    public static class TipoAccion
    {
        public static class ConfSp
        {
            public const string Get_ConfSp_Read_Conf_Mail = "(CONFMAIL)";
        }

        public static class Print
        {
            public const string Print_FreeForm = "FEED";
        }
    }

    /// <summary>Words and formats of the cashier audit (CashBoxDAL.AuditoriaCajero).</summary>
    public static class _Spcons
    {
        public static class Format
        {
            public const string FormatoJsonNew = "00";
            public const string PatronFecha = "yyyy-MM-dd HH:mm:ss";
        }

        public static class word
        {
            public const string CertificadoPorCierre = "CIERRE";
        }

        public static class varExtrasRPTV2
        {
            public const string IDBitacora = "{IDBitacora}";
            public const string IDCertificacion = "{IDCertificacion}";
            public const string Cajero = "{Cajero}";
            public const string FechaInicial = "{FechaInicial}";
            public const string FechaFinal = "{FechaFinal}";
            public const string FechaEntrada = "{FechaEntrada}";
            public const string FechaIniClosse = "{FechaIniClosse}";
            public const string FechaFinClosse = "{FechaFinClosse}";
        }

        public static class varMail
        {
            public const string UserName = "{UserName}";
            public const string emailForm = "{emailForm}";
            public const string FormatMailForm = "";
        }

        public static class varPrint
        {
            public const string letterPaperSize = "LETTER";
            public const string EspecificOfficeFields = "'";
        }

        public static class Routes
        {
            public const string CashClosed = "CashClosed";
        }

        /// <summary>Rows of the cashier audit report (RPT_V2_AuditoriaCajero_*), one per item.</summary>
        public static class Query
        {
            public const string GlobalAuditoriaInsertWallet = "INSERT INTO RPT_V2_AuditoriaCajero_Wallet (Cajero, Oficina, Fecha_Inicial, Fecha_Final) VALUES ('{user}', '{bOffice}', '{dateInit}', '{dateEnd}');";
            public const string GlobalAuditoriaInsertTypeInstrumentType = "INSERT INTO RPT_V2_AuditoriaCajero_TipoInstrumento (Tipo_Instrumento, Turno, Cajero) VALUES ({id}, {turn}, '{user}');";
            public const string GlobalAuditoriaInsertIncome = "INSERT INTO RPT_V2_AuditoriaCajero_Movimiento (Tipo, Codigo, Nombre, Monto, Moneda, Turno, Cajero) VALUES ('I', {id}, '{name}', {amount}, {currencyId}, {turn}, '{user}');";
            public const string GlobalAuditoriaInsertExtract = "INSERT INTO RPT_V2_AuditoriaCajero_Movimiento (Tipo, Codigo, Nombre, Monto, Moneda, Turno, Cajero) VALUES ('E', {id}, '{name}', {amount}, {currencyId}, {turn}, '{user}');";
            public const string GlobalAuditoriaInsertDenominationDetail = "INSERT INTO RPT_V2_AuditoriaCajero_Denominacion (Codigo, Nombre, Valor, Cantidad, Monto, Moneda, Cajero) VALUES ({id}, '{name}', {value}, {quantity}, {amount}, {currencyId}, '{user}');";
        }

        public static class InsertRptV2
        {
            public const string AuditoriaCajero_AuxiliarSalidaEntrada_Insert = "INSERT INTO RPT_V2_AuditoriaCajero_AuxiliarSalidaEntrada (Codigo, Nombre, Monto, Monto_Auditado, Diferencia, Moneda, Cajero) VALUES ({id}, '{name}', {amount}, {auditedAmount}, {difference}, {currencyId}, '{user}');";
        }
    }

    /// <summary>Placeholder words of the audit SQL texts.</summary>
    public static class _Spword
    {
        public const string OFICINA = "{OFICINA}";
        public const string FechaAuxiliar = "{FechaAuxiliar}";
        public const string CajeroINSERT = "{CajeroINSERT}";
    }

    /// <summary>Fills the audit SQL texts with one item of the cashier's cash box.</summary>
    public static class _Spconvert
    {
        static string Q(string s) => (s ?? "").Replace("'", "''");
        static string N(decimal d) => d.ToString(CultureInfo.InvariantCulture);

        static string Head(string sql, Template data, TurnModel turn) => sql
            .Replace("{user}", Q(data?.user)).Replace("{bOffice}", Q(data?.bOffice))
            .Replace("{dateInit}", (turn?.dateInit ?? data?.iDate ?? default).ToString(_Spcons.Format.PatronFecha))
            .Replace("{dateEnd}", (turn?.dateEnd ?? data?.fDate ?? default).ToString(_Spcons.Format.PatronFecha));

        public static string GetQueryReplaceAuditoria(GetPaymentInstrument item, Template data, string sql, TurnModel turn) => Head(sql, data, turn)
            .Replace("{id}", item.id.ToString()).Replace("{name}", Q(item.name)).Replace("{amount}", N(item.amount))
            .Replace("{auditedAmount}", N(item.auditedAmount)).Replace("{difference}", N(item.difference)).Replace("{currencyId}", item.currencyId.ToString());

        public static string GetQueryReplaceAuditoria(int instrumentType, int turn, Template data, string sql) => Head(sql, data, null)
            .Replace("{id}", instrumentType.ToString()).Replace("{turn}", turn.ToString());

        public static string GetQueryReplaceAuditoria(ExtractsV2 item, int turn, Template data, string sql) => Head(sql, data, null)
            .Replace("{id}", item.id.ToString()).Replace("{name}", Q(item.name)).Replace("{amount}", N(item.amount))
            .Replace("{currencyId}", item.currencyId.ToString()).Replace("{turn}", turn.ToString());

        public static string GetQueryReplaceAuditoria(GetDenominationDetail item, Template data, string sql) => Head(sql, data, null)
            .Replace("{id}", item.id.ToString()).Replace("{name}", Q(item.name)).Replace("{value}", N(item.value))
            .Replace("{quantity}", N(item.quantityDeclared)).Replace("{amount}", N(item.amount)).Replace("{currencyId}", item.currencyId.ToString());

        /// <summary>The audit's first detail row of bills is the header's detail insert; nothing more to add.</summary>
        public static string GetQueryInsertPaymentT(string sql) => sql;
    }
}
