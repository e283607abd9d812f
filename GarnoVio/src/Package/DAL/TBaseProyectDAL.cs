/*
 * Resolves a connection string from a key and runs SQL Server queries and statements against it.
 * Inicializar sets Key and BD; the one-argument constructor and GetBD call it, while the default
 * constructor leaves BD unset. The SQL helpers pass BD and a query-tracing flag to the inherited
 * overloads. Inicializar and Plantilla both replace the shared _oResp.
 */
using System;
using System.Threading.Tasks;
using GarnoVio.Package.DTO;
using GarnoVio.Project;
using GarnoVio.SimplitPOS;

namespace GarnoVio.Package.DAL
{
    public abstract class TBaseProyectDAL : TBase_ExecScript_DAL
    {
        private string _key;
        public string Key { get => _key; set => _key = value; }
        private string _BD;
        public string BD { get => _BD; set => _BD = value; }

        public TInfo_Anonymous_DTO _oResp = new TInfo_Anonymous_DTO();

        public TBaseProyectDAL()
        {
            _oResp = new TInfo_Anonymous_DTO();
        }
        public TBaseProyectDAL(string sKey)
        {
            Inicializar(sKey);
        }

        ~TBaseProyectDAL()
        {
        }

        public string GetBD(string sKey)
        {
            Inicializar(sKey);
            return BD;
        }

        /// <summary>
        /// The task is started before it is returned, so callers only await it, and it reassigns
        /// the shared _oResp field rather than a local.
        /// </summary>
        public Task<TInfo_Anonymous_DTO> Plantilla()
        {
            Task<TInfo_Anonymous_DTO> _task;
            _task = new Task<TInfo_Anonymous_DTO>(() =>
            {
                _oResp = new TInfo_Anonymous_DTO();
                OnTraza($"Plantilla()");
                try
                {

                    bool _IsOk = _oResp.IsOK;
                    return _oResp;
                }
                catch (Exception ex)
                {
                    _oResp.InternalServerError_EN("Plantilla");
                    OnTraza($"Plantilla.Excepcion: {ex.Message}");
                    return _oResp;
                }
                finally
                {
                    OnTraza($"Plantilla.End");
                }

            });
            _task.Start();
            return _task;
        }

        public global::System.Data.DataSet Get_DataSet_SqlServer(string sSql, bool bIsValidarPrimeraTabla = true)
        {
            // The _TRAZA_QUERYS parameter is checked on every call to decide whether the query is
            // traced.
            return Get_DataSet_SqlServer(BD, sSql, bIsValidarPrimeraTabla, THelperApp.CheckParameter("_TRAZA_QUERYS"));
        }


        public int Tran_Exec_SqlServer(string sSql)
        {
            return Tran_Exec_SqlServer(BD, sSql, THelperApp.CheckParameter("_TRAZA_QUERYS"));
        }

        public void Inicializar(string sKey)
        {
            Key = sKey;
            (string Item1, string Item2, string Item3, string Item4) = ("", "", "", "");
            // Any failure from GetValuesKey is swallowed, leaving Item1 empty so the fallback
            // below runs.
            try
            {
                (Item1, Item2, Item3, Item4) = THelperApp.GetValuesKey(sKey);
            }
            catch
            {
            }
            // Item1 is used as-is only if it contains "Data Source". Otherwise the key is
            // decrypted and GetConexDB builds the connection string.
            if (!Item1.Contains("Data Source"))
            {
                Item1 = TFuncSP.GetConexDB(TFuncSP.GetDecryptingDB(sKey));
            }
            BD = Item1;
            _oResp = new TInfo_Anonymous_DTO();
        }

    }
}
