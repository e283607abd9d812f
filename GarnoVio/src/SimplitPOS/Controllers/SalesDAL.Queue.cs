using System.Data;
using System.Net;
using GarnoVio.Package.DTO;
using static GarnoVio.SimplitPOS.Model.SalesModel;

namespace GarnoVio.SimplitPOS.Controllers
{
    /// <summary>
    /// Calls of the queue jobs of SalesDAL.QueuedDocuments (pending invoices to the central server, reprint of
    /// queued documents) on the connection given by the caller, through the base class; the state
    /// of the last call is this DAL's own (Error, StatusCode, IsOK).
    /// </summary>
    public partial class SalesDAL
    {
        private string Get_Key() => Key;

        private int ExecSqlInSpecificServer(string sCnx, string sSql) => Tran_Exec_SqlServer(sCnx, sSql);

        private DataSet ExecSqlInSpecificServerOrDefault(string sCnx, string sSql) => Get_DataSet_SqlServer(sCnx, sSql, false);

        private bool IsConnect() => IsOK;

        private int GetError() => Error;

        private HttpStatusCode GetHttpStatus() => StatusCode;

        /// <summary>Reprints a document rebuilt from the central database straight to the fiscal printer.</summary>
        private TInfoEstatus_DTO GenerarFiscalSpReImpresionDemo(string sIdDoc, FactModel oFactModel) => _PrintDirectSpooler(Key, oFactModel);
    }
}
