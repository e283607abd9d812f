namespace GarnoVio.SimplitPOS.Util
{
    /// <summary>Module codes and exception texts the cash-box and spooler controllers answer with.</summary>
    public static class TCons
    {
        /// <summary>Module (MS) codes: the data layer.</summary>
        public static class MS
        {
            public const int DAL = 2;
        }

        /// <summary>Texts of the controllers' error answers; Get() returns the text.</summary>
        public static class TextException
        {
            public static readonly TText NoTienePermiso = new TText("No tiene permiso para realizar esta operación");
            public static readonly TText OperacionObjetoNull = new TText("La operación recibió un objeto nulo");
        }

        public sealed class TText
        {
            private readonly string _text;

            public TText(string text)
            {
                _text = text;
            }

            public string Get()
            {
                return _text;
            }
        }
    }
}
