/*
 * Carries a single pin string as a plain data object, with no validation.
 */
namespace GarnoVio.Project.Model
{
    public class FirngerPritnAuth_DTO
    {
        public string pin { get; set; }
    }
}
