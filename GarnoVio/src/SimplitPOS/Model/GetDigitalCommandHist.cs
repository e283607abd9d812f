using System;

namespace GarnoVio.SimplitPOS.Model
{
    /// <summary>
    /// Header record of a digital order command. Status is 1 pending, 2 in process, 3 attended, 4
    /// updated, 5 deleted. The dateEnd value stays null until the command is finished.
    /// </summary>
    public class GetDigitalCommandHist
    {
        /// <summary>
        /// identificador del registro
        /// </summary>
        public Int64 id { get; set; }

        /// <summary>
        /// Numero de documento
        /// </summary>
        public string numberD { get; set; }

        /// <summary>
        /// tipo de documento
        /// </summary>
        public string typeDoc { get; set; }

        /// <summary>
        /// identificador del cliente
        /// </summary>
        public string clientId { get; set; }

        /// <summary>
        /// Razon social del cliente
        /// </summary>
        public string clientName { get; set; }

        /// <summary>
        /// observacion / motivo
        /// </summary>
        public string observation { get; set; }

        /// <summary>
        /// Estatus de la notificacion
        /// 1 - pendiente
        /// 2 - en proceso
        /// 3 - atendo
        /// 4- actualizado
        /// 5 -eliminado
        /// </summary>
        public int status { get; set; }

        /// <summary>
        /// Fecha registro
        /// </summary>
        public DateTime dateReg { get; set; }

        /// <summary>
        /// Fecha de culminacion
        /// </summary>
        public DateTime ?dateEnd { get; set; }

        /// <summary>
        /// Mesa
        /// </summary>
        public int table { get; set; }

        /// <summary>
        /// ID Vendedor
        /// </summary>
        public string sellerId { get; set; }

        /// <summary>
        /// Nombre Vendedor
        /// </summary>
        public string sellerName { get; set; }

        /// <summary>
        /// id usuario
        /// </summary>
        public string userId { get; set; }

        /// <summary>
        /// Nombre de usuario
        /// </summary>
        public string userName { get; set; }

        /// <summary>
        /// Estacion
        /// </summary>
        public string station { get; set; }

        /// <summary>
        /// Codigo unico las notificacion
        /// </summary>
        public string codCommand { get; set; }

        /// <summary>
        /// Environment the command belongs to; it is the only member without a description, and its
        /// type is Int64 like id.
        /// </summary>
        public Int64 IdEnvironment { get; set; }
    }
}
