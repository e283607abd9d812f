/*
 * Records a key code when offline use is allowed, setting the error state, activation, optional
 * holder name and refreshed data in order; otherwise it only sets an error state.
 */
using App.Data;

namespace BraneNix
{
    public partial class TaLicense
    {
        #region Metodos
        public void PostKeyCode(string KeyCode, string codigoAliadoComercial = "")
        {
            if (AllowOffline)
            {
                SetError(PayloadReader.ReadInt(1452), string.Empty, PayloadReader.ReadInt(1456) != 0, "");
                SetActivation(KeyCode);

                // An empty code skips the holder name; a null argument differs from "" and is
                // passed on.
                if (codigoAliadoComercial != "") SetHolderName(codigoAliadoComercial);

                RefreshLicenseData();
            }
            else
            {
                // In this branch the key code is never used.
                SetError(PayloadReader.ReadInt(1460), StringResources.ReadString(12487), PayloadReader.ReadInt(1464) != 0, "");
            }
        }
        #endregion
    }
}
