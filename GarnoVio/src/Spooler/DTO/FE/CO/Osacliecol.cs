/*
 * Holds one client record's identification, location and tax fields as a flat mutable holder. Each
 * property reads and writes its own backing field with no checks, so strings start null and
 * integers zero.
 */
namespace GarnoVio.Spooler.DTO.FE.CO
{
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;

    public class Osacliecol
    {

        private string _codClie;
        /// <summary>
        /// Pairs with _id3, but the two are set separately and neither is checked against the
        /// other.
        /// </summary>
        private int _tipoID3;
        private string _id3;
        private string _zipCode;
        private string _estadoDescrip;
        /// <summary>
        /// The numeric city code and _ciudadDescrip are stored independently; nothing keeps the
        /// description matching the code.
        /// </summary>
        private int _ciudadCod;
        private string _ciudadDescrip;
        private int _tipoIdentificacion;
        /// <summary>
        /// Only stored, never computed here from _id3 or any other field, so callers must set it
        /// consistently themselves.
        /// </summary>
        private int _digitoVerificador;
        private string _regimenFiscal;
        private string _detalleTributario;
        private string _responsabilidadesFiscales;
        private string _actividadEconomica;
        public string CodClie { get => _codClie; set => _codClie = value; }
        public int TipoID3 { get => _tipoID3; set => _tipoID3 = value; }
        public string ID3 { get => _id3; set => _id3 = value; }
        public string ZipCode { get => _zipCode; set => _zipCode = value; }
        public string EstadoDescrip { get => _estadoDescrip; set => _estadoDescrip = value; }
        public int CiudadCod { get => _ciudadCod; set => _ciudadCod = value; }
        public string CiudadDescrip { get => _ciudadDescrip; set => _ciudadDescrip = value; }
        public int TipoIdentificacion { get => _tipoIdentificacion; set => _tipoIdentificacion = value; }
        public int DigitoVerificador { get => _digitoVerificador; set => _digitoVerificador = value; }
        public string RegimenFiscal { get => _regimenFiscal; set => _regimenFiscal = value; }
        public string DetalleTributario { get => _detalleTributario; set => _detalleTributario = value; }
        public string ResponsabilidadesFiscales { get => _responsabilidadesFiscales; set => _responsabilidadesFiscales = value; }
        public string ActividadEconomica { get => _actividadEconomica; set => _actividadEconomica = value; }

        ~Osacliecol()
        {
        }
    }
}
