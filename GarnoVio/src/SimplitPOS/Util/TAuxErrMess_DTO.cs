namespace GarnoVio.SimplitPOS.Util
{
    /// <summary>Error body of BaseGeneric_Controller: the status's Error and Mensaje.</summary>
    public class TAuxErrMess_DTO
    {
        public TAuxErrMess_DTO(int nError, string sMensaje)
        {
            Error = nError;
            Mensaje = sMensaje;
        }

        public int Error { get; set; }
        public string Mensaje { get; set; }
    }

    /// <summary>
    /// Body BaseGeneric_Controller answers a conflict (and TReturnHttp any status) with: the same pair under
    /// other names, so that clients tell it from TAuxErrMess_DTO.
    /// </summary>
    public class TAuxErrMess2_DTO
    {
        public TAuxErrMess2_DTO(int nError, string sMensaje)
        {
            code = nError;
            message = sMensaje;
        }

        public int code { get; set; }
        public string message { get; set; }
    }

    /// <summary>TAuxErrMess_DTO with the path of the file made (TInfoEstatus_DTO.Cadena).</summary>
    public class TAuxErrMessDwPath_DTO : TAuxErrMess_DTO
    {
        public TAuxErrMessDwPath_DTO(int nError, string sMensaje, string sPath) : base(nError, sMensaje)
        {
            Path = sPath;
        }

        public string Path { get; set; }
    }

    /// <summary>Sale body: Error and Mensaje with MensajeDev, Cadena and Aux of the status.</summary>
    public class TAuxErrMessMessDevCodeSaleAux_DTO : TAuxErrMess_DTO
    {
        public TAuxErrMessMessDevCodeSaleAux_DTO(int nError, string sMensaje, string sMensajeDev, string sCadena, string sAux) : base(nError, sMensaje)
        {
            MensajeDev = sMensajeDev;
            Cadena = sCadena;
            Aux = sAux;
        }

        public string MensajeDev { get; set; }
        public string Cadena { get; set; }
        public string Aux { get; set; }
    }

    /// <summary>Body that carries only a message.</summary>
    public class TMessage_DTO
    {
        public TMessage_DTO(string sMensaje)
        {
            Mensaje = sMensaje;
        }

        public string Mensaje { get; set; }
    }
}
