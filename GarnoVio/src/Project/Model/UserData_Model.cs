/*
 * Holds three lists (user types, SSNivel entries and interface types) behind plain get/set
 * properties with no checks. The constructor assigns nothing, so each list stays null until a
 * caller sets it. Readers must check for null before using the elements.
 */
using System.Collections.Generic;

namespace GarnoVio.Project.Model
{
    public class UserData_Model
    {
        private List<TipoUser_Model> oTipoUser;
        private List<SSNivel_Model> oSSNivel;
        private List<TInterface_Model> oTipoInterface;
        #region[Propiedades]
        #region[Constructor]

        public UserData_Model() {
        }

        #endregion[Constructor]

        public List<TipoUser_Model> TipoUsers
        {
            get
            {
                return oTipoUser;
            }
            set
            {
                // Stores the caller's list reference itself, so later changes to that list show
                // through this property.
                oTipoUser = value;
            }
        }
        public List<SSNivel_Model> SSNivel
        {
            get
            {
                return oSSNivel;
            }
            set
            {
                oSSNivel = value;
            }
        }
        public List<TInterface_Model> TipoInterface
        {
            get
            {
                return oTipoInterface;
            }
            set
            {
                oTipoInterface = value;
            }
        }
        /// <summary>
        /// Finalizer with an empty body; it releases nothing.
        /// </summary>
        ~UserData_Model() {
        }
        #endregion[Propiedades]
    }
}
