/*
 * Plain data holders for spooler settings and documents, built and filled by callers elsewhere.
 * TConf gathers scalar settings and nests a Topes of decimal limits, a MaxString of integer
 * limits, an iPag and a list of Imprimir. TCortCta carries string fields plus a TItemCC list. Only
 * the TConf and TCortCta constructors set defaults; every other property starts at its type
 * default.
 */
using System.Collections.Generic;

namespace GarnoVio.Spooler.DTO
{
    public class MaxString
    {
        public MaxString()
        {

        }
        public int Item { get; set; }
        public int RS { get; set; }
        public int Com { get; set; }
        ~MaxString() { }
    }

    public class TConf
    {
        public TConf()
        {
            // Supervisar is true only when the call returns a nonzero integer for 32456; zero
            // leaves it false.
            Supervisar = A.cf4f07f3745f88504fdb5d5cb65397a24.c71869971c6ecf7bddc416cb2b436a334(32456) != 0;
        }

        public string Pais { get; set; }
        public bool Recibir_Precio_Impuesto { get; set; }
        public int Fabricante { get; set; }
        public string Puerto { get; set; }
        public int Model { get; set; }
        public string sModel { get; set; }
        public int nroCopia { get; set; }
        public bool UpFirm { get; set; }
        public bool Supervisar { get; set; }
        public bool CMDGen { get; set; }
        /// <summary>
        /// The constructor never creates LImp, topesIF, MaxSt or iPag, so they stay null until a
        /// caller assigns them.
        /// </summary>
        public List<Imprimir> LImp { get; set; }
        public Topes topesIF { get; set; }
        public MaxString MaxSt { get; set; }
        public bool Copia { get; set; }
        public int MaxItSt { get; set; }
        public int Decim { get; set; }
        public iPag iPag { get; set; }
        public bool isIGTF { get; set; }
        public int Prot_Active { get; set; }

        ~TConf() { }
    }

    public class Topes
    {
        public Topes()
        {

        }

        public decimal MaxZ { get; set; }
        public decimal MaxDoc { get; set; }
        public decimal MaxItem { get; set; }

        ~Topes() { }
    }

    public class TCortCta
    {
        public TCortCta()
        {
            // format takes whatever string this call returns; the other string properties start as
            // empty strings, so they are never null on a new instance.
            format = A.cd693e574c368c436d0d4810cfdb997df.c11bf5b83f0170dfff4e7631a3e738baf(72773);
            // item starts as an empty list, so callers can add entries without creating it first.
            item = new List<TItemCC>();
            totalAmount = "";
            indexCard = "";
            seller = "";
            date = "";
            amount = "";
            taxAmount = "";
            amountCalculated = "";
            // includeTotal follows the same rule as Supervisar: a nonzero result gives true.
            includeTotal = A.cf4f07f3745f88504fdb5d5cb65397a24.c71869971c6ecf7bddc416cb2b436a334(32460) != 0;
            printer = "";
        }

        /// <summary>
        /// The constructor does not set type, so it stays 0 until assigned.
        /// </summary>
        public int type { get; set; }
        public string format { get; set; }
        public List<TItemCC> item { get; set; }
        public string totalAmount { get; set; }
        public string indexCard { get; set; }
        public string seller { get; set; }
        public string date { get; set; }
        public string amount { get; set; }
        public string taxAmount { get; set; }
        public string amountCalculated { get; set; }
        public bool includeTotal { get; set; }
        public string printer { get; set; }

        ~TCortCta() { }
    }


}
