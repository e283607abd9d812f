using System;
using System.Collections.Generic;

namespace GarnoVio.SimplitPOS.Model
{
    /// <summary>Printer a sale is sent to: free-format or fiscal, its mode and name, and the spooler's answer.</summary>
    public class InfoSpooler
    {
        public bool isFormaLibre { get; set; }
        public string cMode { get; set; }
        public string printName { get; set; }
        public string Mensaje { get; set; }
    }

    /// <summary>Amount of a Sitef payment by payment form (web code).</summary>
    public class Sitef_Monto
    {
        public decimal Monto { get; set; }
        public string FormaPago { get; set; }
    }

    /// <summary>Payment forms of a Sitef transaction, as its JSON lists them.</summary>
    public class SitefDataJson : List<SitefDataJson.Item>
    {
        public class Item
        {
            public string CodigoWeb { get; set; }
        }
    }

    /// <summary>An electronic document waiting to be sent to the tax service (SalesDAL.NonFiscalPrint).</summary>
    public class TBD_DocPending
    {
        public long Id { get; set; }
        public int stateSend { get; set; }
        public string DtoJsonString { get; set; }
        public string lnkApi { get; set; }
        public string DocSerie { get; set; }
        public string DocNumero { get; set; }
        public DateTime DateSend { get; set; }
    }

    /// <summary>Row of the spooler's print queue (CommonModelDao.insertQueueQuery).</summary>
    public class InsertQueueParams
    {
        public string SKey { get; set; }
        public string InfoTaxpayer { get; set; }
        public object Safact { get; set; }
        public object Conex { get; set; }
        public string NroFiscal { get; set; }
        public bool OnlyCmd { get; set; }
        public int isReprint { get; set; }
        public string UrlPrinter { get; set; }
    }

    /// <summary>Result of a free-format print (1 printed).</summary>
    public class Print_AsyncResult
    {
        public int cod { get; set; }
        public string Mensaje { get; set; }
    }

    /// <summary>Connection of the transaction the merchant data of a sale is written with.</summary>
    public class TResSQLTran
    {
        public string Tran { get; set; }
    }

    /// <summary>Cash box figures kept (encrypted) with a consolidated cash box.</summary>
    public class cashBoxDTO
    {
        public decimal totalBalance { get; set; }
        public decimal amount { get; set; }
        public decimal auditedAmount { get; set; }
        public decimal exchangeRate { get; set; }
        public decimal baseCash { get; set; }
    }

    /// <summary>Result row of the cash-box inserts (ExecCRUD_Script).</summary>
    public class INFO
    {
    }

    /// <summary>Local journal of a fiscal document's printing state (SQLite).</summary>
    [SQLite.Table("TblFactFiscalContStatus")]
    public class TblFactFiscalContStatus
    {
        [SQLite.PrimaryKey, SQLite.AutoIncrement]
        public long Id { get; set; }
        public string NumeroD { get; set; }
        public string TipoFac { get; set; }
        public int Status { get; set; }
        public DateTime FechaReg { get; set; } = DateTime.Now;
    }

    /// <summary>Countries the station jobs pass by name.</summary>
    public enum Country
    {
        VENEZUELA = 1,
        DOMINICAN_REPUBLIC = 2,
        PANAMA = 3,
        COLOMBIA = 4,
        SPAIN = 5
    }
}
