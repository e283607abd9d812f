using System.Collections.Generic;
using System.Data;

namespace GarnoVio.SimplitPOS.Model
{
    /// <summary>Result of a save in the ERP through its API (SalesDAL.ErpSave): 1 when saved, the data read back and the errors found.</summary>
    public class ResultAdapter
    {
        public int result { get; set; }
        public string mensaje { get; set; }
        public DataSet dataSet { get; set; }
        public List<ErrorAdapter> lErrores { get; set; } = new List<ErrorAdapter>();
    }

    /// <summary>One error of a ResultAdapter.</summary>
    public class ErrorAdapter
    {
        public string message { get; set; }
    }
}
