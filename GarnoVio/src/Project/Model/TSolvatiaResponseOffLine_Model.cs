/*
 * Shapes a transaction generated offline for return to the front end: table id, registration date,
 * document and sales-type fields, client data, amount, IP identifiers, data block, sequence number
 * and the sales-or-history marker. The fields lot, stationId, idIP, datablock, amount and
 * isSalesOrHistory share names and types with TParamTransIstaP, so their values can be copied from
 * a request field for field without conversion.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace GarnoVio.Project.Model
{   /// <summary>
    /// Para retornar el objeto de la transaccion generada offline a el front
    /// </summary>
    public class TSolvatiaResponseOffLine_Model
    {

        private Int64 _idTable;
        /// <summary>
        /// An unset dateReg holds DateTime.MinValue, not null, because DateTime is a value type;
        /// callers must set it to record a real registration time.
        /// </summary>
        private DateTime _dateReg;
        private String _numberD;
        private String _salesType;
        private String _bOffice;
        private Int32 _function;
        private String _lot;
        private String _stationId;
        private String _codClie;
        private String _client;
        private String _id3;
        /// <summary>
        /// amount defaults to 0 when never set, which cannot be told apart from a real zero amount.
        /// </summary>
        private Decimal _amount;
        private String _idIP;
        private String _datablock;
        private String _numSeq;
        private Int32 _isSalesOrHistory;

        public TSolvatiaResponseOffLine_Model()
        {

        }

        public Int64 idTable { get { return _idTable; } set { _idTable = value; } }
        public DateTime dateReg { get { return _dateReg; } set { _dateReg = value; } }
        public String numberD { get { return _numberD; } set { _numberD = value; } }
        public String salesType { get { return _salesType; } set { _salesType = value; } }
        public String bOffice { get { return _bOffice; } set { _bOffice = value; } }
        public Int32 function { get { return _function; } set { _function = value; } }
        public String lot { get { return _lot; } set { _lot = value; } }
        public String stationId { get { return _stationId; } set { _stationId = value; } }
        public String codClie { get { return _codClie; } set { _codClie = value; } }
        public String client { get { return _client; } set { _client = value; } }
        public String id3 { get { return _id3; } set { _id3 = value; } }
        public Decimal amount { get { return _amount; } set { _amount = value; } }
        public String idIP { get { return _idIP; } set { _idIP = value; } }
        public String datablock { get { return _datablock; } set { _datablock = value; } }
        public String numSeq { get { return _numSeq; } set { _numSeq = value; } }
        public Int32 isSalesOrHistory { get { return _isSalesOrHistory; } set { _isSalesOrHistory = value; } }

        public void SetKey()
        {

        }
        ~TSolvatiaResponseOffLine_Model()
        {

        }
    }
}
