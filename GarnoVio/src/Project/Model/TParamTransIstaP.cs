/*
 * Carries the parameters of one transaction as they arrive from the web: keys, identifier, amount,
 * type, lot, station and IP identifiers, a data block, and the offline flag with the record
 * locators idTable and isSalesOrHistory. Every property reads and writes its backing field
 * directly with no checks, so nulls, zero amounts and any type value pass through unchanged.
 */
using System;
using System.ComponentModel.DataAnnotations;
using static MerchantPOS.POS.REST;

namespace GarnoVio.Project.Model
{
    /// <summary>
    /// Este Model es en el caso de que todo le llegue desde la web
    /// </summary>
    public class TParamTransIstaP
    {
        private String _publicKey;
        private String _privateKey;
        private String _identify;
        private Decimal _amount;
        private int _type;
        private String _lot;
        private String _stationId;
        private String _idIP;
        private String _datablock;
        /// <summary>
        /// When true the transaction is handled as offline, and idTable and isSalesOrHistory
        /// identify the stored record that TSolvatiaResponseOffLine_Model describes.
        /// </summary>
        private bool _isOffline;
        /// <summary>
        /// This is Int32 here while TSolvatiaResponseOffLine_Model.idTable is Int64, so copying
        /// into that model widens implicitly but copying back needs an explicit cast.
        /// </summary>
        private Int32 _idTable;
        private int _isSalesOrHistory;


        public TParamTransIstaP()
        {

        }

        public String publicKey { get { return _publicKey; } set { _publicKey = value; } }
        public String privateKey { get { return _privateKey; } set { _privateKey = value; } }
        public String identify { get { return _identify; } set { _identify = value; } }
        /// <summary>
        /// Decimal keeps the amount exact in base ten, so values such as 0.10 do not pick up binary
        /// rounding.
        /// </summary>
        public Decimal amount { get { return _amount; } set { _amount = value; } }
        public int type { get { return _type; } set { _type = value; } }
        public String lot { get { return _lot; } set { _lot = value; } }
        public String stationId { get { return _stationId; } set { _stationId = value; } }
        public String idIP { get { return _idIP; } set { _idIP = value; } }
        public String datablock { get { return _datablock; } set { _datablock = value; } }
        public bool isOffline { get { return _isOffline; } set { _isOffline = value; } }
        public Int32 idTable { get { return _idTable; } set { _idTable = value; } }
        public int isSalesOrHistory { get { return _isSalesOrHistory; } set { _isSalesOrHistory = value; } }

        public void SetKey()
        {

        }
        ~TParamTransIstaP()
        { 

        }
    }
}
