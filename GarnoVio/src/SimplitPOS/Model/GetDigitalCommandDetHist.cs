using System;

namespace GarnoVio.SimplitPOS.Model
{
    /// <summary>
    /// Item line of a digital command, joined to its header through idHead. Its status uses the
    /// same 1 to 5 codes as the header.
    /// </summary>
    public class GetDigitalCommandDetHist
    {
        /// <summary>
        /// identificador del registro
        /// </summary>
        public Int64 id { get; set; }


        /// <summary>
        /// orden de apareciedo del comando
        /// </summary>
        public Int32 command { get; set; }

        /// <summary>
        /// identificador de la cabecera
        /// </summary>
        public Int64 idHead { get; set; }

        /// <summary>
        /// observacion / motivo
        /// </summary>
        public string observation { get; set; }

        /// <summary>
        /// identificador del producto
        /// </summary>
        public string ItemId { get; set; }

        /// <summary>
        /// nombre del producto
        /// </summary>
        public string ItemName { get; set; }

        /// <summary>
        /// cantidad
        /// </summary>
        public decimal quantity { get; set; }

        /// <summary>
        /// Fecha registro
        /// </summary>
        public DateTime dateReg { get; set; }

        /// <summary>
        /// Fecha de culminacion
        /// </summary>
        public DateTime? dateEnd { get; set; }

        /// <summary>
        /// Unidad
        /// </summary>
        public string unit { get; set; }

        /// <summary>
        /// Sin
        /// </summary>
        public Boolean withOut { get; set; }

        /// <summary>
        /// numero de linea
        /// </summary>
        public int nroLine { get; set; } 

        /// <summary>
        /// numero de adicion
        /// </summary>
        public int nroLineC { get; set; }

        /// <summary>
        /// Informacion extra String.
        /// </summary>
        public string extraLine { get; set; }

        /// <summary>
        /// Almacen donde se guarda el producto
        /// </summary>
        public string storageId { get; set; }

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
        /// Fecha de modificacion
        /// </summary>
        public DateTime dateUpd { get; set; }
    }
}
