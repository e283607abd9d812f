/*
 * Resolves a card to a product name and a credit or debit type from hard-coded tables, keyed
 * either by chip application id or by six-digit number range. It then maps the product to an
 * application version and three action code strings. Each lookup rebuilds its table on every call,
 * takes the first matching row and writes the result into the calling instance's own properties. A
 * caller therefore creates an instance, runs a lookup and reads Producto, Tipo and Existe.
 * AccionTerminal matches against product names, so a Producto found earlier fits as its argument.
 * Table rows are EsquemaTarjeta instances used as plain records.
 */
using System.Collections.Generic;
using System.Linq;

namespace MerchantPOS.Modo_Captura
{
    internal class EsquemaTarjeta
    {
        /// <summary>
        /// Existe starts false. IdentificadorTarjeta sets it true whether or not a row matches,
        /// while IdentificadorEmisor only ever sets it false, on a miss.
        /// </summary>
        internal bool Existe;
        /// <summary>
        /// Identificador is filled only in application id table rows, and serieInicial and
        /// serieFinal only in range table rows, where they are inclusive bounds.
        /// </summary>
        string Identificador { get; set; }
        internal string Producto { get; set; }
        internal string Tipo { get; set; }
        long serieInicial { get; set; }
        long serieFinal { get; set; }
        /// <summary>
        /// These four are set only by AccionTerminal and stay null until a call finds a row.
        /// </summary>
        public string VersionApl { get; private set; }
        internal string Tdefault { get; private set; }
        internal string Tdenial { get; private set; }
        internal string Tonline { get; private set; }
        /// <summary>
        /// Filled by IdentificadorTarjeta with every table id that contains the given id.
        /// </summary>
        internal string[] ciclos { get; set; }

        internal EsquemaTarjeta()
        {
            Producto = "DESCONOCIDO";
            Tipo = "CREDITO";
            Existe = false;
        }

        internal void IdentificadorTarjeta(string idAplicacion)
        {
            // Find takes the first matching row, so order matters. For example, an id read as
            // A000000003101002 already matches the first row through StartsWith and resolves to
            // VISA there.
            List<EsquemaTarjeta> lista = new List<EsquemaTarjeta>
                { 
                     new EsquemaTarjeta {Identificador = "A0000000031010", Producto = "VISA", Tipo = "CREDITO"}, 
                     new EsquemaTarjeta {Identificador = "A000000003101002", Producto = "VISA", Tipo = "CREDITO"}, 
                     new EsquemaTarjeta {Identificador = "A000000003101004", Producto = "VISA", Tipo = "CREDITO"}, 
                     new EsquemaTarjeta {Identificador = "A000000003101005", Producto = "VISA", Tipo = "CREDITO"}, 
                     new EsquemaTarjeta {Identificador = "A000000003101009", Producto = "VISA", Tipo = "CREDITO"}, 
                     new EsquemaTarjeta {Identificador = "A0000000032010", Producto = "VISA ELECTRON", Tipo = "CREDITO"}, 
                     new EsquemaTarjeta {Identificador = "A0000000041010", Producto = "MASTERCARD", Tipo = "CREDITO"}, 
                     new EsquemaTarjeta {Identificador = "A000000004101001", Producto = "MASTERCARD", Tipo = "CREDITO"}, 
                     new EsquemaTarjeta {Identificador = "A000000004101002", Producto = "MASTERCARD", Tipo = "CREDITO"}, 
                     new EsquemaTarjeta {Identificador = "A0000000043060", Producto = "MAESTRO", Tipo = "DEBITO"}, 
                     new EsquemaTarjeta {Identificador = "A0000000049999", Producto = "MASTERCARD", Tipo = "CREDITO"}, 
                     new EsquemaTarjeta {Identificador = "A0000000050001", Producto = "MASTERCARD", Tipo = "CREDITO"}, 
                     new EsquemaTarjeta {Identificador = "A00000002501", Producto = "AMEX", Tipo = "CREDITO"}, 
                     new EsquemaTarjeta {Identificador = "A000000025010801", Producto = "AMEX", Tipo = "CREDITO"}, 
                     new EsquemaTarjeta {Identificador = "A000000025010402", Producto = "AMEX", Tipo = "CREDITO"}, 
                     new EsquemaTarjeta {Identificador = "A0000001544442", Producto = "BANRICOMPRAS", Tipo = "DEBITO"}, 
                     new EsquemaTarjeta {Identificador = "A0000006581010", Producto = "MIRC", Tipo = "CREDITO"}, 
                     new EsquemaTarjeta {Identificador = "A0000006582010", Producto = "MIRD", Tipo = "DEBITO"}, 
                     new EsquemaTarjeta {Identificador = "A0000002771010", Producto = "INTERAC", Tipo = "DEBITO"}, 
                     new EsquemaTarjeta {Identificador = "A0000001523010", Producto = "DINERS CLUB", Tipo = "CREDITO"}
                 };

            // A row matches when its id contains the given id (a RID from the key load) or the id
            // read from the card begins with it (an extended id). An empty id matches no row, and
            // a null id throws.
            EsquemaTarjeta res = lista.Find(r => idAplicacion != "" && (r.Identificador.Contains(idAplicacion) || idAplicacion.StartsWith(r.Identificador)));

            // Unlike Find, this uses only Contains. The id "A000000003" collects the five VISA
            // rows plus the VISA ELECTRON row, and an id longer than every row collects none. An
            // empty id, which Find rejects, collects all twenty.
            ciclos = (from r in lista where r.Identificador.Contains(idAplicacion) select r.Identificador).ToArray();

            if (res != null)
            {
                Producto = res.Producto;
                Tipo = res.Tipo;
                Existe = true;
            }
            else
            {
                // When no row matches, the card is still classed as MAESTRO debit with Existe
                // true, so after this method Existe is never false.
                Producto = "MAESTRO";
                Tipo = "DEBITO";
                Existe = true;
            }
        }

        /// <summary>
        /// __bin is compared with inclusive bounds, and the ranges ascend without overlapping, so
        /// at most one row matches. 411111 falls in 402700–417499 and gives VISA credit, and 422169
        /// is a one-number range giving VISA ELECTRON. Numbers in gaps, such as 200000 or 700000,
        /// give N/A.
        /// </summary>
        internal void IdentificadorEmisor(int __bin)
        {
            EsquemaTarjeta res = new List<EsquemaTarjeta>
                { 
                     new EsquemaTarjeta {serieInicial = 100000, serieFinal = 199999, Producto = "UATP", Tipo = "CREDITO"}, 
                     new EsquemaTarjeta {serieInicial = 220000, serieFinal = 220499, Producto = "MIRD", Tipo = "DEBITO"}, 
                     new EsquemaTarjeta {serieInicial = 222100, serieFinal = 272099, Producto = "MASTERCARD", Tipo = "CREDITO"}, 
                     new EsquemaTarjeta {serieInicial = 300000, serieFinal = 305999, Producto = "DINERS CLUB", Tipo = "CREDITO"}, 
                     new EsquemaTarjeta {serieInicial = 309000, serieFinal = 309999, Producto = "DINERS CLUB", Tipo = "CREDITO"}, 
                     new EsquemaTarjeta {serieInicial = 340000, serieFinal = 349999, Producto = "AMEX", Tipo = "CREDITO"}, 
                     new EsquemaTarjeta {serieInicial = 360000, serieFinal = 369999, Producto = "DINERS CLUB", Tipo = "CREDITO"}, 
                     new EsquemaTarjeta {serieInicial = 370000, serieFinal = 379999, Producto = "AMEX", Tipo = "CREDITO"}, 
                     new EsquemaTarjeta {serieInicial = 380000, serieFinal = 399999, Producto = "DINERS CLUB", Tipo = "CREDITO"}, 
                     new EsquemaTarjeta {serieInicial = 400000, serieFinal = 402599, Producto = "VISA", Tipo = "CREDITO"}, 
                     new EsquemaTarjeta {serieInicial = 402600, serieFinal = 402699, Producto = "VISA ELECTRON", Tipo = "CREDITO"}, 
                     new EsquemaTarjeta {serieInicial = 402700, serieFinal = 417499, Producto = "VISA", Tipo = "CREDITO"}, 
                     new EsquemaTarjeta {serieInicial = 417500, serieFinal = 417599, Producto = "VISA ELECTRON", Tipo = "CREDITO"}, 
                     new EsquemaTarjeta {serieInicial = 417600, serieFinal = 422168, Producto = "VISA", Tipo = "CREDITO"}, 
                     new EsquemaTarjeta {serieInicial = 422169, serieFinal = 422169, Producto = "VISA ELECTRON", Tipo = "CREDITO"}, 
                     new EsquemaTarjeta {serieInicial = 422170, serieFinal = 440499, Producto = "VISA", Tipo = "CREDITO"}, 
                     new EsquemaTarjeta {serieInicial = 440500, serieFinal = 440599, Producto = "VISA ELECTRON", Tipo = "CREDITO"}, 
                     new EsquemaTarjeta {serieInicial = 440600, serieFinal = 450799, Producto = "VISA", Tipo = "CREDITO"}, 
                     new EsquemaTarjeta {serieInicial = 450800, serieFinal = 450899, Producto = "VISA ELECTRON", Tipo = "CREDITO"}, 
                     new EsquemaTarjeta {serieInicial = 450900, serieFinal = 484399, Producto = "VISA", Tipo = "CREDITO"}, 
                     new EsquemaTarjeta {serieInicial = 484400, serieFinal = 484499, Producto = "VISA ELECTRON", Tipo = "CREDITO"}, 
                     new EsquemaTarjeta {serieInicial = 484500, serieFinal = 491299, Producto = "VISA", Tipo = "CREDITO"}, 
                     new EsquemaTarjeta {serieInicial = 491300, serieFinal = 491399, Producto = "VISA ELECTRON", Tipo = "CREDITO"}, 
                     new EsquemaTarjeta {serieInicial = 491400, serieFinal = 491699, Producto = "VISA", Tipo = "CREDITO"}, 
                     new EsquemaTarjeta {serieInicial = 491700, serieFinal = 491799, Producto = "VISA ELECTRON", Tipo = "CREDITO"}, 
                     new EsquemaTarjeta {serieInicial = 491800, serieFinal = 499999, Producto = "VISA", Tipo = "CREDITO"}, 
                     new EsquemaTarjeta {serieInicial = 500000, serieFinal = 509999, Producto = "MAESTRO", Tipo = "DEBITO"}, 
                     new EsquemaTarjeta {serieInicial = 510000, serieFinal = 559999, Producto = "MASTERCARD", Tipo = "CREDITO"}, 
                     new EsquemaTarjeta {serieInicial = 560000, serieFinal = 699999, Producto = "MAESTRO", Tipo = "DEBITO"}, 
                     new EsquemaTarjeta {serieInicial = 824400, serieFinal = 824499, Producto = "PRIVADA", Tipo = "CREDITO"}
                 }.Find(e => e.serieInicial <= __bin && e.serieFinal >= __bin);

            if (res != null)
            {
                Producto = res.Producto;
                Tipo = res.Tipo;
            }
            else
            {
                Producto = "N/A";
                Tipo = "N/A";
                // Existe is only cleared here. A hit leaves it as it was, which is false on a
                // fresh instance.
                Existe = false;
            }
        }

        /// <summary>
        /// The argument is matched against product names, not ids, and the first row whose Producto
        /// contains it wins. So "VISA" picks the VISA row and "DEBITO" picks VISA DEBITO. An empty
        /// string picks the first row, since every string contains it.
        /// </summary>
        internal void AccionTerminal(string idAplicacion)
        {
            EsquemaTarjeta res = new List<EsquemaTarjeta>
                { 
                    new EsquemaTarjeta {Producto = "VISA", VersionApl = "008C", Tdenial = "0100000000", Tonline = "D84000F800", Tdefault = "D84000A800"},
                    new EsquemaTarjeta {Producto = "VISA ELECTRON", VersionApl = "008C", Tdenial = "0100000000", Tonline = "D84000F800", Tdefault = "D84000A800"},
                    new EsquemaTarjeta {Producto = "VISA DEBITO", VersionApl = "008C", Tdenial = "0010000000", Tonline = "D84004F800", Tdefault = "D84000A800"},
                    new EsquemaTarjeta {Producto = "MASTERCARD", VersionApl = "0002", Tdenial = "0400000000", Tonline = "FC5080A000", Tdefault = "FC50ACF800"},
                    new EsquemaTarjeta {Producto = "MAESTRO", VersionApl = "0002", Tdenial = "0400000000", Tonline = "FC50ACF800", Tdefault = "FC50ACA000"},
                    new EsquemaTarjeta {Producto = "AMEX", VersionApl = "0001", Tdenial = "0100000000", Tonline = "D84000F800", Tdefault = "D84000A800"},
                    new EsquemaTarjeta {Producto = "BANRICOMPRAS", VersionApl = "0001", Tdenial = "0100000000", Tonline = "D84000F800", Tdefault = "D84000A800"},
                    new EsquemaTarjeta {Producto = "MIRC", VersionApl = "0001", Tdenial = "0100000000", Tonline = "D84000F800", Tdefault = "D84000A800"},
                    new EsquemaTarjeta {Producto = "MIRD", VersionApl = "0001", Tdenial = "0100000000", Tonline = "D84000F800", Tdefault = "D84000A800"},
                    new EsquemaTarjeta {Producto = "INTERAC", VersionApl = "0001", Tdenial = "0100000000", Tonline = "D84000F800", Tdefault = "D84000A800"},
                    new EsquemaTarjeta {Producto = "DINERS CLUB", VersionApl = "0001", Tdenial = "0100000000", Tonline = "D84000F800", Tdefault = "D84000A800"},
                }.Find(r => r.Producto.Contains(idAplicacion));

            // Products without a row, such as UATP, PRIVADA, N/A or DESCONOCIDO, leave the four
            // values unchanged, which is null on a fresh instance.
            if (res != null)
            {
                VersionApl = res.VersionApl;
                Tdefault = res.Tdefault;
                Tdenial = res.Tdenial;
                Tonline = res.Tonline;
            }
        }
    }
}
