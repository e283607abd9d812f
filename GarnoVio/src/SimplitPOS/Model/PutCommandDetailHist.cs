using System;
using System.Collections.Generic;

namespace GarnoVio.SimplitPOS.Model
{
    /// <summary>
    /// Request body for updating a command's detail lines; idHead is the header, listId holds the
    /// detail line ids.
    /// </summary>
    public class PutCommandDetailHist
    {
        public Int64 idHead { get; set; }
        /// <summary>
        /// Identificador del comando a actualizar
        /// </summary>
        public int idCommand { get; set; }
        /// <summary>
        /// Listado de ID
        /// </summary>
        public List<int> listId { get; set; }
        // Line of the command and of its history being updated.
        public int idCommandDet { get; set; }
        public int idCommandDethist { get; set; }
    }
}
