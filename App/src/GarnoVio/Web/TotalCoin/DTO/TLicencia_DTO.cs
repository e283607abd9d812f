/*
 * Serializable data contract for a license record: license strings, company and branch
 * identifiers, lists of station and addon entries, plus an optional registration date and country.
 */
using System;
using System.Collections.Generic;
using BraneNix.DTO;
using System.Runtime.Serialization;

namespace GarnoVio.Web.TotalCoin.DTO
{
    [DataContract]
    public class TLicencia_DTO
    {
        /// <summary>
        /// Members marked IsRequired must appear in the incoming data, or DataContractSerializer
        /// throws while deserializing; an element present with a null value still passes.
        /// </summary>
        [DataMember(IsRequired = true)]
        public string Licencia { get; set; }
        [DataMember(IsRequired = true)]
        public string LicenciaCodTA { get; set; }
        [DataMember(IsRequired = true)]
        public string IdEmpresa { get; set; }
        [DataMember(IsRequired = true)]
        public string RazonSocial { get; set; }
        [DataMember(IsRequired = true)]
        public string CodSucu { get; set; }
        [DataMember(IsRequired = true)]
        public string NameSucu { get; set; }
        [DataMember(IsRequired = true)]
        public List<TStationDTO> Station { get; set; }
        [DataMember(IsRequired = true)]
        public List<TAddonsDTO> Addons { get; set; }

        /// <summary>
        /// Optional members may be left out, and FechaReg then stays null.
        /// </summary>
        [DataMember(IsRequired = false)]
        public DateTime? FechaReg { get; set; }

        [DataMember(IsRequired = false)]
        public string LicCountry { get; set; }
    }
}
