namespace GarnoVio.PerSimplitPos
{
    /// <summary>
    /// Answer codes TSitef_BLL hands back to the front end as idSitef (batch close, void, reprint,
    /// last sale, reports) and the one it compares with TSitef's Error ("the pin pad asks back").
    /// They are written from their callers and numbered apart from the SiTef client's own return
    /// codes (ESitefSTReturn) so they never match one of those.
    /// </summary>
    public static class A_SPP
    {
        public enum SCodRetAuxSitef
        {
            INI_FORZADA = 9001,
            CIERRE_DE_LOTE = 9002,
            YA_EXISTE_CIERRE_DE_LOTE = 9003,
            RETORNO_PINPAD = 9004,
            ANULACION_TRANSACCION = 9005,
            REIMPRIMIR_COMPROBANTE = 9006,
            ULTIMA_VENTA = 9007,
            REPORTES = 9008
        }
    }
}
