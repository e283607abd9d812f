/*
 * Holds one user's settings: an id, a language string and a notification on/off flag.
 */
namespace GarnoVio.SimplitPOS.Model
{
    public class ConfigUserModel
    {
        public ConfigUserModel()
        {
        }

        public string idUser { get; set; }

        public string language { get; set; }

        public bool notification { get; set; }
    }
}
