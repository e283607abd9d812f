/*
 * Holds an id and an encrypted key: setting Key decrypts the value and deserializes its JSON into
 * Data. Data starts as a new T and is left unchanged when Key is set to null or empty.
 */
using GarnoVio.Package;

namespace GarnoVio.SimplitPOS.Util
{
    public class GetGenericKeyV2<T>
        where T : class, new()
    {
        private string _id = "";
        private string _key = "";
        T _data = new T();

        public GetGenericKeyV2()
        {

        }

        public string id
        {
            get { return _id; }
            set { _id = value; }
        }


        public string Key
        {
            get { return _key; }
            set
            {
                _key = value;
                if (!THelperValidate.TIsNullOrEmpty(value))
                    Data = THelperJson.TDeserializeObjectOrDefault<T>(THelper_Encrypt_Compress.TDecrypting(value));
            }
        }

        public T Data
        {
            get { return _data; }
            set { _data = value; }
        }

    }
}
