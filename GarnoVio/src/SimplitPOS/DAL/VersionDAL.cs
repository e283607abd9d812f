/*
 * Reports the application's version from the executable's file version, and a schema version kept
 * in SQL Server with an encrypted copy in a per-database SQLite file as fallback. It also caches a
 * version status object in a general offline SQLite database. InitVersion writes the SQL Server
 * value and the SQLite copy that GetVersionDataBase reads back, and GetversionSync writes the
 * encrypted JSON row that GetConnectionOffline decrypts and deserializes. Database access goes
 * through the inherited BD, Key, IsOK and query helpers.
 */
using Microsoft.Win32;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Net;
using GarnoVio.Package;
using GarnoVio.Package.DAL;
using GarnoVio.Package.DTO;
using GarnoVio.Package.SQLite;
using GarnoVio.SimplitPOS.Model;
using GarnoVio.SimplitPOS.Query;
using GarnoVio.Package.UTIL;
using GarnoVio.PelvavexPOS.Model;

namespace GarnoVio.SimplitPOS.DAL
{
    public class VersionDAL : TBaseProyectDAL
    {
        #region Attributes
        private DataSet _logList;
        /// <summary>
        /// Trace file name used by ImpTraza, fixed at construction and stamped to the millisecond,
        /// so every message from one instance lands in the same file.
        /// </summary>
        private string _sArch;
        #endregion Attributes

        public VersionDAL() : base()
        {
            _sArch = $"Trz_ImpVersion_{ DateTime.Now.ToString("yyyyMMdd_HHmmssfff") }";
        }

        public VersionDAL(string sKey) : base(sKey)
        {
            _sArch = $"Trz_ImpVersion_{DateTime.Now.ToString("yyyyMMdd_HHmmssfff")}";
        }

        public (long nVersion, string sVersion) GetVersion()
        {
            try
            {                
                FileVersionInfo myFileVersionInfo = FileVersionInfo.GetVersionInfo($"{AppDomain.CurrentDomain.BaseDirectory}RSSQLNativeDBSimpliPos.exe");
                var nVersion = Convert.ToInt32(myFileVersionInfo.FileVersion.ToString().Split(new[] { '.' }, StringSplitOptions.None)[0]);

                return (nVersion, myFileVersionInfo.FileVersion);
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Reads the stored schema version with a scalar query on SQL Server. Only when IsOK
        /// reports that call failed does it use the first TblVersion row of the SQLite file named
        /// after the connection's database, decrypting the value before parsing. Returns 0 when the
        /// server answers null, or when the SQLite table is empty or reports an error. The second
        /// item is the executable's file version string, not a database value.
        /// </summary>
        public (long nVersion, string sVersion) GetVersionDataBase()
        {
            try
            {
                int nVersion = 0;

                FileVersionInfo myFileVersionInfo = FileVersionInfo.GetVersionInfo($"{AppDomain.CurrentDomain.BaseDirectory}RSSQLNativeDBSimpliPos.exe");
                TDatosConex_DTO cnn = TFuncSP.StringCnxToObject(this.Key);
                string sPath = $"{TFuncSP._sBD_namesqlite}\\{cnn.DB}.sqlite";

                var res = Get_Scalar_SqlServer(BD, UpdateQuery.Get_Version_Sql, true);
                // IsOK reflects the scalar call just made; a successful call with a null result
                // keeps 0 and does not fall back to SQLite.
                if (IsOK)
                {
                    if (!THelperValidate.TIsNull(res))
                    {
                        nVersion = Convert.ToInt32(res.ToString());
                    }
                }
                else
                {
                    TIDBMSQLite tdbSQLite = new TDBMSQLite();
                    var tblVersiones = tdbSQLite.GetList<TblVersion>(sPath, true, ExtBDSqlite.sqlite);
                    if(tdbSQLite.Error == 0)
                    {
                        if (!THelperValidate.TIsNullOrEmpty(tblVersiones))
                        {
                            nVersion = Convert.ToInt32(THelper_Encrypt_Compress.TDecrypting(tblVersiones[0].Version));
                        }
                    }
                }

                return (nVersion, myFileVersionInfo.FileVersion);
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Reads back the status object cached by GetversionSync: creates the general offline
        /// database if needed, decrypts the first TblVersionOffline row's data and deserializes it
        /// as VersionModel into Data. An empty table leaves Data as constructed, and any exception
        /// becomes an internal server error carrying its message instead of being thrown.
        /// </summary>
        public TInfo_Anonymous_DTO GetConnectionOffline(string sKey)
        {
            TInfo_Anonymous_DTO anonymousDTO = new TInfo_Anonymous_DTO();
            TIDBMSQLite tdbSQLite = new TDBMSQLite();
            TblVersionOffline objVersionOffline = new TblVersionOffline();
            try
            {
                string sPath = TFuncSP.PathOfflineDBGeneral("SimpliPOS");
                var bth = tdbSQLite.CreateBD(sPath, true, ExtBDSqlite.sqlite);
                List<TblVersionOffline> lstVersionOffline = tdbSQLite.GetList<TblVersionOffline>(sPath, true, ExtBDSqlite.sqlite);
                if (!THelperValidate.TIsNullOrEmpty(lstVersionOffline))
                {
                    anonymousDTO.Data = THelperJson.TDeserializeObjectOrDefault<VersionModel>(THelper_Encrypt_Compress.TDecrypting(lstVersionOffline[0].data));
                }
            }
            catch (Exception ex)
            {
                anonymousDTO.InternalServerError(ex.Message);
            }

            return anonymousDTO; 
        }

        /// <summary>
        /// Refreshes the offline cache: empties TblVersionOffline, asks TestDAL for the connection
        /// status, builds a response with a status message and the executable's version, then
        /// stores that response data encrypted as the one new row. The final status reflects only
        /// whether the SQLite insert succeeded.
        /// </summary>
        public TInfo_Anonymous_DTO GetversionSync()
        {
            TInfo_Anonymous_DTO anonymousDTO = new TInfo_Anonymous_DTO();
            string sMsj = "";
            // CheckConex overwrites this; codes 0, 1 and 2 each choose a message below, and any
            // other code leaves sMsj empty.
            int nStatusConexServer = 3;

            TIDBMSQLite tdbSQLite = new TDBMSQLite();
            TblVersionOffline objVersionOffline = new TblVersionOffline();
            try
            {
                // General Offline - SimpliPos
                string sPath = TFuncSP.PathOfflineDBGeneral("SimpliPOS");
                var bth = tdbSQLite.CreateBD(sPath, true, ExtBDSqlite.sqlite);
                // Recreating the table first means the insert below leaves a single row, the one
                // GetConnectionOffline reads as lstVersionOffline[0].
                var bthDrop = tdbSQLite.DropTableAndCreateTable<TblVersionOffline>(sPath, true, ExtBDSqlite.sqlite);

                try
                {
                    TestDAL objTestDAL = new TestDAL();
                    nStatusConexServer = objTestDAL.CheckConex();
                    if(nStatusConexServer == 0)
                    {
                        sMsj = "Datos Actualizados!!! - Datos Actualizados!!! - Datos Actualizados!!! - ";
                    }
                    else if(nStatusConexServer == 1)
                    {
                        sMsj = "Datos desactualizados!!! -  Sincronizando información... ";
                    }
                    else if(nStatusConexServer == 2)
                    {
                        sMsj = "Datos desactualizados!!! - Ejecución en modo offline ";
                    }

                    var (nVersion, sVersion) = GetVersion();
                    anonymousDTO.Response(HttpStatusCode.OK, new { Cod = "OK", CodResult = 200, Message = sMsj, StatusInternet = nStatusConexServer, Version = nVersion.ToString(), VersionDB = nVersion, VersionWinForms = sVersion });
                } 
                catch (Exception)
                {
                    // Execution continues after this, so the error response's data is still
                    // serialized and cached.
                    anonymousDTO.Response(HttpStatusCode.InternalServerError, new { CodResult = 500, CodStatus = 500, Message = "Error al obtener información, Contácte al Administrador!!!", StatusInternet = 3 });
                }

                var objVersionModel = anonymousDTO.Data;
                // When Data is null the row is still inserted, with data left at its default.
                if (!THelperValidate.TIsNull(objVersionModel))
                {
                    objVersionOffline.data = THelper_Encrypt_Compress.TEncrypt(THelperJson.TSerializeObjectOrDefault(objVersionModel));
                }

                tdbSQLite.Insert<TblVersionOffline>(sPath, objVersionOffline, true, ExtBDSqlite.sqlite);
                // Error is the SQLite helper's status for the insert, 0 meaning success.
                if (tdbSQLite.Error == 0)
                {
                    anonymousDTO.OK_EN("");
                }
                else
                {
                    anonymousDTO.InternalServerError_EN(tdbSQLite.Mensaje);
                }
            }
            catch (Exception ex)
            {
                anonymousDTO.InternalServerError_EN(ex.Message);
            }

            return anonymousDTO;
        }

        /// <summary>
        /// Stores a schema version in both places GetVersionDataBase reads: SQL Server, through
        /// Set_Version_Sql with {nVersion} replaced (7 becomes "7"), and a freshly recreated SQLite
        /// TblVersion table holding the encrypted number as its only row. Any failure in either
        /// step is replaced by a generic exception, so the original type and message do not reach
        /// the caller.
        /// </summary>
        public void InitVersion(long version)
        {
            try
            {
                TIDBMSQLite tdbSQLite = new TDBMSQLite();
                string sQuery= string.Empty;
                try
                {
                    sQuery = UpdateQuery.Set_Version_Sql;
                    sQuery = sQuery.Replace("{nVersion}", version.ToString());
                    var nRes = Tran_Exec_SqlServer(BD, sQuery, true);

                    TDatosConex_DTO cnn = TFuncSP.StringCnxToObject(this.Key);
                    string sPath = $"{TFuncSP._sBD_namesqlite}\\{cnn.DB}.sqlite";
                    // Recreating the table makes the row written here the one GetVersionDataBase
                    // reads as tblVersiones[0].
                    var bthDrop = tdbSQLite.DropTableAndCreateTable<TblVersion>(sPath, true, ExtBDSqlite.sqlite);

                    var tblVersion = new TblVersion
                    {
                        Version = THelper_Encrypt_Compress.TEncrypt(version.ToString())
                    };

                    var tblVersiones = tdbSQLite.Insert<TblVersion>(sPath, tblVersion, true, ExtBDSqlite.sqlite);

                }
                catch (Exception)
                {
                    throw new Exception("Error al Inicializar en sqlite!!!");
                }
              

            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Appends the current time to the millisecond and writes the line to this instance's trace
        /// file.
        /// </summary>
        public void ImpTraza(string sMensaje)
        {
            sMensaje = sMensaje + " - " + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff");
            THelperLog.LogWrite(_sArch, sMensaje, true);
        }

        ~VersionDAL()
        {
        }
    }
}
