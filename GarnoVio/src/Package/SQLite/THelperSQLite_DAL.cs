/*
 * Exposes TDBMSQLite operations as static calls, so callers never hold an instance themselves.
 * Every public method follows the same sequence: clear Error and Mensaje, create a TDBMSQLite
 * inside a using block, forward the arguments unchanged, copy the instance's Error and Mensaje
 * into the static properties, and return the forwarded result. Error and Mensaje are static and
 * shared by all methods, so they describe only the most recent call on any thread. Read them right
 * after the call of interest, before another call resets them.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using GarnoVio.Package.SQLite.DTO;

namespace GarnoVio.Package.SQLite
{
    public static class THelperSQLite_DAL
    {
        /// <summary>
        /// Holds the last Error copied from TDBMSQLite. Each method sets it to 0 first, so if the
        /// forwarded call throws, it stays 0 instead of keeping an older code.
        /// </summary>
        private static int _iError      = 0;
        /// <summary>
        /// Message paired with _iError; it is cleared to an empty string before each call and
        /// copied from TDBMSQLite.Mensaje after it.
        /// </summary>
        private static string _sMensaje = string.Empty;

        /// <summary>
        /// The public setter lets callers overwrite the status, but the next method call resets it
        /// anyway.
        /// </summary>
        public static int Error
        {
            get { return _iError; }
            set { _iError = value; }
        }

        public static string Mensaje
        {
            get { return _sMensaje; }
            set { _sMensaje = value; }
        }

        /// <summary>
        /// Returns whatever a fresh TDBMSQLite reports from its own BaseDirectoryBD. It takes no
        /// database name and uses the same reset-and-copy of Error and Mensaje as the other
        /// methods.
        /// </summary>
        public static string BaseDirectoryBD()
        {
            fInicializarPropiedades();
            string sRes = string.Empty;
            using (TDBMSQLite oDBMS = new TDBMSQLite())
            {
                sRes = oDBMS.BaseDirectoryBD();
                // The copy happens inside the using block while oDBMS is still alive. If the call
                // above throws, these lines are skipped: the exception propagates and Error and
                // Mensaje keep their reset values.
                Error = oDBMS.Error;
                Mensaje = oDBMS.Mensaje;
                oDBMS.Dispose();
            }
            return sRes;
        }

        /// <summary>
        /// Called first in every public method. For example, a nonzero Error left by a failed
        /// CreateBD is cleared before a following ExistBD runs, so it cannot be mistaken for that
        /// call's result.
        /// </summary>
        private static void fInicializarPropiedades()
        {
            Error   = 0;
            Mensaje = "";
        }

        /// <summary>
        /// Database name, directory flag and extension are passed through unchanged; when omitted,
        /// the flag defaults to true and the extension to ExtBDSqlite.sqlite.
        /// </summary>
        public static bool ExistBD(string sBd, bool bIsDirectoryDefault = true, ExtBDSqlite oExt = ExtBDSqlite.sqlite)
        {
            fInicializarPropiedades();
            bool bRes = false;
            using (TDBMSQLite oDBMS = new TDBMSQLite())
            {
                bRes = oDBMS.ExistBD(sBd, bIsDirectoryDefault, oExt);
                Error = oDBMS.Error;
                Mensaje = oDBMS.Mensaje;
                oDBMS.Dispose();
            }
            return bRes;
        }

        public static bool CreateBD(string sBd, bool bIsDirectoryDefault = true, ExtBDSqlite oExt = ExtBDSqlite.sqlite)
        {
            fInicializarPropiedades();
            bool bRes = false;
            using (TDBMSQLite oDBMS = new TDBMSQLite())
            {
                bRes = oDBMS.CreateBD(sBd, bIsDirectoryDefault, oExt);
                Error = oDBMS.Error;
                Mensaje = oDBMS.Mensaje;
                oDBMS.Dispose();
            }
            return bRes;
        }

        public static bool DropBD(string sBd, bool bIsDirectoryDefault = true, ExtBDSqlite oExt = ExtBDSqlite.sqlite)
        {
            fInicializarPropiedades();
            bool bRes = false;
            using (TDBMSQLite oDBMS = new TDBMSQLite())
            {
                bRes = oDBMS.DropBD(sBd, bIsDirectoryDefault, oExt);
                Error = oDBMS.Error;
                Mensaje = oDBMS.Mensaje;
                oDBMS.Dispose();
            }
            return bRes;
        }

        /// <summary>
        /// The table-level methods take no table name, so the type argument T is the only thing
        /// that tells TDBMSQLite which table is meant.
        /// </summary>
        public static bool ExistTable<T>(string sBd, bool bIsDirectoryDefault = true, ExtBDSqlite oExt = ExtBDSqlite.sqlite)
            where T : class
        {
            fInicializarPropiedades();
            bool bRes = false;
            using (TDBMSQLite oDBMS = new TDBMSQLite())
            {
                bRes = oDBMS.ExistTable<T>(sBd, bIsDirectoryDefault, oExt);
                Error = oDBMS.Error;
                Mensaje = oDBMS.Mensaje;
                oDBMS.Dispose();
            }
            return bRes;
        }

        public static bool CreateTable<T>(string sBd, bool bIsDirectoryDefault = true, ExtBDSqlite oExt = ExtBDSqlite.sqlite)
            where T : class
        {
            fInicializarPropiedades();
            bool bRes = false;
            using (TDBMSQLite oDBMS = new TDBMSQLite())
            {
                bRes = oDBMS.CreateTable<T>(sBd, bIsDirectoryDefault, oExt);
                Error = oDBMS.Error;
                Mensaje = oDBMS.Mensaje;
                oDBMS.Dispose();
            }
            return bRes;
        }

        public static bool DropTable<T>(string sBd, bool bIsDirectoryDefault = true, ExtBDSqlite oExt = ExtBDSqlite.sqlite)
            where T : class
        {
            fInicializarPropiedades();
            bool bRes = false;
            using (TDBMSQLite oDBMS = new TDBMSQLite())
            {
                bRes = oDBMS.DropTable<T>(sBd, bIsDirectoryDefault, oExt);
                Error = oDBMS.Error;
                Mensaje = oDBMS.Mensaje;
                oDBMS.Dispose();
            }
            return bRes;
        }

        /// <summary>
        /// This is a single forwarded call, so the bool and Error describe the combined operation
        /// as TDBMSQLite reports it, not each step separately.
        /// </summary>
        public static bool DropTableAndCreateTable<T>(string sBd, bool bIsDirectoryDefault = true, ExtBDSqlite oExt = ExtBDSqlite.sqlite)
            where T : class
        {
            fInicializarPropiedades();
            bool bRes = false;
            using (TDBMSQLite oDBMS = new TDBMSQLite())
            {
                bRes = oDBMS.DropTableAndCreateTable<T>(sBd, bIsDirectoryDefault, oExt);
                Error = oDBMS.Error;
                Mensaje = oDBMS.Mensaje;
                oDBMS.Dispose();
            }
            return bRes;
        }

        /// <summary>
        /// Methods that hand back T values or counts also demand new(); the purely structural table
        /// methods ask only for a class. Check Error after the call, because the long count carries
        /// no status of its own.
        /// </summary>
        public static long GetTableRowCount<T>(string sBd, bool bIsDirectoryDefault = true, ExtBDSqlite oExt = ExtBDSqlite.sqlite)
            where T : class, new()
        {
            fInicializarPropiedades();
            long lRes = 0;
            using (TDBMSQLite oDBMS = new TDBMSQLite())
            {
                lRes = oDBMS.GetTableRowCount<T>(sBd, bIsDirectoryDefault, oExt);
                Error = oDBMS.Error;
                Mensaje = oDBMS.Mensaje;
                oDBMS.Dispose();
            }
            return lRes;
        }

        /// <summary>
        /// The sequence is obtained while oDBMS is open, but the instance is disposed before the
        /// caller receives it.
        /// </summary>
        public static IEnumerable<T> GetList<T>(string sBd, bool bIsDirectoryDefault = true, ExtBDSqlite oExt = ExtBDSqlite.sqlite)
            where T : class, new()
        {
            fInicializarPropiedades();
            IEnumerable<T> oRes = null;
            using (TDBMSQLite oDBMS = new TDBMSQLite())
            {
                oRes = oDBMS.GetList<T>(sBd, bIsDirectoryDefault, oExt);
                Error = oDBMS.Error;
                Mensaje = oDBMS.Mensaje;
                oDBMS.Dispose();
            }
            return oRes;
        }

        /// <summary>
        /// The predicate arrives as an expression tree rather than a compiled delegate and is
        /// forwarded in that form. This overload is picked when the second argument is a lambda.
        /// </summary>
        public static IEnumerable<T> GetList<T>(string sBd, Expression<Func<T, bool>> oPred, bool bIsDirectoryDefault = true, ExtBDSqlite oExt = ExtBDSqlite.sqlite)
            where T : class, new()
        {
            fInicializarPropiedades();
            IEnumerable<T> oRes = null;
            using (TDBMSQLite oDBMS = new TDBMSQLite())
            {
                oRes = oDBMS.GetList<T>(sBd, oPred, bIsDirectoryDefault, oExt);
                Error = oDBMS.Error;
                Mensaje = oDBMS.Mensaje;
                oDBMS.Dispose();
            }
            return oRes;
        }

        /// <summary>
        /// This overload is picked when the second argument is a string: sSql is forwarded as
        /// given, and the result comes back as a List of T rather than an IEnumerable.
        /// </summary>
        public static List<T> GetList<T>(string sBd, string sSql, bool bIsDirectoryDefault = true, ExtBDSqlite oExt = ExtBDSqlite.sqlite)
            where T : class, new()
        {
            fInicializarPropiedades();
            // The empty list is replaced by the forwarded result, so the caller gets whatever
            // TDBMSQLite returns, null included.
            List<T> oRes = new List<T>();
            using (TDBMSQLite oDBMS = new TDBMSQLite())
            {
                oRes = oDBMS.GetList<T>(sBd, sSql, bIsDirectoryDefault, oExt);
                Error = oDBMS.Error;
                Mensaje = oDBMS.Mensaje;
                oDBMS.Dispose();
            }
            return oRes;
        }

        /// <summary>
        /// Not generic, because the result is a list of DTO.Table entries rather than rows of one
        /// mapped type.
        /// </summary>
        public static List<Table> GetListTables(string sBd, bool bIsDirectoryDefault = true, ExtBDSqlite oExt = ExtBDSqlite.sqlite)
        {
            fInicializarPropiedades();
            List<DTO.Table> oRes = new List<Table>();
            using (TDBMSQLite oDBMS = new TDBMSQLite())
            {
                oRes = oDBMS.GetListTables(sBd, bIsDirectoryDefault, oExt);
                Error = oDBMS.Error;
                Mensaje = oDBMS.Mensaje;
                oDBMS.Dispose();
            }
            return oRes;
        }

        /// <summary>
        /// T must be a class with a parameterless constructor, so value types such as int or long
        /// cannot be requested here; a scalar must be wrapped in a class.
        /// </summary>
        public static T ExecuteScalar<T>(string sBd, string sSql, bool bIsDirectoryDefault = true, ExtBDSqlite oExt = ExtBDSqlite.sqlite)
            where T : class, new()
        {
            fInicializarPropiedades();
            // default(T) is null for a reference type and is always overwritten by the forwarded
            // result unless the call throws.
            T oRes = default(T);
            using (TDBMSQLite oDBMS = new TDBMSQLite())
            {
                oRes = oDBMS.ExecuteScalar<T>(sBd, sSql, bIsDirectoryDefault, oExt);
                Error = oDBMS.Error;
                Mensaje = oDBMS.Mensaje;
                oDBMS.Dispose();
            }
            return oRes;
        }

        /// <summary>
        /// The write methods return TDBMSQLite's int unchanged. The starting 0 is always
        /// overwritten, so a failure shows only through Error or an exception.
        /// </summary>
        public static int Insert<T>(string sBd, T obj, bool bIsDirectoryDefault = true, ExtBDSqlite oExt = ExtBDSqlite.sqlite)
            where T : class
        {
            fInicializarPropiedades();
            int iRes = 0;
            using (TDBMSQLite oDBMS = new TDBMSQLite())
            {
                iRes = oDBMS.Insert<T>(sBd, obj, bIsDirectoryDefault, oExt);
                Error = oDBMS.Error;
                Mensaje = oDBMS.Mensaje;
                oDBMS.Dispose();
            }
            return iRes;
        }

        /// <summary>
        /// The whole list goes to TDBMSQLite in one call, and only the single int it returns
        /// reaches the caller, with no per-item results.
        /// </summary>
        public static int InsertAll<T>(string sBd, List<T> oList, bool bIsDirectoryDefault = true, ExtBDSqlite oExt = ExtBDSqlite.sqlite)
            where T : class
        {
            fInicializarPropiedades();
            int iRes = 0;
            using (TDBMSQLite oDBMS = new TDBMSQLite())
            {
                iRes = oDBMS.InsertAll<T>(sBd, oList, bIsDirectoryDefault, oExt);
                Error = oDBMS.Error;
                Mensaje = oDBMS.Mensaje;
                oDBMS.Dispose();
            }
            return iRes;
        }

        public static int Update<T>(string sBd, T obj, bool bIsDirectoryDefault = true, ExtBDSqlite oExt = ExtBDSqlite.sqlite)
            where T : class
        {
            fInicializarPropiedades();
            int iRes = 0;
            using (TDBMSQLite oDBMS = new TDBMSQLite())
            {
                iRes = oDBMS.Update<T>(sBd, obj, bIsDirectoryDefault, oExt);
                Error = oDBMS.Error;
                Mensaje = oDBMS.Mensaje;
                oDBMS.Dispose();
            }
            return iRes;
        }

        public static int UpdateAll<T>(string sBd, List<T> oList, bool bIsDirectoryDefault = true, ExtBDSqlite oExt = ExtBDSqlite.sqlite)
            where T : class
        {
            fInicializarPropiedades();
            int iRes = 0;
            using (TDBMSQLite oDBMS = new TDBMSQLite())
            {
                iRes = oDBMS.UpdateAll<T>(sBd, oList, bIsDirectoryDefault, oExt);
                Error = oDBMS.Error;
                Mensaje = oDBMS.Mensaje;
                oDBMS.Dispose();
            }
            return iRes;
        }

        public static int Delete<T>(string sBd, T obj, bool bIsDirectoryDefault = true, ExtBDSqlite oExt = ExtBDSqlite.sqlite)
        where T : class
        {
            fInicializarPropiedades();
            int iRes = 0;
            using (TDBMSQLite oDBMS = new TDBMSQLite())
            {
                iRes = oDBMS.Delete<T>(sBd, obj, bIsDirectoryDefault, oExt);
                Error = oDBMS.Error;
                Mensaje = oDBMS.Mensaje;
                oDBMS.Dispose();
            }
            return iRes;
        }

        /// <summary>
        /// No object or condition is passed, so the type argument alone selects what TDBMSQLite
        /// deletes.
        /// </summary>
        public static int DeleteAll<T>(string sBd, bool bIsDirectoryDefault = true, ExtBDSqlite oExt = ExtBDSqlite.sqlite)
            where T : class
        {
            fInicializarPropiedades();
            int iRes = 0;
            using (TDBMSQLite oDBMS = new TDBMSQLite())
            {
                iRes = oDBMS.DeleteAll<T>(sBd, bIsDirectoryDefault, oExt);
                Error = oDBMS.Error;
                Mensaje = oDBMS.Mensaje;
                oDBMS.Dispose();
            }
            return iRes;
        }

        /// <summary>
        /// Both the type argument and sTableName are forwarded as given; nothing here checks one
        /// against the other.
        /// </summary>
        public static int DeleteFromTable<T>(string sBd, string sTableName, bool bIsDirectoryDefault = true, ExtBDSqlite oExt = ExtBDSqlite.sqlite)
            where T : class
        {
            fInicializarPropiedades();
            int iRes = 0;
            using (TDBMSQLite oDBMS = new TDBMSQLite())
            {
                iRes = oDBMS.DeleteFromTable<T>(sBd, sTableName, bIsDirectoryDefault, oExt);
                Error = oDBMS.Error;
                Mensaje = oDBMS.Mensaje;
                oDBMS.Dispose();
            }
            return iRes;
        }

        /// <summary>
        /// Runs sSql through TDBMSQLite.ExecuteTran and returns its int. Unlike ExecuteScalar, it
        /// takes no type argument and maps no result.
        /// </summary>
        public static int ExecuteTran(string sBd, string sSql, bool bIsDirectoryDefault = true, ExtBDSqlite oExt = ExtBDSqlite.sqlite)
        {
            fInicializarPropiedades();
            int iRes = 0;
            using (TDBMSQLite oDBMS = new TDBMSQLite())
            {
                iRes = oDBMS.ExecuteTran(sBd, sSql, bIsDirectoryDefault, oExt);
                Error = oDBMS.Error;
                Mensaje = oDBMS.Mensaje;
                oDBMS.Dispose();
            }
            return iRes;
        }

    }

}
