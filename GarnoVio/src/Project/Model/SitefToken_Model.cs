/*
 * Holds only a username and password pair, with no behavior.
 */
namespace GarnoVio.Project.Model
{
    public class SitefToken_Model
    {
        public string username { get; set; }
        public string password { get; set; }

    }
}
