/*
 * Carries two strings and a flag as a mutable record. Nothing is initialized, so id and Descrip
 * start null and act starts false.
 */
using System;

namespace GarnoVio.Spooler.DTO
{
    public class Imprimir
    {
        private String _id;
        private String _Descrip;
        private Boolean _act;

        public Imprimir()
        {
        }

        public String id { get => _id; set => _id = value; }
        public String Descrip { get => _Descrip; set => _Descrip = value; }
        public Boolean act { get => _act; set => _act = value; }

        ~Imprimir()
        {
        }
    }
}
