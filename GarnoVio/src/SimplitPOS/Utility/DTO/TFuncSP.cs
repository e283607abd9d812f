/*
 * Holds a single message string behind a plain get/set property, with no other state or behaviour.
 */
using QRCoder;

using GarnoVio.Package;

using static GarnoVio.PelvavexPOS.Model.OrderModel;

namespace GarnoVio.SimplitPOS.Utility.DTO
{
    public class TFuncSP
    {
        #region Private Properties
        /// <summary>
        /// message
        /// </summary>
        private string _message;
        #endregion //Private Properties

        #region Public Constructors
        /// <summary>
        /// sobrecarga del dto
        /// </summary>
        public TFuncSP() : base()
        {
        }
        #endregion //Public Constructors

        #region Public Properties
        /// <summary>
        /// message
        /// </summary>
        public string Message
        {
            get { return _message; }
            set { _message = value; }
        }
        #endregion //Public Properties
    }
}
