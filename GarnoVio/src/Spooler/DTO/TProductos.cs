/*
 * Carries product data in memory only, with no table mapping; every member starts at an empty
 * string or zero, so a fresh object holds no nulls.
 */
namespace GarnoVio.Spooler.DTO
{
    public class TProductos
    {
        public string CodRapido { get; set; } = "";
        public string CodBarras { get; set; } = "";
        /// <summary>
        /// Quantity is kept as text, not a number.
        /// </summary>
        public string Cantidad { get; set; } = "";
        public string Codigo { get; set; } = "";
        public string Descrip { get; set; } = "";
        public int Dias_Vence { get; set; } = 0;
        public int Cod_PuntoD { get; set; } = 0;
        public string Cod_Categoria { get; set; } = "";
        public string Signo { get; set; } = "";
        public string CodDepto { get; set; } = "";
        public decimal Peso { get; set; } = 0;
        public decimal PrecioBaseUS { get; set; } = 0;
    }

}
