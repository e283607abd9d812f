using System;
using System.Collections.Generic;

using System.Runtime.CompilerServices;
using GarnoVio.Package.SQLite;

namespace GarnoVio.Package.SQLite
{
    /// <summary>
    /// Clase HelperSQLite  manejo de base de datos SQLite
    /// </summary>
    public static class THelperSQLite
    {

        /// <summary>
        /// Función: Metodo encargado de crear una tabla, recibe como parámetro la definición de la clase de la tabla
        /// </summary>
        /// <typeparam name="T">Clase de la tabla</typeparam>
        /// <param name="sDB">Nombre de la base de datos</param>
        /// <param name="bIsDirectoryDefault">Indica si se usa el directorio por defecto</param>
        /// <param name="bIsDropAndCreate">Indica si la tabla se borra y se vuelve a crear</param>
        /// <returns>Código de error y mensaje</returns>
        public static (int error, string mensaje) CreateTables<T>(this string sDB, bool bIsDirectoryDefault, bool bIsDropAndCreate = false)
             where T : class
        {
            (int error, string mensaje) resultado = (TotalException.CodeTward("E0300"), "");

            // A fresh TDBMSQLite is made per operation, so Error and Mensaje always describe only
            // the last call made on that instance.
            TIDBMSQLite db = new TDBMSQLite();

            try
            {

                db.CreateBD(sDB, bIsDirectoryDefault, TExt.ExtBDSqlite());

                // The result always holds the status of the last step, so a later success
                // overwrites an earlier message.
                checkError<T>(db.Error, db.Mensaje, ref resultado);
                // The table is only created once the database file step reports code 0; otherwise
                // that step's error is returned.
                if (db.Error == 0)
                {
                    // A new instance is used so the table step starts without the error state left
                    // by CreateBD.
                    db = new TDBMSQLite();

                    // Dropping and recreating discards every existing row of the table; the
                    // default is false, which only creates the table.
                    if (bIsDropAndCreate)
                    {
                        db.DropTableAndCreateTable<T>(sDB, bIsDirectoryDefault, TExt.ExtBDSqlite());
                    }
                    else
                    {
                        db.CreateTable<T>(sDB, bIsDirectoryDefault, TExt.ExtBDSqlite());
                    }

                    checkError<T>(db.Error, db.Mensaje, ref resultado);
                }


            }
            catch (Exception ex)
            {
                // Any exception is reported as code E0300 with the exception text instead of being
                // thrown to the caller.
                checkError<T>(TotalException.CodeTward("E0300"), ex.Message, ref resultado);

            }
            finally
            {
                db = null;
            }
            return resultado;



        }




        /// <summary>
        /// Función: Metodo encargado de agregar nuevos registros
        /// </summary>
        /// <typeparam name="T">Clase de la tabla</typeparam>
        /// <param name="sDB">Nombre de la base de datos</param>
        /// <param name="obj">Registro a agregar</param>
        /// <param name="bIsDirectoryDefault">Indica si se usa el directorio por defecto</param>
        /// <returns>Código de error y mensaje</returns>
        public static (int error, string mensaje) Insert<T>(this string sDB, T obj, bool bIsDirectoryDefault)
             where T : class
        {
            // The result starts as E0300 so an early exit never reports success by accident.
            int nError = TotalException.CodeTward("E0300");
            string sMensaje = "";
            (int error, string mensaje) resultado = (nError, sMensaje);
            try
            {
                (nError, sMensaje) = CreateTables<T>(sDB, bIsDirectoryDefault, (TExt.ExtBDSqlite() == TExt.ExtBDSqliteSQLBD() ? true : false));
                // CreateTables runs before every insert; it drops the table when the two extension
                // values are equal, which would empty the table before each insert.
                checkError<T>(nError, sMensaje, ref resultado);
                // The insert only runs when the table step returned 0.
                if (nError == 0)
                {
                    TIDBMSQLite db = new TDBMSQLite();
                    db.Insert<T>(sDB, obj, bIsDirectoryDefault, TExt.ExtBDSqlite());
                    checkError<T>(db.Error, db.Mensaje, ref resultado);
                    db = null;
                }

                return resultado;
            }
            catch (Exception ex)
            {
                checkError<T>(TotalException.CodeTward("E0300"), ex.Message, ref resultado);

                return resultado;
            }


        }


        /// <summary>
        /// Función Metodo encargado de borrar e insertar un nuevo registro
        /// </summary>
        /// <typeparam name="T">Clase de la tabla</typeparam>
        /// <param name="sDB">Nombre de la base de datos</param>
        /// <param name="obj">Registro a borrar e insertar</param>
        /// <param name="bIsDirectoryDefault">Indica si se usa el directorio por defecto</param>
        /// <param name="bIsValidateTable">Indica si se valida la tabla antes de operar</param>
        /// <returns>Código de error y mensaje</returns>
        public static (int error, string mensaje) DeleteAndInsert<T>(this string sDB, T obj, bool bIsDirectoryDefault, bool bIsValidateTable = false)
 where T : class
        {
            int nError = TotalException.CodeTward("E0300");
            string sMensaje = "";
            (int error, string mensaje) resultado = (nError, sMensaje);

            try
            {

                // Defaults to E0000 so that, without table validation, the delete and insert go
                // ahead directly; this assumes E0000 maps to 0.
                nError = TotalException.CodeTward("E0000");

                // Validation goes through CreateTables and may drop and recreate the table, like
                // Insert does.
                if (bIsValidateTable)
                {
                    (nError, sMensaje) = CreateTables<T>(sDB, bIsDirectoryDefault, (TExt.ExtBDSqlite() == TExt.ExtBDSqliteSQLBD() ? true : false));
                }
                checkError<T>(nError, sMensaje, ref resultado);

                if (nError == 0)
                {
                    TIDBMSQLite db = new TDBMSQLite();
                    // The delete runs first, so a record with the same key is replaced rather than
                    // duplicated.
                    db.Delete<T>(sDB, obj, bIsDirectoryDefault, TExt.ExtBDSqlite());
                    checkError<T>(db.Error, db.Mensaje, ref resultado);

                    // If the delete fails, no insert is tried and the delete error is returned.
                    if (db.Error == 0)
                    {
                        db = new TDBMSQLite();

                        // If this insert fails after a successful delete, the old record is
                        // already gone.
                        db.Insert<T>(sDB, obj, bIsDirectoryDefault, TExt.ExtBDSqlite());
                        checkError<T>(db.Error, db.Mensaje, ref resultado);
                    }
                    db = null;

                }


                return resultado;
            }
            catch (Exception ex)
            {

                checkError<T>(TotalException.CodeTward("E0300"), ex.Message, ref resultado);

                return resultado;
            }


        }

        /// <summary>
        /// Función: Función encargada de obtener una lista  según el tipo de clase
        /// </summary>
        /// <typeparam name="T">Clase de la tabla</typeparam>
        /// <param name="sDB">Nombre de la base de datos</param>
        /// <param name="bIsDirectoryDefault">Indica si se usa el directorio por defecto</param>
        /// <returns>Código de error, mensaje y lista de registros</returns>
        public static (int error, string mensaje, List<T> lista) GetList<T>(this string sDB, bool bIsDirectoryDefault)
            where T : class, new()
        {
            // E0300 is the starting value, so an unexpected path never looks like success.
            int nError = TotalException.CodeTward("E0300");
            string sMensaje = "";
            (int error, string mensaje) resultado = (nError, sMensaje);
            try
            {
                (nError, sMensaje) = CreateTables<T>(sDB, bIsDirectoryDefault, (TExt.ExtBDSqlite() == TExt.ExtBDSqliteSQLBD() ? true : false));
                checkError<T>(nError, sMensaje, ref resultado);

                if (nError == 0)
                {
                    TIDBMSQLite db = new TDBMSQLite();
                    List<T> lista = db.GetList<T>(sDB, bIsDirectoryDefault, TExt.ExtBDSqlite());
                    checkError<T>(db.Error, db.Mensaje, ref resultado);
                    db = null;
                    // The list is returned together with the status from db.GetList, even when
                    // that status is an error.
                    return (resultado.error, resultado.mensaje, lista);
                }

            }
            catch (Exception ex)
            {
                checkError<T>(TotalException.CodeTward("E0300"), ex.Message, ref resultado);
            }
            // Reached on a table error or an exception; the list is then null, never an empty
            // list.
            return (resultado.error, resultado.mensaje, default(List<T>));
        }

        /// <summary>
        /// Overwrites both fields of the result; the type parameter T is not used.
        /// </summary>
        private static void checkError<T>(int nError, string sMensaje, ref ( int error, string mensaje) CheckError)
                           where T : class
        {
            CheckError.error = nError;
            CheckError.mensaje = sMensaje;
        }


    }//Fin de la clase


}
