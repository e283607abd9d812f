/*
 * Holds a stored record whose Key string carries an encrypted JSON form of a
 * TDenominationVE_Model. Assigning Key stores the string and then calls Set, which decrypts it and
 * deserializes the result into Obj.
 */
using System;
using GarnoVio.Package;
using GarnoVio.Project.Model;

namespace GarnoVio.Project.Model
{
    public class TTaSpCurrencyDenomination_Model
    {
        long _id = 0;
        bool _active = false;
        int _id_country = 0;
        string _key = "";
        DateTime _fecha_reg = new DateTime();

        /// <summary>
        /// Stays null until Key is assigned or Set is called, and the call completes without
        /// throwing.
        /// </summary>
        TDenominationVE_Model _value;

        public TTaSpCurrencyDenomination_Model() { }
        public long Id
        {
            get { return _id; }
            set { _id = value; }
        }
        public bool Active
        {
            get { return _active; }
            set { _active = value; }
        }
        public int IdCountry
        {
            get { return _id_country; }
            set { _id_country = value; }
        }
        public string Key
        {
            get { return _key; }
            set
            {
                _key = value;
                // _key is stored before decoding, so Key keeps the raw string even when Set cannot
                // decode it.
                Set(value);
            }
        }
        public DateTime FechaReg
        {
            get { return _fecha_reg; }
            set { _fecha_reg = value; }
        }
        public TDenominationVE_Model Obj
        {
            get { return _value; }
            // The private setter means only Set can replace the decoded object.
            private set { _value = value; }
        }
        public void Set(string sKey)
        {
            // Any exception from decryption or deserialization is swallowed, so Obj keeps its
            // previous value.
            try
            {
                Obj = THelperJson.TDeserializeObjectOrDefault<TDenominationVE_Model>(THelper_Encrypt_Compress.TDecrypting(sKey));
            }
            catch { }
        }

        ~TTaSpCurrencyDenomination_Model() { }
    }
}
