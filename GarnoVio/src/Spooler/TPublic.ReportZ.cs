/*
 * Sends Z report (daily closure) queries, Z report printing and raw port commands to a printer
 * driver chosen from the configured manufacturer and country, and returns the driver's outcome in
 * a status object. Each public method marks its result OK, reloads Config from
 * GeneralConfig.GetConf() and runs ReadConfig(). It then switches on Config.Fabricante and
 * Config.Pais and creates the driver in a using block, so the driver is disposed after its one
 * call. The driver's error, message, HTTP status and trace go to prvTransformarErrorHttpStatus.
 * Any exception becomes an InternalServerError with a method-specific code.
 */
using System;
using System.Linq;
using System.Net;
using GarnoVio.Package;
using GarnoVio.Package.DTO;
using GarnoVio.Package.UTIL;

namespace GarnoVio.Spooler
{
  public partial class TPublic : GarnoVio.Package.DAL.TBase_ExecScript_DAL
  {
   /// <summary>
   /// Consultar el estatus de impresora  y el ultimo reporte Z 
   /// </summary>
   public GarnoVio.Package.DTO.TClassGeneric_DTO<GarnoVio.Package.DTO.TInfoEstatus_DTO, GarnoVio.Spooler.DTO.TS1PrinterData> GetInfoLastReportZ()
   {
     // Reads the printer status and last Z report data from the driver. Only the TFabActive
     // drivers for Venezuela, Dominican Republic and Panamá are asked. Bematech, other
     // manufacturers and other countries get error AA000001 without any printer being contacted.
     TClassGeneric_DTO<TInfoEstatus_DTO, GarnoVio.Spooler.DTO.TS1PrinterData> oRetornar = new TClassGeneric_DTO<TInfoEstatus_DTO, GarnoVio.Spooler.DTO.TS1PrinterData>();

    try
    {
      // Status starts as OK, so a branch that sets no error returns success.
      oRetornar.Info.OK();

      // Configuration is reloaded on every call rather than cached, so a changed manufacturer or
      // country takes effect on the next request. ReadConfig runs only after Config is loaded and
      // before Pais and Config are handed to the driver constructors.
      Config = CalvoTia.Config.GeneralConfig.GetConf();

      ReadConfig();
        switch (Config.Fabricante)
        {
          case TFabricante.TFabActive:
            switch (Config.Pais)
            {
              case TPais.Venezuela:
                // The driver is disposed when the using block ends, so its Error, Mensaje,
                // StatusCode and trace must be read inside the block.
                using (VE.TheFactory loAPI = new VE.TheFactory(Pais, Config))
                {
                  // Data is assigned from the driver before its status is transferred, and nothing
                  // clears it afterwards, so the data is kept even when the status reports an
                  // error.
                  oRetornar.Data = loAPI.GetInfoLastReportZ(); 
                  prvTransformarErrorHttpStatus(loAPI.Error, loAPI.Mensaje, loAPI.StatusCode, loAPI.Leer_Traza(), ref oRetornar);
                }
              break;

              case TPais.RepublicaDominicana:
                using (DO.TheFactory loAPI = new DO.TheFactory(Pais, Config))
                {
                  oRetornar.Data = loAPI.GetInfoLastReportZ();
                  prvTransformarErrorHttpStatus(loAPI.Error, loAPI.Mensaje, loAPI.StatusCode, loAPI.Leer_Traza(), ref oRetornar);
                }
              break;

              case TPais.Panamá:
                using (PA.TheFactory loAPI = new PA.TheFactory(Pais, Config))
                {
                  oRetornar.Data = loAPI.GetInfoLastReportZ();
                  prvTransformarErrorHttpStatus(loAPI.Error, loAPI.Mensaje, loAPI.StatusCode, loAPI.Leer_Traza(), ref oRetornar);
                }
              break;

              default:
                // A country outside the three handled ones is reported with the same
                // wrong-manufacturer code AA000001.
                oRetornar.InternalServerError(GarnoVio.SimplitPOS.Error.TError.AA000001_FABRICANTE_IMPRESORA_INCORRECTO.TValue(), GarnoVio.SimplitPOS.Error.TError.AA000001_FABRICANTE_IMPRESORA_INCORRECTO.TMessage(), GarnoVio.Package.TTypeError.Log, "");
              break;
            }
          break;

          case TFabricante.TFabBematech:
            // Bematech has no last-Z query here. Status, code and message are set directly to
            // AA000001 with HTTP 500, without the TTypeError.Log argument that the default branch
            // passes.
            oRetornar.StatusCode = System.Net.HttpStatusCode.InternalServerError;
            oRetornar.Error = GarnoVio.SimplitPOS.Error.TError.AA000001_FABRICANTE_IMPRESORA_INCORRECTO.TValue();
            oRetornar.Mensaje = GarnoVio.SimplitPOS.Error.TError.AA000001_FABRICANTE_IMPRESORA_INCORRECTO.TMessage();
            break;

          default:
            oRetornar.InternalServerError(GarnoVio.SimplitPOS.Error.TError.AA000001_FABRICANTE_IMPRESORA_INCORRECTO.TValue(), GarnoVio.SimplitPOS.Error.TError.AA000001_FABRICANTE_IMPRESORA_INCORRECTO.TMessage(), GarnoVio.Package.TTypeError.Log, "");
            break;
        }
    }
    catch (Exception ex) { oRetornar.InternalServerError(ex, GarnoVio.SimplitPOS.Error.TError.AA000030_PUBLIC_GET_INFO_LAST_REPORT_Z.TValue(), ""); }
    return oRetornar;
   }



    /// <summary>
    /// Asks the chosen driver to print Z report nNumZ; the default 0 is passed unchanged to the
    /// TFabActive and Bematech drivers. A TFabActive configuration with a country outside the three
    /// cases leaves the status OK, because no branch runs.
    /// </summary>
    public GarnoVio.Package.DTO.TClassGeneric_DTO<GarnoVio.Package.DTO.TInfoEstatus_DTO, GarnoVio.SimplitPOS.Util.GenericInfoModel.GetGenericInfoZ> PrintReporteZ(int nNumZ = 0)
    {
        TClassGeneric_DTO<TInfoEstatus_DTO, GarnoVio.SimplitPOS.Util.GenericInfoModel.GetGenericInfoZ> oRetornar = new TClassGeneric_DTO<TInfoEstatus_DTO, GarnoVio.SimplitPOS.Util.GenericInfoModel.GetGenericInfoZ>();

        try
        {
            oRetornar.Info.OK();

            Config = CalvoTia.Config.GeneralConfig.GetConf();

            ReadConfig();
            switch (Config.Fabricante)
            {
                case TFabricante.TFabActive:
                switch (Config.Pais)
                    {
                        case TPais.Venezuela:
                            using (VE.TheFactory loAPI = new VE.TheFactory(Pais, Config))
                            {
                                // The print call returns nothing that is used here. The outcome is
                                // read only from the driver's Error, Mensaje and StatusCode.
                                loAPI.PrintReporteZ(nNumZ);
                                prvTransformarErrorHttpStatus(loAPI.Error, loAPI.Mensaje, loAPI.StatusCode, loAPI.Leer_Traza(), ref oRetornar);
                            }
                            break;

                        case TPais.RepublicaDominicana:
                            using (DO.TheFactory loAPI = new DO.TheFactory(Pais, Config))
                            {
                                loAPI.PrintReporteZ(nNumZ);
                                prvTransformarErrorHttpStatus(loAPI.Error, loAPI.Mensaje, loAPI.StatusCode, loAPI.Leer_Traza(), ref oRetornar);
                            }
                            break;

                        case TPais.Panamá:
                            // Only the Panamá printing driver gets Fact in addition to Pais and
                            // Config.
                            using (PA.TheFactory loAPI = new PA.TheFactory(Pais, Config, Fact))
                            {
                                loAPI.PrintReporteZ(nNumZ);
                                prvTransformarErrorHttpStatus(loAPI.Error, loAPI.Mensaje, loAPI.StatusCode, loAPI.Leer_Traza(), ref oRetornar);
                            }
                            break;
                    }
                    break;

                case TFabricante.TFabBematech:
                using (TBemaTECH loAPI = new TBemaTECH(Pais, Config))
                {
                    // Bematech supports printing here, even though it is rejected by the query
                    // methods.
                    loAPI.PrintReporteZ(nNumZ);
                    prvTransformarErrorHttpStatus(loAPI.Error, loAPI.Mensaje, loAPI.StatusCode, loAPI.Leer_Traza(), ref oRetornar);
                }
                break;

            // SeWoo prints without the requested number, so nNumZ has no effect for this
            // manufacturer.
            case TFabricante.TFabSeWoo:
                using (GarnoVio.Spooler.SeWoo.PA.TSeWoo loAPI = new GarnoVio.Spooler.SeWoo.PA.TSeWoo(Pais, Config))
                {
                    loAPI.PrintReporteZ();
                    prvTransformarErrorHttpStatus(loAPI.Error, loAPI.Mensaje, loAPI.StatusCode, loAPI.Leer_Traza(), ref oRetornar);

                    // The system-side Z printout runs only after the driver reports success. It
                    // uses the NumeroP and NumeroZ values read from the driver after its print.
                    if (loAPI.IsOK)
                    {
                        //impresión de hacer Reporte Z por Sistema
                        hacerImpresionZ(loAPI.NumeroP, loAPI.NumeroZ);
                        //--impresión de hacer Reporte Z por Sistema
                    }
                }
                break;

            default:
                // Unknown manufacturers record AA000001 on oRetornar.Info with the Log error type.
                oRetornar.Info.InternalServerError(GarnoVio.SimplitPOS.Error.TError.AA000001_FABRICANTE_IMPRESORA_INCORRECTO.TValue(), GarnoVio.SimplitPOS.Error.TError.AA000001_FABRICANTE_IMPRESORA_INCORRECTO.TMessage(), GarnoVio.Package.TTypeError.Log, "");
                break;
        }
        }
        catch (Exception ex) { oRetornar.InternalServerError(ex, GarnoVio.SimplitPOS.Error.TError.AA000004_PUBLIC_PRINT_INFORME_Z.TValue(), ""); }
        return oRetornar;
    }



    /// <summary>
    /// Requests the content of Z report nNumZ from the driver, converts it with prvTransformar_SH
    /// and stamps the printer serial on it. Only TFabActive drivers answer; Bematech and unknown
    /// manufacturers get AA000001.
    /// </summary>
    public GarnoVio.Package.DTO.TClassGeneric_DTO<GarnoVio.Package.DTO.TInfoEstatus_DTO, GarnoVio.SimplitPOS.Util.GenericInfoModel.GetGenericInfoValue> Get_Solicit_ReportZ(int nNumZ = 0)
    {
      TClassGeneric_DTO<TInfoEstatus_DTO, GarnoVio.SimplitPOS.Util.GenericInfoModel.GetGenericInfoValue> oRetornar = new TClassGeneric_DTO<TInfoEstatus_DTO, GarnoVio.SimplitPOS.Util.GenericInfoModel.GetGenericInfoValue>();

      try
      {
        oRetornar.Info.OK();

        // Zero means the latest report. For example, if the last-Z query returns
        // DailyClosureCounter 57, report 57 is requested. Only Data is taken from that call, so
        // its error status is not copied into this result, and that call loads the configuration
        // once more itself.
        if (nNumZ == 0)
        nNumZ = GetInfoLastReportZ().Data.DailyClosureCounter;

        Config = CalvoTia.Config.GeneralConfig.GetConf();

        ReadConfig();
        switch (Config.Fabricante)
        {
          case TFabricante.TFabActive:
            switch (Config.Pais)
            {
              case TPais.Venezuela:
                using (VE.TheFactory loAPI = new VE.TheFactory(Pais, Config))
                {
                  // The serial is written onto the converted object, so prvTransformar_SH must
                  // return an instance here. Otherwise the resulting exception is reported as
                  // AA000004 by the handler below.
                  oRetornar.Data = prvTransformar_SH(loAPI.Get_Solicit_ReportZ(nNumZ));
                  oRetornar.Data.serial = loAPI.Serial;
                  prvTransformarErrorHttpStatus(loAPI.Error, loAPI.Mensaje, loAPI.StatusCode, loAPI.Leer_Traza(), ref oRetornar);
                }
                break;

              case TPais.RepublicaDominicana:
                using (DO.TheFactory loAPI = new DO.TheFactory(Pais, Config))
                {
                  oRetornar.Data = prvTransformar_SH(loAPI.Get_Solicit_ReportZ(nNumZ));
                  oRetornar.Data.serial = loAPI.Serial;
                  prvTransformarErrorHttpStatus(loAPI.Error, loAPI.Mensaje, loAPI.StatusCode, loAPI.Leer_Traza(), ref oRetornar);
                }
                break;

              case TPais.Panamá:
                using (PA.TheFactory loAPI = new PA.TheFactory(Pais, Config))
                {
                  oRetornar.Data = prvTransformar_SH(loAPI.Get_Solicit_ReportZ(nNumZ));
                  oRetornar.Data.serial = loAPI.Serial;
                  prvTransformarErrorHttpStatus(loAPI.Error, loAPI.Mensaje, loAPI.StatusCode, loAPI.Leer_Traza(), ref oRetornar);
                }
                break;
            }
            break;


          case TFabricante.TFabBematech:
            oRetornar.StatusCode = System.Net.HttpStatusCode.InternalServerError;
            oRetornar.Error = GarnoVio.SimplitPOS.Error.TError.AA000001_FABRICANTE_IMPRESORA_INCORRECTO.TValue();
            oRetornar.Mensaje = GarnoVio.SimplitPOS.Error.TError.AA000001_FABRICANTE_IMPRESORA_INCORRECTO.TMessage();
            break;

          default:
            oRetornar.InternalServerError(GarnoVio.SimplitPOS.Error.TError.AA000001_FABRICANTE_IMPRESORA_INCORRECTO.TValue(), GarnoVio.SimplitPOS.Error.TError.AA000001_FABRICANTE_IMPRESORA_INCORRECTO.TMessage(), GarnoVio.Package.TTypeError.Log, "");
            break;
        }
      }
      catch (Exception ex) { oRetornar.InternalServerError(ex, GarnoVio.SimplitPOS.Error.TError.AA000004_PUBLIC_PRINT_INFORME_Z.TValue(), ""); }
      return oRetornar;
    }



    /// <summary>
    /// Writes a log entry. MaquinaLog followed by the formatted current time is the first argument
    /// to LogWrite, and Mensaje with context prefixes is the text. Each prefix is prepended, so the
    /// final order is reversed: "[NumeroP ..] [NumeroZ ..] [NumeroF ..] [NumeroD ..] [Fact ..]
    /// [Config_fp ..] [Conex_SAINT ..] " and then the original message.
    /// </summary>
    private void prvLibroGeneral(string MaquinaLog, string Mensaje)
    {
      try
      {
        // The connection value itself is not written. It appears as "****" when set and as an
        // empty bracket when null or empty.
        Mensaje = string.Concat("[Conex_SAINT ", THelperValidate.TIsNullOrEmpty(Conex_SAINT) ? "" : "****", "] ", Mensaje);
      }
      catch { }

      try
      {
        // Each prefix has its own try block, so a failing serialization drops only that prefix and
        // logging still goes on. Config and Fact are serialized whole as JSON, or left blank when
        // null.
        Mensaje = string.Concat("[Config_fp ", Config == null ? null : THelperJson.TSerializeObjectOrDefault(Config), "] ", Mensaje);
      }
      catch { }

      try
      {
        Mensaje = string.Concat("[Fact ", Fact == null ? null : THelperJson.TSerializeObjectOrDefault(Fact), "] ", Mensaje);
      }
      catch { }

      try
      {
        Mensaje = string.Concat("[NumeroD ", NumeroD, "] ", Mensaje);
        Mensaje = string.Concat("[NumeroF ", NumeroF, "] ", Mensaje);
        Mensaje = string.Concat("[NumeroZ ", NumeroZ, "] ", Mensaje);
        Mensaje = string.Concat("[NumeroP ", NumeroP, "] ", Mensaje);
      }
      catch { }

      // The timestamp comes from the local clock via DateTime.Now.
      DateTime vFechaSist = DateTime.Now;

      THelperLog.LogWrite(string.Concat(MaquinaLog, vFechaSist.ToString("20y-nmc-dyThzm")), THelperValidate.TIsNullOrEmpty(Mensaje) ? "sin mensaje" : Mensaje, GarnoVio.Package.THelper.ConvertTo<int>("0") != 0, GarnoVio.Package.THelper.ConvertTo<int>("1") != 0, "", "Culture");
    }



        //------Comandos a  puerto
        public GarnoVio.Package.DTO.TInfoEstatus_DTO U4FC(string sCmd, string sFile)
        {
          // U4FC passes sCmd and sFile to the driver. Only TFabActive with Venezuela is handled;
          // any other manufacturer or country returns the initial OK status without a printer
          // being contacted. Exceptions are reported with code AA000022.
          TInfoEstatus_DTO oRetornar = new TInfoEstatus_DTO();

          try
          {
            oRetornar.OK();

            Config = CalvoTia.Config.GeneralConfig.GetConf();

            ReadConfig();
            switch (Config.Fabricante)
            {
              case TFabricante.TFabActive:
                  switch (Config.Pais)
                  {
                        case TPais.Venezuela:
                            using (VE.TheFactory loAPI = new VE.TheFactory(Pais, Config))
                            {
                                loAPI.U4FC(sCmd, sFile);
                                prvTransformarErrorHttpStatus(loAPI.Error, loAPI.Mensaje, loAPI.StatusCode, loAPI.Leer_Traza(), ref oRetornar);
                            }
                            break;
                    }
                    break;
            }
            }
            catch (Exception ex) { oRetornar.InternalServerError(ex, GarnoVio.SimplitPOS.Error.TError.AA000022_PUBLIC_RETORNAR_DEVOLUCION.TValue(), ""); }

          return oRetornar;
        }



        /// <summary>
        /// Voids the last invoice through the chosen driver. Unlike the public methods, it checks
        /// for a null Config right after loading and returns AA000003 before ReadConfig or any
        /// driver is reached.
        /// </summary>
        private GarnoVio.Package.DTO.TInfoEstatus_DTO AnularUltFact()
        {
            TInfoEstatus_DTO oRetornar = new TInfoEstatus_DTO();

            try
            {
                oRetornar.OK();

                        Config = Config = CalvoTia.Config.GeneralConfig.GetConf();

                        if (THelperValidate.TIsNull(Config))
                        {
                  oRetornar.InternalServerError(GarnoVio.SimplitPOS.Error.TError.AA000003_FABRICANTE_PAIS_NULL.TMessage(), GarnoVio.SimplitPOS.Error.TError.AA000003_FABRICANTE_PAIS_NULL.TTypeError(), "");
                            return oRetornar;
                        }
                ReadConfig();
                switch (Config.Fabricante)
                {
                    case TFabricante.TFabActive:
                        switch (Config.Pais)
                        {
                            case TPais.Venezuela:
                                using (VE.TheFactory loAPI = new VE.TheFactory(Pais, Config))
                                {
                                    loAPI.AnularUltFact();
                                    // Calls the local prvTransformarErrorHttpStatus declared
                                    // below. It captures oRetornar, so no ref argument is needed.
                                    prvTransformarErrorHttpStatus(loAPI.Error, loAPI.Mensaje, loAPI.StatusCode, loAPI.Leer_Traza());
                                }
                                break;

                            case TPais.RepublicaDominicana:
                                using (DO.TheFactory loAPI = new DO.TheFactory(Pais, Config))
                                {
                                    loAPI.AnularUltFact();
                                    prvTransformarErrorHttpStatus(loAPI.Error, loAPI.Mensaje, loAPI.StatusCode, loAPI.Leer_Traza());
                                }
                                break;

                            case TPais.Panamá:
                                using (PA.TheFactory loAPI = new PA.TheFactory(Pais, Config))
                                {
                                    loAPI.AnularUltFact();
                                    prvTransformarErrorHttpStatus(loAPI.Error, loAPI.Mensaje, loAPI.StatusCode, loAPI.Leer_Traza());
                                }
                                break;
                        }
                        break;

                    case TFabricante.TFabBematech:
                        using (TBemaTECH loAPI = new TBemaTECH(Pais, Config))
                        {
                            loAPI.AnularUltFact();
                            prvTransformarErrorHttpStatus(loAPI.Error, loAPI.Mensaje, loAPI.StatusCode, loAPI.Leer_Traza());
                        }
                        break;

                    case TFabricante.TFabSeWoo:
                        using (GarnoVio.Spooler.SeWoo.PA.TSeWoo loAPI = new GarnoVio.Spooler.SeWoo.PA.TSeWoo(Pais, Config))
                        {
                            prvTransformarErrorHttpStatus(loAPI.Error, loAPI.Mensaje, loAPI.StatusCode, loAPI.Leer_Traza());
                        }
                        break;
                }
            }
            catch (Exception ex) { oRetornar.InternalServerError(ex, GarnoVio.SimplitPOS.Error.TError.AA000012_PUBLIC_ANULAR_ULT_FACTURA.TValue(), ""); }

            return oRetornar;

            // Declared after the return statement, yet callable earlier in the method because it
            // is a C# local function. It overwrites the status with the driver's code, message and
            // HTTP status, attaches the trace, and logs the trace through prvLibroGeneral on every
            // call, whatever the driver's result.
            void prvTransformarErrorHttpStatus(int pnCodigo, string psMensaje, HttpStatusCode pHttpStatusCode, string psTraza)
            {
              oRetornar.InfoEstatus(pnCodigo, psMensaje, pHttpStatusCode, GarnoVio.Package.TTypeError.Log, "");
              oRetornar.Traza(psTraza);

              // The "ERROR" label is fixed, so successful voids are logged under it too.
              prvLibroGeneral("ERROR -> transaccion api: ", psTraza);
            }
        }
    }
}
