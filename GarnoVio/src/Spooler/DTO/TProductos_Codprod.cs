/*
 * A product record with six of TProductos' members, under the same names and defaults, none null
 * when newly built.
 */
namespace GarnoVio.Spooler.DTO
{
    public class TProductos_Codprod
    {
        public string Codigo { get; set; } = "";
        public string CodRapido { get; set; } = "";
        public string CodBarras { get; set; } = "";
        public string Cantidad { get; set; } = "";
        public string Descrip { get; set; } = "";
        public int Cod_PuntoD { get; set; } = 0;
    }
}
