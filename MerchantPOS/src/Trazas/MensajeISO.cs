namespace MerchantPOS.Trazas
{
    /// <summary>
    /// Data elements of one pin pad transaction, named by their ISO 8583 number. Principal copies the
    /// request elements in, the pin pad answer parsers add the card data, and Mensaje_Mercury turns it
    /// into the ISO message for the host.
    /// </summary>
    public class MensajeISO
    {
        public string DE002 { get; set; }
        public string DE003 { get; set; }
        public string DE004 { get; set; }
        public string DE007 { get; set; }
        public string DE014 { get; set; }
        public string DE022 { get; set; }
        public string DE023 { get; set; }
        public string DE035 { get; set; }
        public string DE038 { get; set; }
        public string DE039 { get; set; }
        public string DE041 { get; set; }
        public string DE045 { get; set; }
        public string DE052 { get; set; }
        public string DE053 { get; set; }
        public string DE054 { get; set; }
        public string DE055 { get; set; }
        public string DE056 { get; set; }
        public Modo_Captura.DetalleRecibo infoRecibo { get; set; }
    }
}
