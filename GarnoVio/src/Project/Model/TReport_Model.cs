/*
 * Holds a report's id, name and description, which default to 0 and empty text, while data starts
 * null.
 */
namespace GarnoVio.Project.Model
{
    public class TReport_Model
    {
        public int id { get; set; } = 0;
        public string name { get; set; } = "";
        public string descrip { get; set; } = "";
        public string data { get; set; }
    }
}
