/*
 * Data contract for a licensing request carrying partner, company, country, license, application,
 * database and branch fields. Two separate checks apply: DataMember IsRequired is enforced by the
 * serializer when it reads input, while the Required attributes only take effect when
 * DataAnnotations validation is run on the object.
 */
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;

namespace GarnoVio.Web.TotalCoin.DTO
{
    [DataContract]
    public class TLicenciamiento_DTO
    {
        [DataMember(IsRequired = true)]
        public string CodigoAliadoComercial { get; set; }
        [DataMember(IsRequired = true)]
        public string IdEmpresa { get; set; }

        /// <summary>
        /// Required rejects null, empty and whitespace-only strings, because AllowEmptyStrings is
        /// left false; its ErrorMessage text is what validation reports.
        /// </summary>
        [Required(ErrorMessage = "La razon social es requerida")]
        [DataMember(IsRequired = true)]
        public string RazonSocial { get; set; }


        [DataMember(IsRequired = true)]
        [Required(ErrorMessage ="El Pais es requerido")]
        public string Pais { get; set; }
        [DataMember(IsRequired = true)]
        public string Licencia { get; set; }
        /// <summary>
        /// On a non-nullable int, Required always passes because the value can never be null, so an
        /// unset type defaults to 0 and is accepted.
        /// </summary>
        [DataMember(IsRequired = true)]
        [Required(ErrorMessage = "El Tipo de licencia es requerido")]
        public int TipoDeLicencia { get; set; }
        [DataMember(IsRequired = true)]
        public string PrefApp { get; set; }

        [Required(ErrorMessage = "El Id de la aplicaciòn es requerido")]
        [DataMember(IsRequired = true)]
        public string IdApp { get; set; }

        [Required(ErrorMessage = "El nombre de la app es requerido")]
        [DataMember(IsRequired = true)]
        public string NombreApp { get; set; }

        
        [Required(ErrorMessage = "El nombre de la base de datos es requerido")]
        [DataMember(IsRequired = true)]
        public string Bdd { get; set; }

        [DataMember(IsRequired = true)]
        public string GuidBdd { get; set; }

        [DataMember(IsRequired = true)]
        public string KeyCode { get; set; }

        [DataMember(IsRequired = true)]
        public string InstKey { get; set; }

        [Required(ErrorMessage = "La sucursal es requerida")]
        [DataMember(IsRequired = true)]
        public string CodSucu { get; set; }

        [DataMember(IsRequired = true)]
        [Required(ErrorMessage = "El nombre de la sucursal es requerido")]
        public string NameSucu { get; set; }

    }
}
