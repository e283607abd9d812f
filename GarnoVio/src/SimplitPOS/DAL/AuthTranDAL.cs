using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using GarnoVio.Package;
using GarnoVio.Package.DAL;
using GarnoVio.Package.DTO;
using GarnoVio.Package.SQLite;
using GarnoVio.PelvavexPOS.Model;
using GarnoVio.SimplitPOS.Model;

namespace GarnoVio.SimplitPOS.DAL
{
    /// <summary>
    /// Authorisation parameters of a transaction (api/AuthTran, api/Offline/authtran): one row of the
    /// ERP table TaspAuthTran per parameter and authorising code, mirrored offline in the SQLite table
    /// TblAuthTran. With no SQL Server reachable every call answers with its own error status.
    /// </summary>
    public class AuthTranDAL : TBaseProyectDAL
    {
        private const string SqlSelect = "SELECT Id AS id, CodParm AS codParm, Modulo AS modulo, Parametro AS parametro, "
            + "CAST(Activo AS bit) AS activo, CodParmAuth AS codParmdet, CodParmAuthSp AS codParmSp FROM TaspAuthTran";

        public AuthTranDAL(string sKey) : base(sKey) { }

        /// <summary>Saves a parameter: its rows are replaced by one row per detail entry.</summary>
        public Task<TInfoEstatus_DTO> AuthTranPost(AuthTranModel oDto, string lang = "ES")
        {
            return Task.Run(() =>
            {
                var oInfo = new TInfoEstatus_DTO();
                try
                {
                    using (var cn = new SqlConnection(BD))
                    {
                        cn.Open();
                        using (var tr = cn.BeginTransaction())
                        {
                            var del = new SqlCommand("DELETE FROM TaspAuthTran WHERE CodParm = @codParm", cn, tr);
                            del.Parameters.AddWithValue("@codParm", (object)oDto.codParm ?? DBNull.Value);
                            del.ExecuteNonQuery();
                            foreach (var d in oDto.detail ?? new List<AuthTranModelDetail>())
                            {
                                var ins = new SqlCommand("INSERT INTO TaspAuthTran (CodParm, Modulo, Parametro, Activo, CodParmAuth, CodParmAuthSp) "
                                    + "VALUES (@codParm, @modulo, @parametro, 1, @codParmAuth, @codParmAuthSp)", cn, tr);
                                ins.Parameters.AddWithValue("@codParm", (object)oDto.codParm ?? DBNull.Value);
                                ins.Parameters.AddWithValue("@modulo", oDto.modulo);
                                ins.Parameters.AddWithValue("@parametro", oDto.parametro);
                                ins.Parameters.AddWithValue("@codParmAuth", (object)d.codParm ?? DBNull.Value);
                                ins.Parameters.AddWithValue("@codParmAuthSp", d.codParmSp);
                                ins.ExecuteNonQuery();
                            }
                            tr.Commit();
                        }
                    }
                    oInfo.Created("");
                }
                catch (Exception ex)
                {
                    oInfo.InternalServerError(ex, (int)TTypeError.Err_Bd);
                }
                return oInfo;
            });
        }

        /// <summary>
        /// Checks a supervisor: the user's password must match the ERP user table and the parameter
        /// must have an active authorisation row.
        /// </summary>
        public Task<TInfoEstatus_DTO> AuthValidate(AuthTranModelLogin oDto, string lang = "ES")
        {
            return Task.Run(() =>
            {
                var oInfo = new TInfoEstatus_DTO();
                try
                {
                    if (new LoginDAL().ValidateUser(Key, oDto.user, oDto.password ?? "") != 1)
                    {
                        oInfo.InfoEstatus((int)TTypeError.ErrorValidate, "Usuario o clave invalida", HttpStatusCode.Unauthorized, TTypeError.ErrorValidate);
                        return oInfo;
                    }
                    var rows = ReadRows(" WHERE CodParm = @codParm AND Modulo = @modulo AND Parametro = @parametro AND Activo = 1", oDto.codParm, oDto.modulo, oDto.parametro);
                    if (rows.Count == 0)
                        oInfo.InfoEstatus((int)TTypeError.Err_NotFound, "Sin autorizacion", HttpStatusCode.Unauthorized, TTypeError.Err_NotFound);
                    else
                        oInfo.OK("");
                }
                catch (Exception ex)
                {
                    oInfo.InternalServerError(ex, (int)TTypeError.Err_Bd);
                }
                return oInfo;
            });
        }

        /// <summary>Lists every parameter with its authorising entries.</summary>
        public Task<TListGeneric_DTO<TInfoEstatus_DTO, AuthTranModel>> GetPermissonsAuth()
        {
            return Task.Run(() =>
            {
                var oList = new TListGeneric_DTO<TInfoEstatus_DTO, AuthTranModel>();
                try
                {
                    oList.Data = Group(ReadRows("", null, 0, 0));
                    oList.Info.OK("");
                }
                catch (Exception ex)
                {
                    oList.Info.InternalServerError(ex, (int)TTypeError.Err_Bd);
                }
                return oList;
            });
        }

        /// <summary>Copies the ERP rows into the offline table TblAuthTran (replaced as a whole).</summary>
        public Task<TInfo_Anonymous_DTO> PostSyncAuthTran(string lang = "ES")
        {
            return Task.Run(() =>
            {
                var oResp = new TInfo_Anonymous_DTO();
                try
                {
                    var rows = ReadRows("", null, 0, 0);
                    var db = new TDBMSQLite();
                    var path = TFuncSP.PathOfflineDB(Key, "bd");
                    db.CreateBD(path, true, ExtBDSqlite.Sqlite);
                    db.DropTableAndCreateTable<TblAuthTran>(path, false);
                    db.InsertAll(path, rows.Select(r => new TblAuthTran
                    {
                        id = r.id, CodParm = r.codParm, Modulo = r.modulo, Parametro = r.parametro,
                        Activo = r.activo ? 1 : 0, Habilitado = 1, CodParmAuth = r.codParmdet, CodParmAuthSp = r.codParmSp
                    }).ToList(), false);
                    if (db.Error == 0)
                        oResp.OK_EN("OK");
                    else
                        oResp.InternalServerError_EN(db.Mensaje);
                }
                catch (Exception ex)
                {
                    oResp.InternalServerError_EN(ex.Message);
                }
                return oResp;
            });
        }

        /// <summary>
        /// Offline check: the user's password kept in the offline TblUser and an active TblAuthTran
        /// row for the parameter.
        /// </summary>
        public Task<TInfo_Anonymous_DTO> PostSyncAuthValidate(AuthTranModelLoginOffline oDto, string sBackground = "0")
        {
            return Task.Run(() =>
            {
                var oResp = new TInfo_Anonymous_DTO();
                try
                {
                    var db = new TDBMSQLite();
                    var users = db.GetList<TblUser>(TFuncSP.PathOfflineDB(Key, ""), false);
                    var user = users.FirstOrDefault(u => string.Equals(u.CodUsua?.Trim(), oDto.user?.Trim(), StringComparison.OrdinalIgnoreCase));
                    if (user == null || !string.Equals(THelper_Encrypt_Compress.TDecrypting(user.Password)?.TrimEnd(), oDto.password ?? "", StringComparison.OrdinalIgnoreCase))
                    {
                        oResp.Set_Notif_Message(HttpStatusCode.Unauthorized, "Usuario o clave invalida");
                        return oResp;
                    }
                    var auth = db.GetList<TblAuthTran>(TFuncSP.PathOfflineDB(Key, "bd"), x => x.CodParm == oDto.codParm && x.Modulo == oDto.modulo && x.Parametro == oDto.parametro && x.Activo == 1, false);
                    if (auth.Count == 0)
                        oResp.Set_Notif_Message(HttpStatusCode.Unauthorized, "Sin autorizacion");
                    else
                        oResp.OK_EN("OK");
                }
                catch (Exception ex)
                {
                    oResp.InternalServerError_EN(ex.Message);
                }
                return oResp;
            });
        }

        private List<GetAuthTranWithGroup> ReadRows(string sWhere, string codParm, int modulo, int parametro)
        {
            var rows = new List<GetAuthTranWithGroup>();
            using (var cn = new SqlConnection(BD))
            using (var cmd = new SqlCommand(SqlSelect + sWhere + " ORDER BY CodParm, CodParmAuthSp", cn))
            {
                cmd.Parameters.AddWithValue("@codParm", (object)codParm ?? DBNull.Value);
                cmd.Parameters.AddWithValue("@modulo", modulo);
                cmd.Parameters.AddWithValue("@parametro", parametro);
                cn.Open();
                using (var rd = cmd.ExecuteReader())
                    while (rd.Read())
                        rows.Add(new GetAuthTranWithGroup
                        {
                            id = Convert.ToInt32(rd["id"]), codParm = Convert.ToString(rd["codParm"]), modulo = Convert.ToInt32(rd["modulo"]),
                            parametro = Convert.ToInt32(rd["parametro"]), activo = Convert.ToBoolean(rd["activo"]),
                            codParmdet = Convert.ToString(rd["codParmdet"]), codParmSp = Convert.ToInt32(rd["codParmSp"])
                        });
            }
            return rows;
        }

        private static List<AuthTranModel> Group(List<GetAuthTranWithGroup> rows)
        {
            return rows.GroupBy(r => r.codParm).Select(g => new AuthTranModel
            {
                codParm = g.Key, modulo = g.First().modulo, parametro = g.First().parametro,
                detail = g.Select(r => new AuthTranModelDetail { codParm = r.codParmdet, codParmSp = r.codParmSp }).ToList()
            }).ToList();
        }
    }
}
