/*
 * Stores and reads per-id login hash records in a local SQLite database, running each operation on
 * its own started Task and reporting the outcome through a status-plus-data wrapper. PostHL
 * validates the incoming record, makes sure the table exists, and then either inserts the record
 * when no row exists for its id or checks the stored row's decrypted value against the current
 * time. GetHL makes sure the same table exists and returns the first row matching an id. Database
 * failures are detected by reading the connector's Error property after each call, and PostHL and
 * GetHL turn exceptions into a status rather than a faulted task.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using GarnoVio.Package;
using GarnoVio.Package.DTO;
using GarnoVio.Package.SQLite;
using GarnoVio.SimplitPOS.Model;

namespace GarnoVio.SimplitPOS.DAL
{
    /// <summary>
    /// Data-access class for hash login records; it inherits TInfoEstatus_DTO, but its methods
    /// report status through their own result wrappers.
    /// </summary>
    public class HashLoginDAL : TInfoEstatus_DTO
    {
        public HashLoginDAL() { }

        /// <summary>
        /// Estructura de los datos por Login (hash) a guardar en la BD SQLite.
        /// </summary>
        /// <param name="oDTO"></param>
        /// <returns></returns>
        public Task<TClassGeneric_DTO<TInfoEstatus_DTO, HashModel>> PostHL(HashLoginModel oDTO)
        {
            // The task is built cold and only started at the end, so callers get a running task;
            // the status in Info tells the outcome, while Data is set only after a successful
            // insert.
            var task = new Task<TClassGeneric_DTO<TInfoEstatus_DTO, HashModel>>(() =>
            {
                var oDTODB = new TClassGeneric_DTO<TInfoEstatus_DTO, HashModel>();

                try
                {
                    // Validation runs before any database work, so a missing field returns its
                    // message with Data left unset and no table touched.
                    oDTODB.Info = ValidatePostHashLogin(oDTO);

                    if (oDTODB.Info.IsOK)
                    {
                        // Keys() runs only on input that passed validation, and before the record
                        // is inserted.
                        oDTO.Keys();

                        TIDBMSQLite iDBMSQLite = new TDBMSQLite();
                        string str_Where = "";


                        // Tracing is enabled for every SQLite call in this run only when STrace
                        // equals 1.
                        bool b_Trace = TFuncSP.STrace == 1;

                        // The table is created from the HashLoginModel shape before the lookup,
                        // and each later step goes on only while Error stays 0.
                        iDBMSQLite.CreateTable<HashLoginModel>(TFuncSP.BDSQLITE, b_Trace, ExtBDSqlite.GENERIC);
                        if (iDBMSQLite.Error == 0)
                        {
                            // The id is placed into the filter template by replacing "XXX", e.g.
                            // id 42 turns every "XXX" into "42".
                            str_Where = TFuncSP.MSGTABLEHASHBY.Replace("XXX", oDTO.id.ToString());

                            List<HashModel> hashModels = iDBMSQLite.GetList<HashModel>(TFuncSP.BDSQLITE, str_Where, b_Trace, ExtBDSqlite.GENERIC);
                            if (iDBMSQLite.Error == 0)
                            {
                                // No stored row for this id means a first login: the record is
                                // inserted and its id and hash are echoed back.
                                if (hashModels.TIsNullOrEmpty())
                                {
                                    iDBMSQLite.Insert<HashLoginModel>(TFuncSP.BDSQLITE, oDTO, b_Trace, ExtBDSqlite.GENERIC);

                                    if (iDBMSQLite.Error != 0)
                                    {
                                        oDTODB.Info.InternalServerError(TFuncSP.ERRR_GUARDAR, TTypeError.SQLITE);
                                    }
                                    else
                                    {
                                        oDTODB.Data = new HashModel(oDTO.id, oDTO.hash);
                                    }
                                }
                                else
                                {
                                    // An existing row's hash is decrypted and read as a date; if
                                    // the current time is later, the call reports ERR_TIME. If it
                                    // is not later, nothing is written, Info stays as validation
                                    // left it, and Data stays unset.
                                    if (THelperDateTime.TNow > Convert.ToDateTime(THelper_Encrypt_Compress.TDecrypting(hashModels[0].hash)))
                                    {
                                        oDTODB.Info.InternalServerError(TFuncSP.ERRR_ENESTADO, TFuncSP.ERR_TIME, TTypeError.ADMIN);
                                    }
                                }
                            }
                            else
                            {
                                oDTODB.Info.InternalServerError(TFuncSP.ERROR_SQLSERVER, TTypeError.SQLITE);
                            }
                        }
                        else
                        {
                            oDTODB.Info.InternalServerError(TFuncSP.ERROR_TABLEDB, TTypeError.SQLITE);
                        }

                        iDBMSQLite = null;
                    }
                }
                catch (Exception)
                {
                    // Any exception inside the task is turned into an EXCEPT status, so the
                    // returned task completes instead of faulting.
                    oDTODB.Info.InternalServerError(TFuncSP.ERROR_SEE_EXCEPTION, TTypeError.EXCEPT);
                }

                return oDTODB;
            });
            // Starting here is required, because a task made with the constructor does not run by
            // itself and an await on it would never finish.
            task.Start();
            return task;
        }


        /// <summary>
        /// Devuelve el Login (hash) de la BD SQLite
        /// </summary>
        /// <param name="nId"></param>
        /// <returns></returns>
        public Task<TClassGeneric_DTO<TInfoEstatus_DTO, HashLoginModel>> GetHL(long nId)
        {
            // Looks up the stored login row for nId, running on a started task like PostHL, and
            // returns either the row or a status explaining why there is none.
            var task = new Task<TClassGeneric_DTO<TInfoEstatus_DTO, HashLoginModel>>(() =>
            {
                var oDTODB = new TClassGeneric_DTO<TInfoEstatus_DTO, HashLoginModel>();

                try
                {
                    if (oDTODB.Info.IsOK)
                    {
                        TIDBMSQLite iDBMSQLite = new TDBMSQLite();
                        string str_Where = "";


                        bool b_Trace = TFuncSP.STrace == 1;

                        // The table is ensured before reading, so a first call on a fresh database
                        // gives NotFound rather than a missing-table error.
                        iDBMSQLite.CreateTable<HashLoginModel>(TFuncSP.BDSQLITE, b_Trace, ExtBDSqlite.GENERIC);
                        if (iDBMSQLite.Error == 0)
                        {
                            // Same "XXX" replacement as in PostHL, but with the MSGTABLEHASHLOGIN
                            // template and nId, e.g. nId 7 puts "7" in place of "XXX".
                            str_Where = TFuncSP.MSGTABLEHASHLOGIN.Replace("XXX", nId.ToString());

                            List<HashLoginModel> hashLoginModels = iDBMSQLite.GetList<HashLoginModel>(TFuncSP.BDSQLITE, str_Where, b_Trace, ExtBDSqlite.GENERIC);
                            if (iDBMSQLite.Error == 0)
                            {
                                // An empty or null result list is reported as NotFound; otherwise
                                // only the first matching row is returned, even if several match.
                                if (hashLoginModels.TIsNullOrEmpty())
                                {
                                    oDTODB.Info.NotFound(TFuncSP.ERROR_NOREGIS, TTypeError.ADMIN);
                                }
                                else
                                {
                                    oDTODB.Data = hashLoginModels[0];
                                }
                            }
                            else
                            {
                                oDTODB.Info.InternalServerError(TFuncSP.ERROR_SQLSERVER, TTypeError.SQLITE);
                            }
                        }
                        else
                        {
                            oDTODB.Info.InternalServerError(TFuncSP.ERROR_TABLEDB, TTypeError.SQLITE);
                        }

                        iDBMSQLite = null;
                    }
                }
                catch (Exception)
                {
                    // As in PostHL, an exception becomes an EXCEPT status rather than a faulted
                    // task.
                    oDTODB.Info.InternalServerError(TFuncSP.ERROR_SEE_EXCEPTION, TTypeError.EXCEPT);
                }

                return oDTODB;
            });
            task.Start();
            return task;
        }

        /// <summary>
        /// Validacion sobre lo recibido en el JSON para guardar en la BD SQLite el Login.
        /// </summary>
        /// <param name="oDTO"></param>
        /// <returns></returns>
        static TInfoEstatus_DTO ValidatePostHashLogin(HashLoginModel oDTO)
        {
            // Checks connection, station, codsucu, lic and user in that order and returns at the
            // first null or empty one, so only the earliest missing field is reported; all five
            // present gives OK.
            if (oDTO.connection.TIsNullOrEmpty())
            {
                return THelperInfoEstatus.InternalServerError(TFuncSP.MSGCONNCION);
            }

            if (oDTO.station.TIsNullOrEmpty())
            {
                return THelperInfoEstatus.InternalServerError(TFuncSP.MSGESTACIO);
            }

            if (oDTO.codsucu.TIsNullOrEmpty())
            {
                return THelperInfoEstatus.InternalServerError(TFuncSP.MSGSUCURSAL);
            }

            if (oDTO.lic.TIsNullOrEmpty())
            {
                return THelperInfoEstatus.InternalServerError(TFuncSP.MSGLICENCIA);
            }

            if (oDTO.user.TIsNullOrEmpty())
            {
                return THelperInfoEstatus.InternalServerError(TFuncSP.MSGUSUARIO);
            }

            return THelperInfoEstatus.OK();
        }

        /// <summary>
        /// Validacion sobre lo recibido en el JSON para consultar en la BD SQLite el Hash.
        /// </summary>
        /// <param name="oDTO"></param>
        /// <returns></returns>
        static TInfoEstatus_DTO ValidateGetHashLogin(HashLoginModel oDTO)
        {
            // Applies the same five checks in the same order as ValidatePostHashLogin, returning
            // the first failing field's message or OK.
            if (oDTO.connection.TIsNullOrEmpty())
            {
                return THelperInfoEstatus.InternalServerError(TFuncSP.MSGCONNCION);
            }

            if (oDTO.station.TIsNullOrEmpty())
            {
                return THelperInfoEstatus.InternalServerError(TFuncSP.MSGESTACIO);
            }

            if (oDTO.codsucu.TIsNullOrEmpty())
            {
                return THelperInfoEstatus.InternalServerError(TFuncSP.MSGSUCURSAL);
            }

            if (oDTO.lic.TIsNullOrEmpty())
            {
                return THelperInfoEstatus.InternalServerError(TFuncSP.MSGLICENCIA);
            }

            if (oDTO.user.TIsNullOrEmpty())
            {
                return THelperInfoEstatus.InternalServerError(TFuncSP.MSGUSUARIO);
            }

            return THelperInfoEstatus.OK();
        }

        /// <param name="oDTO"></param>
        /// <returns></returns>
        public Task<TClassGeneric_DTO<TInfoEstatus_DTO, HashModel>> PostHash(HashLoginModel oDTO)
        {
            // Creates a database connector and returns a fresh result wrapper with no Info or Data
            // set here; unlike PostHL and GetHL, an exception is rethrown, so the returned task
            // faults instead of carrying an error status.
            var task = new Task<TClassGeneric_DTO<TInfoEstatus_DTO, HashModel>>(() =>
            {
                var oDTODB = new TClassGeneric_DTO<TInfoEstatus_DTO, HashModel>();

                try
                {
                    TIDBMSQLite iDBMSQLite = new TDBMSQLite();
                }
                catch (Exception)
                {
                    throw;
                }


                return oDTODB;
            });
            task.Start();
            return task;
        }

        ~HashLoginDAL() { }
    }
}
