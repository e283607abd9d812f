/*
 * Holds a key with a preallocated template byte array and preset integer size and quality values.
 */
namespace GarnoVio.Project.Model
{
    public class TValidateCH
    {
        public string Key { get; set; }
        public byte[] Template { get; set; } = new byte[32604];
        public int TemplateSize { get; set; } = 32608;
        public int EnrollQuality { get; set; } = 32612;
    }
}
