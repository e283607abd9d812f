namespace MerchantPOS.Modo_Captura
{
    /// <summary>
    /// Card details printed on the receipt. A stripe read fills product and type; a chip read adds the
    /// EMV values of the card's closing answer.
    /// </summary>
    public class DetalleRecibo
    {
        public string tipoTarjeta { get; set; }
        public string productoTarjeta { get; set; }
        public string numeroTarjeta { get; set; }
        public string tvr { get; set; }
        public string arqc { get; set; }
        public string tc { get; set; }
        public string tsi { get; set; }
        public string na { get; set; }
        public string aid { get; set; }

        /// <summary>
        /// Fills __recibo from the EMV tags held in TagEMV and the card scheme. The card number is
        /// masked; the cryptogram (9F26) is also the TC when 9F27 says so ("40").
        /// </summary>
        internal DetalleRecibo detalleRecibo(DetalleRecibo __recibo, TagEMV __tags, EsquemaTarjeta __esquema)
        {
            __recibo.tipoTarjeta = __esquema.Tipo;
            __recibo.productoTarjeta = __esquema.Producto;
            if (TagEMV.T57 != null)
                __recibo.numeroTarjeta = Utilidades.CifrarTarjeta(TagEMV.T57.Split('D')[0]);
            __recibo.tvr = TagEMV.T95;
            __recibo.arqc = TagEMV.T9F26;
            __recibo.tc = TagEMV.T9F27 == "40" ? TagEMV.T9F26 : null;
            __recibo.tsi = TagEMV.T9B;
            __recibo.na = TagEMV.T50;
            __recibo.aid = TagEMV.T4F ?? TagEMV.T84;
            return __recibo;
        }
    }
}
