/*
 * Carries one user level record: a name, a string Id, an integer IdLevel and an Active flag, each
 * behind an unchecked get/set property. Nothing is set by the constructor, so the strings start
 * null, IdLevel starts at 0 and Active starts false.
 */
namespace GarnoVio.Project.Model
{
    public class UserLevel_Model
    {
        private string oName;
        private string oId;
        private int oIdLevel;
        private bool oActive;

        #region[Propiedades]
        #region[Constructor]

        public UserLevel_Model() {
        }

        #endregion[Constructor]

        /// <summary>
        /// This property's name starts lowercase, unlike the others, so code that looks properties
        /// up by name must use this exact casing.
        /// </summary>
        public string name
        {
            get
            {
                return oName;
            }
            set
            {
                oName = value;
            }
        }
        public string Id
        {
            get
            {
                return oId;
            }
            set
            {
                oId = value;
            }
        }
        /// <summary>
        /// Any int is accepted, including zero and negative values.
        /// </summary>
        public int IdLevel
        {
            get
            {
                return oIdLevel;
            }
            set
            {
                oIdLevel = value;
            }
        }
        public bool Active
        {
            get
            {
                return oActive;
            }
            set
            {
                oActive = value;
            }
        }
        /// <summary>
        /// Finalizer with an empty body; it releases nothing.
        /// </summary>
        ~UserLevel_Model() {
        }
        #endregion[Propiedades]
    }
}
