namespace GarnoVio.Spooler
{
    /// <summary>
    /// The pnpdll driver's confirmation status (TPnp.ValidateError compares the upper-cased first
    /// field of a reply with it).
    /// </summary>
    public static class Utilities
    {
        public static class Constantes
        {
            public static class Confirmacion
            {
                public const string OK = "OK";
            }
        }
    }
}
