/*
 * Holds an ip and company pair, both marked Required for data-annotation validation.
 */
using System.ComponentModel.DataAnnotations;

namespace GarnoVio.PerPelvavexPos.Model
{
    public class SitefConf
    {
        [Required]
        public string ip { get; set; }
        [Required]
        public string company { get; set; }
    };
}
