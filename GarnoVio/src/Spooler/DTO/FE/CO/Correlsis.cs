/*
 * Holds one value as both a string and an int, plus the Desde and Hasta ints, in a plain settable
 * object with no logic of its own.
 */
namespace GarnoVio.Spooler.DTO.FE.CO
{
   public  class Correlsis
    {
        public Correlsis()
        {

        }
        string _ValueStr;

        public string ValueStr
        {
            get { return _ValueStr; }
            set { _ValueStr = value; }
        }

        int _ValueInt;

        public int ValueInt
        {
            get { return _ValueInt; }
            set { _ValueInt = value; }
        }
        /// <summary>
        /// Desde and Hasta are independent; no check keeps one below the other, and both start at
        /// 0.
        /// </summary>
        int _Desde;

        public int Desde
        {
            get { return _Desde; }
            set { _Desde = value; }
        }
        int _Hasta;
        public int Hasta
        {
            get { return _Hasta; }
            set { _Hasta = value; }
        }

        ~Correlsis()
        {

        }

    }
}
