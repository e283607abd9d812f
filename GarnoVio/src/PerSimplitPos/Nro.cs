namespace GarnoVio.PerSimplitPos
{
    /// <summary>
    /// Numbers by name, as ConfigDAL writes them (written from its callers): ids, error codes and counters.
    /// </summary>
    public static class Nro
    {
        public const int Cero = 0;
        public const int Uno = 1;
        public const int Veintiuno = 21;
        public const int Veintidos = 22;
        public const int Cuarentatres = 43;
        public const int Cien = 100;
        public const int Ciento = 100;
        public const int Ciendiecisiete = 117;
        public const int Cientoventidos = 122;
        public const int Cientotreinta = 130;
        public const int Cientotreintayocho = 138;
        public const int Cientocuarenta = 140;
        public const int Cientocuarentaitres = 143;
        public const int Cientocincuenta = 150;
        public const int Ciento65 = 165;
        public const int Cientosetenta = 170;
        public const int Cientoochenta = 180;
        public const int Doscientos = 200;
        public const int Mil = 1000;
    }

    /// <summary>The same numbers under the other name ConfigDAL uses for id bases.</summary>
    public static class Numerico
    {
        public const int Uno = Nro.Uno;
        public const int Ochenta = 80;
        public const int Cien = Nro.Cien;
        public const int Mil = Nro.Mil;
    }

    /// <summary>Name of the trace log that ConfigDAL dates per day.</summary>
    public static class SQLDB
    {
        public const string Traza = "Traza";
    }
}
