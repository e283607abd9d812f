namespace MerchantPOS.Trazas
{
    /// <summary>
    /// Members are named after ISO 8583 data element numbers DE002 to DE063, plus DE090; the set is
    /// not contiguous, so an enum's ordinal does not equal its field number.
    /// </summary>
    public enum ElementosSolicitudAutorización
    {
        /// <summary>
        /// Número de Tarjeta
        /// </summary>
        DE002,

        /// <summary>
        /// Tipo de transacción
        /// </summary>
        DE003,

        /// <summary>
        /// Monto de la transacción
        /// </summary>
        DE004,

        DE005,

        /// <summary>
        /// Monto de facturación al titular de la cuenta
        /// </summary>
        DE006,

        /// <summary>
        /// Fecha y Hora de la transacción del lado del Host
        /// </summary>
        DE007,

        DE008,
        DE009,
        DE010,

        /// <summary>
        /// Números de Trazabilidad generado por el adquirente para identificar las comunicaciones de un ciclo solicitud-respuesta
        /// </summary>
        DE011,

        DE012,
        DE013,
        DE014,
        DE015,
        DE016,
        DE017,
        DE018,
        DE019,
        DE020,
        DE021,
        DE022,
        DE023,
        DE024,
        DE025,
        DE026,
        DE027,
        DE028,
        DE029,
        DE030,
        DE031,
        DE032,
        DE033,
        DE034,
        DE035,
        DE036,
        DE037,
        DE038,

        /// <summary>
        /// Código de Respuesta
        /// </summary>
        DE039,

        DE040,
        DE041,
        DE042,
        DE043,
        DE044,
        DE045,
        DE046,
        DE047,
        DE048,
        DE049,
        DE050,
        DE051,
        DE052,
        DE053,
        DE054,
        DE055,
        DE056,
        DE057,
        DE058,
        DE059,
        DE060,
        DE061,
        DE062,
        DE063,
        /// <summary>
        /// Follows DE063 directly, so its ordinal is not 90.
        /// </summary>
        DE090,
    }
}
