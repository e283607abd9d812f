/*
 * Reads server records from SQL Server for a connection key and branch office, returning either a
 * list or one detail record wrapped with a status object. Each method builds an unstarted Task
 * around the work, starts it at once and returns it, so callers await a result produced on the
 * thread pool. Inside, query text from ServerQuery has its placeholders replaced by plain string
 * substitution. The inherited Get_List_SqlServer or Get_Object_SqlServer then runs the query. The
 * inherited status is set through OK() before the query, and any failure it reports is copied into
 * the returned Info.
 */
using Microsoft.Extensions.Configuration;
using System;
using System.Data.SqlClient;
using System.Threading.Tasks;
using GarnoVio.Package;
using GarnoVio.Package.DAL;
using GarnoVio.Package.DTO;
using static GarnoVio.SimplitPOS.Model.ServerModel;
using GarnoVio.SimplitPOS.Query;
using static GarnoVio.SimplitPOS.Util.GenericInfoModel;

namespace GarnoVio.SimplitPOS.DAL
{
    public class ServerDAL : TBase_ExecScript_DAL
    {
        public ServerDAL() : base() { }

        /// <summary>
        /// Filters by name and boffice, where boffice defaults to "00000"; single quotes in boffice
        /// are doubled, so O'Brien becomes O''Brien and stays inside a SQL string literal.
        /// </summary>
        public Task<TListGeneric_DTO<TInfoEstatus_DTO, GetGenericInfo>> GetServer(string sKey, string boffice = "00000", string name = "")
        {
            string cnx;
            string query;

            // The Task is created cold and only runs because of the Start call below; a caller
            // awaiting an unstarted Task would wait forever.
            Task<TListGeneric_DTO<TInfoEstatus_DTO, GetGenericInfo>> ts_return = new Task<TListGeneric_DTO<TInfoEstatus_DTO, GetGenericInfo>>(() =>
            {
                OK();

                TListGeneric_DTO<TInfoEstatus_DTO, GetGenericInfo> oReturn = new TListGeneric_DTO<TInfoEstatus_DTO, GetGenericInfo>();

                try
                {
                    cnx = TFuncSP.GetCnx(sKey);
                    query = ServerQuery.GetServer;
                    // The name first has one substring swapped for another before it is inserted
                    // into the query.
                    name = name.Replace(A.cd693e574c368c436d0d4810cfdb997df.c11bf5b83f0170dfff4e7631a3e738baf(16030), A.cd693e574c368c436d0d4810cfdb997df.c11bf5b83f0170dfff4e7631a3e738baf(3519810));
                    query = query.Replace(A.cd693e574c368c436d0d4810cfdb997df.c11bf5b83f0170dfff4e7631a3e738baf(3607250), name);
                    // If boffice is null, String.Replace treats the null replacement as empty and
                    // simply removes the placeholder text.
                    query = query.Replace(A.cd693e574c368c436d0d4810cfdb997df.c11bf5b83f0170dfff4e7631a3e738baf(17516), boffice?.Replace("'", "''"));
                    // The two boolean arguments come from comparing returned integers with zero.
                    oReturn.Data = Get_List_SqlServer<GetGenericInfo>(cnx, query, A.cf4f07f3745f88504fdb5d5cb65397a24.c71869971c6ecf7bddc416cb2b436a334(53690) != 0, A.cf4f07f3745f88504fdb5d5cb65397a24.c71869971c6ecf7bddc416cb2b436a334(53694) != 0);

                    // A failed query still leaves Data assigned; the inherited Error, Mensaje and
                    // StatusCode are copied into Info as a warning instead of being thrown.
                    if (!IsOK)
                    {
                        oReturn.Info.InfoEstatus(Error, Mensaje, StatusCode, TTypeError.Warning, "");
                    }
                }
                catch (Exception ex)
                {
                    // One specific HResult is reported as NotFound with a fixed message; every
                    // other exception falls through to the internal-server-error branch.
                    if (ex.HResult == A.cf4f07f3745f88504fdb5d5cb65397a24.c71869971c6ecf7bddc416cb2b436a334(53702))
                    {
                        oReturn.Info.StatusCode = System.Net.HttpStatusCode.NotFound;
                        oReturn.Info.Mensaje = A.cd693e574c368c436d0d4810cfdb997df.c11bf5b83f0170dfff4e7631a3e738baf(68532);
                        oReturn.Info.Error = A.cf4f07f3745f88504fdb5d5cb65397a24.c71869971c6ecf7bddc416cb2b436a334(53710);
                    }
                    else
                    {
                        // InternalServerError receives the exception itself, so its details go
                        // into Info.
                        oReturn.Info.InternalServerError(ex, A.cf4f07f3745f88504fdb5d5cb65397a24.c71869971c6ecf7bddc416cb2b436a334(53714), "");
                    }
                }

                return oReturn;
            });

            ts_return.Start();

            return ts_return;
        }

        /// <summary>
        /// Fetches one server record by id within boffice; quotes in both id and boffice are
        /// doubled in the same way as in GetServer.
        /// </summary>
        public Task<TClassGeneric_DTO<TInfoEstatus_DTO, ServerDetail>> GetServerDetail(string sKey, string boffice = "00000", string id = "")
        {
            string cnx;
            string query;

            Task<TClassGeneric_DTO<TInfoEstatus_DTO, ServerDetail>> ts_return = new Task<TClassGeneric_DTO<TInfoEstatus_DTO, ServerDetail>>(() =>
            {
                OK();

                TClassGeneric_DTO<TInfoEstatus_DTO, ServerDetail> oReturn = new TClassGeneric_DTO<TInfoEstatus_DTO, ServerDetail>();

                try
                {
                    cnx = TFuncSP.GetCnx(sKey);
                    query = ServerQuery.GetServerDetail;
                    query = query.Replace(A.cd693e574c368c436d0d4810cfdb997df.c11bf5b83f0170dfff4e7631a3e738baf(19792), id?.Replace("'", "''"));
                    query = query.Replace(A.cd693e574c368c436d0d4810cfdb997df.c11bf5b83f0170dfff4e7631a3e738baf(17516), boffice?.Replace("'", "''"));
                    // Get_Object_SqlServer yields a single object, which is null when nothing
                    // matched.
                    oReturn.Data = Get_Object_SqlServer<ServerDetail>(cnx, query, A.cf4f07f3745f88504fdb5d5cb65397a24.c71869971c6ecf7bddc416cb2b436a334(53718) != 0, A.cf4f07f3745f88504fdb5d5cb65397a24.c71869971c6ecf7bddc416cb2b436a334(53722) != 0);

                    if (!IsOK)
                    {
                        oReturn.Info.InfoEstatus(Error, Mensaje, StatusCode, TTypeError.Warning, "");
                    }

                    // This check runs after the IsOK warning, so a missing record gets NotFound
                    // fields set directly on oReturn, in addition to any warning already in Info.
                    if (oReturn.Data == null)
                    {
                        oReturn.StatusCode = System.Net.HttpStatusCode.NotFound;
                        oReturn.Mensaje = A.cd693e574c368c436d0d4810cfdb997df.c11bf5b83f0170dfff4e7631a3e738baf(3628734);
                        oReturn.Error = A.cf4f07f3745f88504fdb5d5cb65397a24.c71869971c6ecf7bddc416cb2b436a334(53734);
                    }
                }
                catch (Exception ex)
                {
                    // The exception mapping matches GetServer: one HResult gives NotFound,
                    // anything else gives an internal server error.
                    if (ex.HResult == A.cf4f07f3745f88504fdb5d5cb65397a24.c71869971c6ecf7bddc416cb2b436a334(53738))
                    {
                        oReturn.Info.StatusCode = System.Net.HttpStatusCode.NotFound;
                        oReturn.Info.Mensaje = A.cd693e574c368c436d0d4810cfdb997df.c11bf5b83f0170dfff4e7631a3e738baf(68532);
                        oReturn.Info.Error = A.cf4f07f3745f88504fdb5d5cb65397a24.c71869971c6ecf7bddc416cb2b436a334(53746);
                    }
                    else
                    {
                        oReturn.Info.InternalServerError(ex, A.cf4f07f3745f88504fdb5d5cb65397a24.c71869971c6ecf7bddc416cb2b436a334(53750), "");
                    }
                }

                return oReturn;
            });

            ts_return.Start();

            return ts_return;
        }

        ~ServerDAL() { }
    }
}
