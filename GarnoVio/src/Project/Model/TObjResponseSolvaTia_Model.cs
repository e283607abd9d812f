using System;
using static MerchantPOS.POS.REST;
using System.ComponentModel.DataAnnotations;

namespace GarnoVio.Project.Model
{   /// <summary>
    /// Retorno del objeto que previamente ya ha sido tranformado o no a estructura de solvatia desde la web, 
    /// siguen los mismos parametros que fueron enviados
    /// </summary>
    public class TObjResponseSolvaTia_Model
    {

        /// <summary>
        /// Decides whether the transaction is sent on; when it is sent and succeeds, only status,
        /// message and respopnseIP are relevant, not the rest of the structure.
        /// </summary>
        private Int32 _status;// es para saber si envia o no envia
        private String _publicKey;
        private String _privateKey;
        private String _identify;
        private Decimal _amount;
        private Int32 _type;
        private String _lot;
        private String _stationId;
        private String _idIP;
        private String _datablock;
        private SolvaTiaResponse _respopnseIP;

        public TObjResponseSolvaTia_Model()
        {

        }
        /// <summary>
        /// este status es para cunado se envia al procesador de solvatia si este fue exitoso no sigue con la misma estructura solo retorna el status, el message y el respondeIP
        /// </summary>
        public Int32 status { get { return _status; } set { _status = value; } }
        public String publicKey { get { return _publicKey; } set { _publicKey = value; } }
        /// <summary>
        /// Carried in the reply object, so whatever is placed here is serialized with the rest of
        /// it.
        /// </summary>
        public String privateKey { get { return _privateKey; } set { _privateKey = value; } }
        public String identify { get { return _identify; } set { _identify = value; } }
        /// <summary>
        /// Decimal, matching TParamTransIstaP.amount, so amounts pass between the models without
        /// conversion.
        /// </summary>
        public Decimal amount { get { return _amount; } set { _amount = value; } }
        public Int32 type { get { return _type; } set { _type = value; } }
        public String lot { get { return _lot; } set { _lot = value; } }
        public String stationId { get { return _stationId; } set { _stationId = value; } }
        public String idIP { get { return _idIP; } set { _idIP = value; } }
        public String datablock { get { return _datablock; } set { _datablock = value; } }
        /// <summary>
        /// Name is spelled respopnseIP and is part of the JSON contract; renaming it changes the
        /// field name clients receive.
        /// </summary>
        public SolvaTiaResponse respopnseIP { get { return _respopnseIP; } set { _respopnseIP = value; } }


        public void SetKey()
        {

        }
        ~TObjResponseSolvaTia_Model()
        {

        }
    }
}
