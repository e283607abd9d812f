namespace GarnoVio.Project
{
    /// <summary>
    /// Answer body that carries one value under "data".
    /// </summary>
    public class THttpDataObject<T>
    {
        public THttpDataObject(T oData)
        {
            data = oData;
        }

        public T data { get; set; }
    }
}
