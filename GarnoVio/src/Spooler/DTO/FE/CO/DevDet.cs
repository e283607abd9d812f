/*
 * Carries a date, a document number and a reply text together as plain settable properties.
 */
using System;

namespace GarnoVio.Spooler.DTO.FE.CO
{
    public class DevDet
    {
        public DevDet()
        {

        }

        /// <summary>
        /// Fecha reads as DateTime.MinValue until set, since DateTime is a value type and cannot be
        /// null.
        /// </summary>
        DateTime _fecha;
        public DateTime Fecha
        {
            get { return _fecha; }
            set { _fecha = value; }
        }
        string _numerod;

        public string NumeroD
        {
            get { return _numerod; }
            set { _numerod = value; }
        }
        string _haciendaRSP;

        public string HaciendaRespuesta
        {
            get { return _haciendaRSP; }
            set { _haciendaRSP = value; }
        }

        ~DevDet()
        {

        }

    }
}
