/*
 * A bare pair of an integer id and a name, with no behavior.
 */
namespace GarnoVio.Project.Model
{
    public class TTypeOfPrinter_Model
    {
        public int id { get; set; }
        public string name { get; set; }
    }
}
