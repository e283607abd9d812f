using System;
using System.Collections.Generic;

namespace GarnoVio.SimplitPOS.Model
{
    public class CommandPrinter
    {
        /// <summary>
        /// Identificador de la cabecera del comando
        /// </summary>
        public Int64 idHead { get; set; }
        /// <summary>
        /// nombre del comando usado para imprimir.
        /// </summary>
        public String commandName { get; set; }
        /// <summary>
        /// Appearance order of the command, matching the command field on the detail lines.
        /// </summary>
        public Int32 command { get; set; }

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
        /// Header data for the print job; it stays null unless assigned, while detail always starts
        /// as an empty list.
        /// </summary>
        public GetDigitalCommandHist detailInfo { get; set; }
        public List<GetDigitalCommandDetHist> detail { get; set; } = new List<GetDigitalCommandDetHist>();
    }
}
