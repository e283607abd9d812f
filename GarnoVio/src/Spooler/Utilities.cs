namespace GarnoVio.Spooler
{
    /// <summary>
    /// The pnpdll driver's confirmation status (TPnp.ValidateError compares the upper-cased first
    /// field of a reply with it); the first commit names it and holds no definition.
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
