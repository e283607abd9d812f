using System.IO;
using System.Collections.Generic;
using System.Net;
using GarnoVio.Package;
using GarnoVio.Package.SQLite;

namespace GarnoVio.Spooler
{
    // Messages, codes and settings TPublic names. Each value is taken from its name and its use in
    // TPublic.

    public static class TMsg
    {
        public const int TError = 1;
        public const int TException = 1;
        public const int TContinuar = 100;
        public const string TDesc = "Continuar";
        public const string TFac_NoFiscal = "Factura No Fiscal";
        public const string TNo_Conectividad3 = "No hay conectividad con la cola de la Impresora Fiscal";
        public const string TVal_MsgRequest = "El contenido de la solicitud no es valido";
        public const string T_E_NoConfig = "No se ha configurado el fabricante de la Impresora Fiscal";
    }

    public static class TStatusCodes
    {
        public const HttpStatusCode Status100Continue = HttpStatusCode.Continue;
        public const HttpStatusCode Status500InternalServerError = HttpStatusCode.InternalServerError;
    }

    /// <summary>
    /// Print settings: a sale needs its ERP connection unless it is offline, and the print trace
    /// lines carry their time.
    /// </summary>
    public static class TCnfg
    {
        public static bool IsSyncWithSaint { get; set; } = true;
        public static bool IsTrazabilidad { get; set; } = true;
    }

    public enum FormatPrintOk : short
    {
        Normal = 0,
        Adelanto = 1
    }

    public static class CSimplitPos_Constantes
    {
        public static class TInfoEstatus
        {
            public const int CONS_TODOOK = 0;
            public const int CONS_ERROR_CODE_001 = -1;
            public const int CONS_ERROR_CODE_002 = -2;
        }

        public static class TRecursos
        {
            public const string FacturasPendientes = "Facturas Pendientes";
        }
    }

    /// <summary>
    /// The spooler's local databases. BD_Printer is the print queue, BD/PRINTER.s3db beside the
    /// executable.
    /// </summary>
    public enum SQLite_BDPath : byte
    {
        BD_Printer = 1
    }

    /// <summary>
    /// TPublic's queue calls name their database by SQLite_BDPath instead of by file; these resolve
    /// the path to its file and run the same TDBMSQLite call on it.
    /// </summary>
    public static class TDBMSQLite_BDPath
    {
        public static string TFile(byte nBDPath)
        {
            switch ((SQLite_BDPath)nBDPath)
            {
                case SQLite_BDPath.BD_Printer:
                    return THelperSpooler._sBD;
                default:
                    throw new System.ArgumentOutOfRangeException(nameof(nBDPath));
            }
        }

        public static bool CreateTable<T>(this TDBMSQLite oDB, string sBd, byte nBDPath) where T : class
            => oDB.CreateTable<T>(TFile(nBDPath), false);

        public static List<T> GetList<T>(this TDBMSQLite oDB, string sBd, byte nBDPath) where T : class, new()
            => oDB.GetList<T>(TFile(nBDPath), false);

        public static List<T> GetList<T>(this TDBMSQLite oDB, string sBd, string sSql, byte nBDPath) where T : class, new()
            => oDB.GetList<T>(TFile(nBDPath), sSql, false);

        public static int Insert<T>(this TDBMSQLite oDB, string sBd, T obj, byte nBDPath) where T : class
            => oDB.Insert<T>(TFile(nBDPath), obj, false);

        public static int ExecuteTran(this TDBMSQLite oDB, string sBd, string sSql, byte nBDPath)
            => oDB.ExecuteTran(TFile(nBDPath), sSql, false);
    }

    /// <summary>The local database status TPublic compares TDBMSQLite.Error with.</summary>
    public static class Class
    {
        public static class Const
        {
            public static class SQLite_Error
            {
                public const int ErrNone = 0;
            }
        }
    }
}
