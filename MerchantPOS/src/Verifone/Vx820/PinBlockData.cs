namespace MerchantPOS.Verifone.Vx820
{
    /// <summary>
    /// PIN block of a pin pad answer. Modes 1 and 3 (DUKPT on; stripe and chip) carry the 20-character
    /// key serial number ahead of the 16-character PIN block; modes 0 and 2 carry the PIN block alone.
    /// The last read stays in the static properties.
    /// </summary>
    class PinBlockData
    {
        internal static string PinBlock { get; private set; }
        internal static string KeySerialNumber { get; private set; }

        private readonly int modo;

        internal PinBlockData(int __modo)
        {
            modo = __modo;
        }

        internal void ObtienePinblock(string __datos)
        {
            bool dukpt = modo == 1 || modo == 3;
            KeySerialNumber = dukpt ? __datos.Substring(0, 20) : null;
            PinBlock = __datos.Substring(dukpt ? 20 : 0, 16);
        }
    }
}
