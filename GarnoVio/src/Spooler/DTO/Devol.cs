/*
 * Holds a DateTime and two strings as a mutable record. The constructor assigns nothing, so
 * NumeroP and NumeroF stay null until they are set.
 */
using System;

namespace GarnoVio.Spooler.DTO
{
    public class Devol
    {
        private DateTime _Fecha;
        private String _NumeroP;
        private String _NumeroF;

        public Devol()
        {
        }

        public DateTime Fecha { get => _Fecha; set => _Fecha = value; }
        public String NumeroP { get => _NumeroP; set => _NumeroP = value; }
        public String NumeroF { get => _NumeroF; set => _NumeroF = value; }

        ~Devol()
        {
        }
    }
}
