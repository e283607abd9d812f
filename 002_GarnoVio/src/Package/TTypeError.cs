using GarnoVio.Package;

namespace GarnoVio.Package
{
    /// <summary>
    /// Each member has an explicit number stored as a byte, so a new category needs an unused value
    /// from 0 to 255, and 10-15 and 26-31 are still free. Renumbering an existing member changes
    /// the code callers already rely on.
    /// </summary>
    public enum TTypeError : byte { [TStringValue("No aplica")] Err_NA = 0
        , [TStringValue("Error en BD")] Err_Bd = 1, [TStringValue("Error de conexion a internet")] Err_CnxInternet = 2, [TStringValue("Error de conexion a BD")] Err_CnxBD = 3, [TStringValue("Error no controlado")] Err_NCT = 4, [TStringValue("Objeto vacio")] Err_ObjEmpty=5, [TStringValue("Formato incorrecto")] Err_FormatIC = 6
        , [TStringValue("Error de conexion al web service")] Err_CnxWebService = 7, [TStringValue("Error Interno del web service")] Err_InterWebService = 8
        , [TStringValue("Error desconocido")] Err_DesC = 9        
        ,[TStringValue("Error controlado en BLL")] Err_CT_BLL = 16, [TStringValue("Error controlado en DAL")] Err_CT_DAL = 17, [TStringValue("Error controlado en UTIL")] Err_CT_UT = 18, [TStringValue("Error controlado en DTO")] Err_CT_DTO = 19, [TStringValue("Error controlado en BULkCopy")] Err_CT_BkC = 20
        ,[TStringValue("Error Encriptando")]Err_CT_Encrypt = 21 , [TStringValue("Error Comprimiendo")]Err_CT_Compress = 22 ,[TStringValue("Error DesEncriptando")]Err_CT_DeEncrypt = 23 ,[TStringValue("Error DesComprimiendo")]Err_CT_DeCompress = 24
        , [TStringValue("Error de conexion con SENDGRID")] Err_CnxSendGrid = 25
        ,[TStringValue("Error el numero es igual a cero")]Err_NumericFromZero = 32 
    }
}
