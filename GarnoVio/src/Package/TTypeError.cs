/*
 * Defines a byte-backed set of error and message categories, each named member tagged through
 * TStringValue with a short Spanish description. Codes run 0 to 9, 16 to 25, then 32 to 144, and
 * any new code must stay within 255 because the type is byte. The gaps 10 to 15 and 26 to 31 have
 * no name, so a byte cast from one of them gives a value that Enum.IsDefined rejects and ToString
 * prints as a number.
 */
using GarnoVio.Package;

namespace GarnoVio.Package
{
    /// <summary>
    /// Aliases hold another member's value, compare equal to it and carry no tag: OK, Ok and OK_EN
    /// are 0 like Err_NA, while ERROR, INTERNALERROR, DATABASE, VALIDATION, WARNING, warning, info,
    /// eINFO and NONE repeat the member just before them, so ToString on a shared value may give
    /// any of its names. Descriptions repeat too: Err_Exception, Exception, TException and EXCEPT
    /// all read Excepcion, and Err_No and NOERROR read Sin error yet neither is 0, so text cannot
    /// be turned back into one code. P, TF and _pVcs have no tag.
    /// </summary>
    public enum TTypeError : byte { [TStringValue("No aplica")] Err_NA = 0
        , [TStringValue("Error en BD")] Err_Bd = 1, [TStringValue("Error de conexion a internet")] Err_CnxInternet = 2, [TStringValue("Error de conexion a BD")] Err_CnxBD = 3, [TStringValue("Error no controlado")] Err_NCT = 4, [TStringValue("Objeto vacio")] Err_ObjEmpty=5, [TStringValue("Formato incorrecto")] Err_FormatIC = 6
        , [TStringValue("Error de conexion al web service")] Err_CnxWebService = 7, [TStringValue("Error Interno del web service")] Err_InterWebService = 8
        , [TStringValue("Error desconocido")] Err_DesC = 9        
        ,[TStringValue("Error controlado en BLL")] Err_CT_BLL = 16, [TStringValue("Error controlado en DAL")] Err_CT_DAL = 17, [TStringValue("Error controlado en UTIL")] Err_CT_UT = 18, [TStringValue("Error controlado en DTO")] Err_CT_DTO = 19, [TStringValue("Error controlado en BULkCopy")] Err_CT_BkC = 20
        ,[TStringValue("Error Encriptando")]Err_CT_Encrypt = 21 , [TStringValue("Error Comprimiendo")]Err_CT_Compress = 22 ,[TStringValue("Error DesEncriptando")]Err_CT_DeEncrypt = 23 ,[TStringValue("Error DesComprimiendo")]Err_CT_DeCompress = 24
        , [TStringValue("Error de conexion con SENDGRID")] Err_CnxSendGrid = 25
        ,[TStringValue("Error el numero es igual a cero")]Err_NumericFromZero = 32 
        // Names the callers use; OK is 0 because callers compare it with an Error code of 0, and
        // a name written another way shares the value of the one it repeats.
        , OK = Err_NA, Ok = OK, OK_EN = OK, [TStringValue("Sin error")] Err_No = 33
        , [TStringValue("No encontrado")] Err_NotFound = 34, [TStringValue("Error de SqlClient")] Err_SqlClient = 35, [TStringValue("Excepcion")] Err_Exception = 36, [TStringValue("Error")] Err = 37
        , [TStringValue("Error analizado")] ErrAnalizado = 38, [TStringValue("Error de negocio")] ErrNegocio = 39, [TStringValue("Error del programa")] ErrorProgram = 40, [TStringValue("Error de validacion")] ErrorValidate = 41
        , [TStringValue("Error de JSON")] Error_Json = 42, [TStringValue("Error")] Error = 43, ERROR = Error, [TStringValue("Conexion rechazada")] ERROR_CONNECTION_REFUSED = 44
        , [TStringValue("Error de resolucion de nombre")] ERROR_NAME_RESOLUTION = 45, [TStringValue("Error controlado")] ERROR_CONTROLADO = 46, [TStringValue("Error no controlado")] NO_CONTROLADO = 47, [TStringValue("Error manejado")] Manejado = 48
        , [TStringValue("Error general capturado")] CatchGral = 49, [TStringValue("Error fatal")] Fatal = 50, [TStringValue("Causa desconocida")] NOIDEA = 51, [TStringValue("Excepcion")] Exception = 52
        , [TStringValue("Excepcion")] TException = 53, [TStringValue("Excepcion")] EXCEPT = 54, [TStringValue("Excepcion generica")] GenericException = 55, [TStringValue("Advertencia por excepcion")] EXCEPTION_WARNNING = 56
        , [TStringValue("Excepcion del servidor")] SERVEREXCEPTION = 57, [TStringValue("Error interno del servidor")] InternalServerError = 58, [TStringValue("Interno")] INTERNAL = 59, [TStringValue("Error interno")] InternalError = 60
        , INTERNALERROR = InternalError, [TStringValue("Error interno de BD")] InternalDB = 61, [TStringValue("Solicitud incorrecta")] BadRequest = 62, [TStringValue("Prohibido")] Forbidden = 63
        , [TStringValue("No implementado")] NOTIMPLEMENTED = 64, [TStringValue("Contenido no asignado")] NotSetContent = 65, [TStringValue("Error de datos")] Data = 66, [TStringValue("Error de acceso a datos")] DataAccess = 67
        , [TStringValue("Base de datos")] DataBase = 68, DATABASE = DataBase, [TStringValue("Error de base de datos")] DataBaseError = 69, [TStringValue("BD")] BD = 70
        , [TStringValue("Error en base de datos")] BD_ERROR = 71, [TStringValue("Error de conexion a BD")] ConexDB = 72, [TStringValue("Error del servidor de datos")] DATASERVERERROR = 73, [TStringValue("Elemento del DataSet vacio")] ElementoDataSetVacio = 74
        , [TStringValue("Registros no encontrados")] RegistrosNotFound = 75, [TStringValue("Error en consulta")] QUERY_ERROR = 76, [TStringValue("Transaccion revertida")] RollBack = 77, [TStringValue("Error ejecutando procedimiento")] SPEXEC = 78
        , [TStringValue("SQL")] SQL = 79, [TStringValue("SQL Server")] SqlServer = 80, [TStringValue("Excepcion SQL")] SqlException = 81, [TStringValue("Excepcion de SQL Server")] SQLServerException = 82
        , [TStringValue("SQLite")] SQLITE = 83, [TStringValue("Validacion")] Validacion = 84, [TStringValue("Validation")] Validation = 85, VALIDATION = Validation
        , [TStringValue("Validacion")] TVal = 86, [TStringValue("Argumento invalido")] TArgument = 87, [TStringValue("Incorrecta")] INCORRECTA = 88, [TStringValue("No reconocida")] NoReconocida = 89
        , [TStringValue("Logica")] Logic = 90, [TStringValue("Error de logica")] LogicError = 91, [TStringValue("Regla de negocio")] TBusiness = 92, [TStringValue("Notificacion de logica")] TLogicNotification = 93
        , [TStringValue("Advertencia")] Warning = 94, WARNING = Warning, warning = Warning, [TStringValue("Alerta")] Alerta = 95
        , [TStringValue("Exclamacion")] Exclamacion = 96, [TStringValue("Informacion")] INFO = 97, info = INFO, eINFO = INFO
        , [TStringValue("Information")] Information = 98, [TStringValue("Notificacion")] Notification = 99, [TStringValue("Mensaje con boton")] MessageButton = 100, [TStringValue("Mensaje no visible")] NoShowMessage = 101
        , [TStringValue("Ninguno")] None = 102, NONE = None, [TStringValue("Sin error")] NOERROR = 103, [TStringValue("Sin tipo de error")] NoTypeError = 104
        , [TStringValue("Correcto")] Correcto = 105, [TStringValue("Generico")] Generic = 106, [TStringValue("Personalizado")] Custom = 107, [TStringValue("Error personalizado")] CustomError = 108
        , [TStringValue("Nuevo")] New = 109, [TStringValue("Opcional")] Optional = 110, [TStringValue("Omitido")] Skip = 111, [TStringValue("Baja")] Low = 112
        , [TStringValue("Log")] Log = 113, [TStringValue("Administrador")] ADMIN = 114, [TStringValue("Usuario")] Usuario = 115, [TStringValue("Tecnico")] Tecnico = 116
        , [TStringValue("Programador")] Programador = 117, [TStringValue("Sistema")] SISTEMA = 118, [TStringValue("Error en web service")] WS = 119, [TStringValue("Formato V4")] FormatV4 = 120
        , [TStringValue("Prerregistro")] Preregister = 121, [TStringValue("Impresora fiscal")] IF = 122, [TStringValue("Error de impresora fiscal")] PrinterFiscal = 123, [TStringValue("Impresion")] PRINT = 124
        , [TStringValue("Error de comunicacion con la impresora")] THK_ERROR_COMUNICATION_PRINTER = 125, [TStringValue("SAINT")] SAINT = 126, [TStringValue("Factura SAINT del spooler")] SAINT_Fact_Spooler = 127, [TStringValue("POS")] tPos = 128
        , P = 129, TF = 130, [TStringValue("Procedimiento almacenado")] _pSp = 131, _pVcs = 132
        , [TStringValue("No definido")] _pNonDefined = 133, [TStringValue("Necesita archivo U4FC")] NECESITA_ARCHIVO_U4FC = 134, [TStringValue("Necesita certificado")] NECESITA_CERTIFICADO = 135, [TStringValue("Necesita cliente")] NECESITA_CLIENTE = 136
        , [TStringValue("Necesita codigo")] NECESITA_CODIGO = 137, [TStringValue("Necesita contrato")] NECESITA_CONTRATO = 138, [TStringValue("Necesita contribuyente")] NECESITA_CONTRIBUYENTE = 139, [TStringValue("Necesita empresa")] NECESITA_EMPRESA = 140
        , [TStringValue("Necesita equipo")] NECESITA_EQUIPO = 141, [TStringValue("Necesita marca")] NECESITA_MARCA = 142, [TStringValue("Anio incorrecto")] TYPE_YEAR_INCORRECT = 143, [TStringValue("Mensaje personalizado")] MENSAJE_PERSONALIZADO = 144
    }
}
