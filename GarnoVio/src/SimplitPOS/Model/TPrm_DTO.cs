using System.Collections.Generic;

namespace GarnoVio.SimplitPOS.Model
{
    /// <summary>
    /// Parameters of a stored-procedure call built step by step: NextParameter opens a new parameter and
    /// SetParameter gives it its text values (SalesDAL).
    /// </summary>
    public class TPrm_DTO
    {
        public List<string[]> Parameters { get; } = new List<string[]>();

        public void NextParameter()
        {
            Parameters.Add(new string[0]);
        }

        public void SetParameter(params string[] values)
        {
            if (Parameters.Count == 0)
                NextParameter();
            Parameters[Parameters.Count - 1] = values;
        }
    }
}
