namespace GarnoVio.Project.Model
{
    /// <summary>
    /// Template answer of a BLL: a message and, when there is one, its data.
    /// </summary>
    public class TPlantilla_Model<T>
    {
        public TPlantilla_Model(string sMessage)
        {
            message = sMessage;
        }

        public string message { get; set; }
        public T data { get; set; }
    }
}
