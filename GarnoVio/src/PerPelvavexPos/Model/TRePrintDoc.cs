using System;

namespace GarnoVio.PerPelvavexPos.Model
{
    /// <summary>
    /// Define la estructura de un objeto para la reimpresion de documentos
    /// </summary>
    public class TRePrintDoc
    {
        /// <summary>
        /// Numero de control 
        /// </summary>
        public int NumF { get; set; }
        /// <summary>
        /// Identificador del frm a imprimir
        /// </summary>
        public string Type { get; set; }

        /// <summary>
        /// NumF is an int, so a missing or null-free absent value deserializes to 0 and is not
        /// rejected.
        /// </summary>
        ~TRePrintDoc()
        {
        }
    }
}
