/*
 * Empty class with only a parameterless constructor and no members.
 */
namespace GarnoVio.Project.Model
{
    public class PermissonSaint
    {
        public PermissonSaint()
        {

        }
    }
}
