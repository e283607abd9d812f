/*
 * Holds one ticket string as a plain settable data object.
 */
using System.ComponentModel.DataAnnotations;

namespace GarnoVio.PerPelvavexPos.Model
{
    public class Report
    {
        #region Propiedades

        public string ticket { get; set; }

        #endregion
    }
}
