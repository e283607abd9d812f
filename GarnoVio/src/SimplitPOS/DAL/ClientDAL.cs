/*
 * Reads and writes client records by filling placeholder tokens in SQL script text from
 * ClientQuery and running it through the inherited execution helpers, which report the outcome
 * through the shared IsOK, Error, Mensaje and StatusCode members. Each public method except
 * GetClientApiDom builds a Task, starts it and returns it, and most reset that shared status with
 * OK() first, so overlapping calls on one instance read and overwrite the same status. Failures
 * are caught and turned into status on the returned DTO instead of propagating. GetClientDetailV2
 * assembles client, agreement, offers and balance from several queries, PostClient inserts a
 * client with an extra insert when the configured country is "CO", and GetClientDetailApi looks up
 * taxpayers in an external REST service for country "DO".
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using GarnoVio.Package.DAL;
using GarnoVio.Package.DTO;
using GarnoVio.Package;
using static GarnoVio.SimplitPOS.Model.ClientModel;
using GarnoVio.SimplitPOS.Query;
using CalvoTia.GarnoVio.SimplitPOS.Message;
using static GarnoVio.SimplitPOS.Util.GenericInfoModel;
using System.Linq;
using static GarnoVio.SimplitPOS.Model.ConfigModel;
using GarnoVio.Package.Api;

namespace GarnoVio.SimplitPOS.DAL
{
  /// <summary>
  /// Every query method relies on the base class for running scripts and for the status members
  /// read after each call.
  /// </summary>
  public class ClientDAL : TBase_ExecScript_DAL
  {
    private System.Data.DataSet ds;
    public ClientDAL() { }

    /// <summary>
    /// Returns the rows of the GetClient script filtered by name; success or failure is carried in
    /// oDto.Info, not by throwing.
    /// </summary>
    public Task<TListGeneric_DTO<TInfoEstatus_DTO, GetGenericInfo>> GetClient(string sKey, string name = "", string lang = "ES")
    {
      Task<TListGeneric_DTO<TInfoEstatus_DTO, GetGenericInfo>> taskAsync = new Task<TListGeneric_DTO<TInfoEstatus_DTO, GetGenericInfo>>(() =>
      {
        //Reiniciar estado
        OK();
        //Controlar las excepciones
        TListGeneric_DTO<TInfoEstatus_DTO, GetGenericInfo> oDto = new TListGeneric_DTO<TInfoEstatus_DTO, GetGenericInfo>();
        // A null name throws on the Replace below, and that exception is reported by the catch as
        // an internal server error.
        try
        {
          //Obtener Cadena de conexion
          string cnx = TFuncSP.GetCnx(sKey);

          //Obtener el Script
          string sQuery = ClientQuery.GetClient;

          //Escapar comillas simples
          name = name.Replace("'", "''");

          //Realizar filtros
          sQuery = sQuery.Replace("$name$", name);

          //Ejecutar el Store
          oDto.Data = Get_List_SqlServer<GetGenericInfo>(cnx, sQuery, false);
          // Data is still set to whatever the helper returned; on failure the base-class status is
          // copied into Info so the caller sees the error.
          if (!IsOK)
          {
            oDto.Info.InfoEstatus(Error, Mensaje, StatusCode, TTypeError.Logic, "Metodo: GetClient");
          }
          //Retornar dto
          return oDto;
        }
        catch (System.Exception e)
        {
          // An exception whose HResult equals 1002 gets a fixed 500 response carrying the timeout
          // message; any other exception goes through InternalServerError with its details.
          if (e.HResult == 1002)
          {
            oDto.Info.StatusCode = System.Net.HttpStatusCode.InternalServerError;
            oDto.Info.Mensaje = "Ocurrió un error al obtener los parámetros de la base de datos (Timeout 30 Seg).";
            oDto.Info.Error = 500;
            return oDto;
          }
          else
          {
            oDto.Info.InternalServerError(e, TTypeError.Exception, "Falla no controlda");
          }
          //Retorno
          return oDto;
        }
      });
      // The task is created cold, so it must be started here; an unstarted task handed back would
      // never complete when awaited.
      taskAsync.Start();
      return taskAsync;
    }
    /// <summary>
    /// Expects the script to return at least four result sets: the client, its agreement, the
    /// agreement detail rows, and a fourth that is only tested for rows.
    /// </summary>
    public Task<TClassGeneric_DTO<TInfoEstatus_DTO, ClientDetail>> GetClientDetail(string sKey, string boffice = "00000", string name = "")
    {
      Task<TClassGeneric_DTO<TInfoEstatus_DTO, ClientDetail>> taskAsync = new Task<TClassGeneric_DTO<TInfoEstatus_DTO, ClientDetail>>(() =>
      {
        //Reiniciar estado
        OK();

        //Controlar las excepciones
        TClassGeneric_DTO<TInfoEstatus_DTO, ClientDetail> oDto = new TClassGeneric_DTO<TInfoEstatus_DTO, ClientDetail>();
        try
        {
          //Obtener Cadena de conexion
          string cnx = TFuncSP.GetCnx(sKey);

          //Obtener el Script
          string sQuery = ClientQuery.GetClientDetail;

          //Escapar comillas simples
          name = EscapeSql(name);

          //Realizar filtros
          sQuery = sQuery.Replace("$name$", name);
          // boffice defaults to "00000" and is escaped the same way as name before being placed in
          // the script.
          sQuery = sQuery.Replace("$boffice$", EscapeSql(boffice));

          //Ejecutar el Store
          System.Data.DataSet ds = Get_DataSet_SqlServer(cnx, sQuery, false);

          if (!IsOK)
          {
            oDto.Info.InfoEstatus(Error, Mensaje, StatusCode, TTypeError.Logic, "Metodo: GetClientDetail");
          }
          else
          {
            // Table 0 becomes the single ClientDetail, table 1 its agreement and table 2 the
            // agreement's detail list, so the script's result-set order must stay fixed.
            oDto.Data = THelperConvert.TDataTableToObjectOrDefault<ClientDetail>(ds.Tables[0]);
            oDto.Data.agreement = THelperConvert.TDataTableToObjectOrDefault<Agreement>(ds.Tables[1]);
            oDto.Data.agreement.detail = THelperConvert.TDataTableToListOrDefault<AgreementDetail>(ds.Tables[2]);
          }
          // Runs whether or not the query succeeded: an empty fourth table sets a 404 even when
          // the first three tables filled Data.
          if (ds.Tables[3].Rows.Count <= 0)
          {
            oDto.Info.StatusCode = System.Net.HttpStatusCode.NotFound;
            oDto.Info.Mensaje = "No se encontro ningún cliente";
            oDto.Info.Error = 404;
          }


          //Retornar dto
          return oDto;
        }
        catch (System.Exception e)
        {
          if (e.HResult == 1002)
          {
            oDto.Info.StatusCode = System.Net.HttpStatusCode.InternalServerError;
            oDto.Info.Mensaje = "Ocurrió un error al obtener los parámetros de la base de datos (Timeout 30 Seg).";
            oDto.Info.Error = 500;
            return oDto;
          }
          else
          {
            oDto.Info.InternalServerError(e, TTypeError.Exception, "Falla no controlda");
          }
          //Retorno
          return oDto;
        }
      });
      taskAsync.Start();
      return taskAsync;
    }

    /// <summary>
    /// Uses one flat query in which every row repeats the client, agreement and detail columns,
    /// then splits the rows into the nested ClientDetail through JSON round trips.
    /// </summary>
    public Task<TClassGeneric_DTO<TInfoEstatus_DTO, ClientDetail>> GetClientDetailV2(string sKey, string name = "", string lang = "ES")
    {
      Task<TClassGeneric_DTO<TInfoEstatus_DTO, ClientDetail>> taskAsync = new Task<TClassGeneric_DTO<TInfoEstatus_DTO, ClientDetail>>(() =>
      {
        //Reiniciar estado
        OK();
        //Controlar las excepciones
        TClassGeneric_DTO<TInfoEstatus_DTO, ClientDetail> oDto = new TClassGeneric_DTO<TInfoEstatus_DTO, ClientDetail>();
        
        try
        {
          //Obtener Cadena de conexion
          string cnx = TFuncSP.GetCnx(sKey);
          
          //Obtener el Script
          string sQuery = ClientQuery.GetClientDetailV2;

          //Escapar comillas simples
          name = EscapeSql(name);

          //Realizar filtros
          sQuery = sQuery.Replace("$name$", name);
          
          //Ejecutar el Store
          List<ClientDetailNoGroup> NFactura = Get_List_SqlServer<ClientDetailNoGroup>(cnx, sQuery, false);

          // With at least one row, the client, agreement, offers (GetOfferV2) and outstanding
          // balance (GetClientSaldo) are filled; zero rows gives a 404.
          if (NFactura.Count > 0)
          {
            //Primera parte: Obtener cliente
            ClientDetail oClient = THelperJson.TDeserializeObjectOrDefault<ClientDetail>(THelperJson.TSerializeObjectOrDefault(NFactura[0]));
            // The first row is serialized and deserialized as ClientDetail, so only properties
            // whose names match carry over.
            oDto.Data = oClient;
            
            //Convenio
            if (!THelperValidate.TIsNull(oClient))
            {
              //Obtener convenio
              List<IGrouping<string, ClientDetailNoGroup>> oNFactura = NFactura.GroupBy(x => x.idAgreement).ToList();

              // Rows are grouped by idAgreement, and only the first row of the first group is used
              // as the agreement.
              if (!THelperValidate.TIsNullOrEmpty(oNFactura))
              {
                Agreement_Internal agreement = THelperJson.TDeserializeListObjectOrDefault<Agreement_Internal>(oNFactura[0])[0];

                // The agreement is replaced only when idAgreement is non-empty; otherwise
                // Data.agreement keeps whatever the row-to-ClientDetail conversion produced.
                if (!THelperValidate.TIsNullOrEmpty(agreement.idAgreement))
                {
                  oDto.Data.agreement = THelperJson.TDeserializeObjectOrDefault<Agreement>(THelperJson.TSerializeObjectOrDefault(agreement));
                }
                if (agreement.cnvType == 3) // Saldo restante para una cantidad dada
                {
                  // Get amount buyed
                  string sQueryAmount = ClientQuery.GetAmountBuyed;
                  // name was escaped earlier in this method, so it goes into this second script as
                  // is.
                  sQueryAmount = sQueryAmount.Replace("$name$", name);
                  // The amount is stored only when the scalar query succeeds; on failure
                  // clientAmountBuyed keeps its previous value.
                  var oAmount = Get_Scalar_SqlServer(cnx, sQueryAmount, false);
                  if (IsOK)
                    oDto.Data.agreement.clientAmountBuyed = System.Convert.ToDecimal(oAmount);
                }

              // Rows are grouped by uniNumberItem and only the first group becomes the detail
              // list; for rows with uniNumberItem A, A, B the detail holds the two A rows.
              var agreementsDetail =   NFactura.GroupBy(x => x.uniNumberItem).ToList();
              if (!THelperValidate.TIsNull(agreementsDetail))
              {
                  var aggDetails = THelperJson.TDeserializeListObjectOrDefault<AgreementDetail_Internal>(agreementsDetail[0]);
                  // Detail is attached only when an agreement object exists to hold it.
                  if (!THelperValidate.TIsNull(oDto.Data.agreement))
                  {
                    oDto.Data.agreement.detail = THelperJson.TDeserializeListObjectOrDefault<AgreementDetail>(THelperJson.TSerializeObjectOrDefault(aggDetails));
                  }
              }
              }
            }

            //Ofertas combos
            oDto.Data.offer = GetOfferV2(cnx, name).Data;

            //Saldo
            oDto.Data.paymentsA = GetClientSaldo(sKey, name);
          }
          else
          {
            // The not-found text comes from Message in the requested language.
            oDto.Info.NotFound(Message.NotFoundInfo(lang), TTypeError.Logic);
          }
        }
        catch (System.Exception e)
        {
          // Unlike GetClient, every exception here becomes a generic 500, with no special case for
          // HResult 1002.
          oDto.Info.InternalServerError(e, TTypeError.Exception);
        }
        //Retornar dto
        return oDto;
      });
      taskAsync.Start();
      return taskAsync;
    }

    /// <summary>
    /// Looks up one client by branch code and the id put into the $rnc$ placeholder; it does not
    /// call OK() and brackets its work with OnTraza calls.
    /// </summary>
    public Task<TInfo_Anonymous_DTO> GetClientOffline(string sKey, string sCodSucu, string id, string lang = "ES")
    {
      Task<TInfo_Anonymous_DTO> taskAsync = new Task<TInfo_Anonymous_DTO>(() =>
      {
        //Obtener Cadena de conexion
        string cnx = TFuncSP.GetCnx(sKey);

        //Controlar las excepciones
        TInfo_Anonymous_DTO oDto = new TInfo_Anonymous_DTO();

        //Activar trazas de los metodos
        OnTraza();

        try
        {
          // oDto is newly created just above, so this tests only its initial IsOK state.
          if (oDto.IsOK)
          {
            //Se obtiene el script a ejecutar
            string sQuery = ClientQuery.GetClientDetailOffline;
            //Se le pasa el id de la sucursal 
            sQuery = sQuery.Replace("$boffice$", EscapeSql(sCodSucu));

            //Se le pasa los filtros
            sQuery = sQuery.Replace("$rnc$", EscapeSql(id));

            // Query failures are caught here and reported with the exception message; the outer
            // catch also records a trace naming this method.
            try
            {
              //Se ejecuta el procedimiento
              oDto.Data = Get_Object_SqlServer<ClientOffline>(cnx, sQuery, false);

              //Se verifica que la data no sea null
              if (THelperValidate.TIsNull(oDto.Data))
              {
                // A null object from the query means no client matched and is reported as not
                // found.
                oDto.NotFound_EN(Message.NotFoundInfo(lang));
              }
            }
            catch (System.Exception e)
            {
              oDto.InternalServerError_EN(e.Message);
            }
          }
        }
        catch (System.Exception er)
        {
          oDto.InternalServerError_EN(er.Message);
          this.OnTraza($"Error en Client_GetOffline_Dal -> GetClientOffline: {er.Message}");
        }
        finally
        {
          //Terminar trazas de los metodos
          OnTraza();
        }
        //Retornar resultado
        return oDto;
      });

      taskAsync.Start();

      return taskAsync;
    }

    /// <summary>
    /// Only country "DO" triggers a lookup; any other value returns a 500 built from the
    /// ErrorInRequest message.
    /// </summary>
    public Task<TClassGeneric_DTO<TInfoEstatus_DTO, ClientDetailApi>> GetClientDetailApi(string sKey, string country, string name = "", string lang = "ES")
    {
      Task<TClassGeneric_DTO<TInfoEstatus_DTO, ClientDetailApi>> taskAsync = new Task<TClassGeneric_DTO<TInfoEstatus_DTO, ClientDetailApi>>(() =>
      {
        //Reiniciar estado
        OK();

        //Controlar las excepciones
        TClassGeneric_DTO<TInfoEstatus_DTO, ClientDetailApi> oDto = new TClassGeneric_DTO<TInfoEstatus_DTO, ClientDetailApi>();
        try
        {
          //Se hace el request
          if (country == "DO")
          {
            // The whole DTO is replaced by the one from GetClientApiDom, which runs synchronously
            // inside this task.
            oDto = GetClientApiDom(sKey, name, lang);
          }
          else
          {
            oDto.Info.InternalServerError(Message.ErrorInRequest(lang), TTypeError.Logic);
          }
        }
        catch (System.Exception e)
        {
          oDto.Info.InternalServerError(e, TTypeError.Exception, "Falla no controlada, Metodo: GetClientInfoApi->GetClient");
        }
        //Retorno
        return oDto;
      });
      taskAsync.Start();
      return taskAsync;
    }
    /// <summary>
    /// Returns the valid offers for name as Base64-encoded JSON, or an empty string when the query
    /// fails.
    /// </summary>
    private string GetOfferAvailableDetail(string cnx, string name)
    {
      TListGeneric_DTO<TInfoEstatus_DTO, OfferAvailables> oOfferAvailable = new TListGeneric_DTO<TInfoEstatus_DTO, OfferAvailables>();
      string data = "";
      try
      {
        //Obtener las ofertas availables
        string sQueryOffer = ClientQuery.GetValidOffer;
        sQueryOffer = sQueryOffer.Replace("$name$", name);
        oOfferAvailable.Data = Get_List_SqlServer<OfferAvailables>(cnx, sQueryOffer);
        if (IsOK)
        {
          data = THelperBase64.TBase64EncodeOrDefault(THelperJson.TSerializeObjectOrDefault(oOfferAvailable.Data));
        }
      }
      catch (System.Exception)
      {
        // Exceptions reach the caller unchanged.
        throw;
      }
      return data;
    }
    /// <summary>
    /// Loads the offers for name, then runs one detail query per offer; three offers mean four
    /// queries in total.
    /// </summary>
    private TListGeneric_DTO<TInfoEstatus_DTO, Offer> GetOfferV2(string cnx, string name)
    {
      TListGeneric_DTO<TInfoEstatus_DTO, Offer> oDto = new TListGeneric_DTO<TInfoEstatus_DTO, Offer>();
      try
      {
        string sQuery = ClientQuery.GetOfferV2;
        sQuery = sQuery.Replace("$name$", name);
        //Ejecutar el Store
        oDto.Data = Get_List_SqlServer<Offer>(cnx, sQuery, false, false);
        if (!IsOK)
        {
          // Failure is recorded on the returned DTO, but GetClientDetailV2 reads only its Data.
          oDto.InternalServerError(Mensaje, TTypeError.Exception);
        }
        else
        {
          if (oDto.Data.Count > 0)
          {
            oDto.Data.ForEach(ofr =>
            {
              // The template is reloaded for every offer because the previous iteration already
              // replaced $codOffer$ in sQuery.
              sQuery = ClientQuery.GetOfferDetail;
              sQuery = sQuery.Replace("$codOffer$", ofr.codOffer);
              ofr.detail = Get_List_SqlServer<OfferDet>(cnx, sQuery, false, false);
            });
          }
        }
      }
      catch (System.Exception)
      {
        throw;
      }

      //Retornar resultado
      return oDto;
    }



    /// <summary>
    /// The connection string is resolved on the caller's thread before the task exists, so an
    /// exception from GetCnx reaches the caller directly instead of the catch below.
    /// </summary>
    public Task<TInfoEstatus_DTO> PostClient(string sKey, PostClient oDto, string lang = "ES")
    {
      //Obtener Cadena de conexion
      string cnx = TFuncSP.GetCnx(sKey);

      Task<TInfoEstatus_DTO> taskAsync = new Task<TInfoEstatus_DTO>(() =>
      {
        //Obtener configuracion de la base
        ConfigSpDAL configSpDAL = new ConfigSpDAL(sKey);
        Conf config = new Conf();
        // Waits on the configuration call inside the task; if it fails, config keeps the values of
        // a new Conf, and isCompany is 1 only when country equals "CO".
        TInfo_Anonymous_DTO configInfo = configSpDAL.GetConfigSP("Pos", "Config", false).Result;
        if (configInfo.IsOK)
        {
          config = THelperJson.TDeserializeObjectOrDefault<Conf>(configInfo.Data, true);
        }

        //Reiniciar estado
        OK();

        //Controlar las excepciones
        TInfoEstatus_DTO oDtoE = new TInfoEstatus_DTO();

        try
        {
          //Obtener el Script
          string sQuery = ClientQuery.TranInsertClient;

          //setear los @values
          sQuery = sQuery.Replace("@p5", EscapeSql(oDto.id));
          sQuery = sQuery.Replace("$name$", EscapeSql(oDto.name));

          // Each token is replaced in every place it appears in the script, and each value has its
          // single quotes doubled first.
          sQuery = sQuery.Replace("@p8", EscapeSql(oDto.iD3));
          sQuery = sQuery.Replace("@data1", EscapeSql(oDto.address1));
          sQuery = sQuery.Replace("@data2", EscapeSql(oDto.address2));
          sQuery = sQuery.Replace("$phone$", EscapeSql(oDto.phone));
          sQuery = sQuery.Replace("@data3", EscapeSql(oDto.email));
          sQuery = sQuery.Replace("@data4", EscapeSql(oDto.clientType.ToString()));
          sQuery = sQuery.Replace("@data5", EscapeSql(oDto.isCredit.ToString()));

          //Ubicación residencia, Inicio Colombia
          sQuery = sQuery.Replace("@empresaEntidad", EscapeSql(oDto.cityId.ToString()));
          // The state, town and zip values fill placeholders named after company fields; the
          // script decides which columns they land in.
          sQuery = sQuery.Replace("@empresaFSucursal", EscapeSql(oDto.stateId.ToString()));
          sQuery = sQuery.Replace("@empresaCaja", EscapeSql(oDto.townId.ToString()));
          sQuery = sQuery.Replace("@empresaSerie", EscapeSql(oDto.zipCode.ToString()));
          //Ubicación residencia, Fin Colombia

          if (config.country == "CO")
          {
            // isCompany is written as a literal 1 for Colombia and 0 for every other country.
            sQuery = sQuery.Replace("@isCompany", 1.ToString());
          }
          else
          {
            sQuery = sQuery.Replace("@isCompany", 0.ToString());
          }

          //Ejecutar el Store
          Tran_Exec_SqlServer(cnx, sQuery);

          // Errors here report MensajeDev rather than Mensaje, unlike the read methods.
          if (!IsOK)
          {
            oDtoE.InfoEstatus(Error, MensajeDev, StatusCode, TTypeError.Logic, "Metodo: PostClient");
          }
          else
          {
            // For Colombia only, a second insert stores the identification type, verification
            // digit and tax regime and responsibility fields, keyed by the client id.
            if (config.country == "CO")
            {
              string sQueryIns = ClientQuery.InsertAdicClieData;

              //setear los @values
              sQueryIns = sQueryIns.Replace("@idCliePrincipal", EscapeSql(oDto.id.ToString()));
              sQueryIns = sQueryIns.Replace("@tipoIdentificacion", EscapeSql(oDto.identifyTypeListId.ToString()));
              sQueryIns = sQueryIns.Replace("@digitoVerificacion", EscapeSql(oDto.verifyDigit.ToString()));
              sQueryIns = sQueryIns.Replace("@tipoRegimenFiscal", EscapeSql(oDto.regimenTypeListId.ToString()));
              sQueryIns = sQueryIns.Replace("@IVAResponsabilidadFiscal", EscapeSql(oDto.taxDetail.ToString()));
              sQueryIns = sQueryIns.Replace("@tipoResponsabilidadFiscal", EscapeSql(oDto.responsabilityTypeListId.ToString()));
              sQueryIns = sQueryIns.Replace("@responsabilidadFiscal", EscapeSql(oDto.economicActivity.ToString()));

              //Ejecutar el Store
              Tran_Exec_SqlServer(cnx, sQueryIns);
            }
            // For other countries this still reflects the first insert, which succeeded to reach
            // here, so the success message is returned.
            if (!IsOK)
            {
              oDtoE.InfoEstatus(Error, MensajeDev, StatusCode, TTypeError.Logic, "Metodo: PostClient");
            }
            else
            {
              // The success message comes from Message in the requested language.
              oDtoE.OK(Message.CL_RegisterClient(lang));
            }
          }
        }
        catch (System.Exception e)
        {
          oDtoE.InternalServerError(e, TTypeError.Exception, "Metodo: Post->PostClient");
        }
        //Retornar resultado
        return oDtoE;
      });
      //Inicializar
      taskAsync.Start();
      return taskAsync;
    }

    /// <summary>
    /// Calls the taxpayer REST service synchronously with id appended to the URL path and maps the
    /// returned name and rnc into ClientDetailApi.
    /// </summary>
    public TClassGeneric_DTO<TInfoEstatus_DTO, ClientDetailApi> GetClientApiDom(string sKey, string id, string lang = "ES")
    {
      TInvokeWS_45 oRest = new TInvokeWS_45();
      TClassGeneric_DTO<TInfoEstatus_DTO, ApiDominicana> oDtoD = new TClassGeneric_DTO<TInfoEstatus_DTO, ApiDominicana>();
      TClassGeneric_DTO<TInfoEstatus_DTO, ClientDetailApi> oDto = new TClassGeneric_DTO<TInfoEstatus_DTO, ClientDetailApi>();
      //Se setea la url del servicio
      oRest.Url = "https://api.digital.gob.do/v3/taxpayers/" + id;

      //Contenido del body
      oRest.ContentType = GarnoVioContentType.application_json;

      // The GET is blocking; its outcome is read from oRest.IsOK, StrResponse and Mensaje.
      oRest.Get();

      if (oRest.IsOK)
      {
        // An empty body and a body without a name both give a 404 with the client-not-found
        // message.
        if (!THelperValidate.TIsNullOrEmpty(oRest.StrResponse))
        {
          oDtoD.Data = THelperJson.TDeserializeObjectOrDefault<ApiDominicana>(oRest.StrResponse);
          if (!THelperValidate.TIsNullOrEmpty(oDtoD.Data.name))
          {
            oDto.Data.name = oDtoD.Data.name;
            // The returned rnc fills both id and iD3.
            oDto.Data.id = oDtoD.Data.rnc;
            oDto.Data.iD3 = oDtoD.Data.rnc;
          }
          else
          {
            oDto.Info.NotFound(404, Message.CL_NotFoundClient(lang), TTypeError.Logic);
          }
        }
        else
        {
          oDto.Info.NotFound(404, Message.CL_NotFoundClient(lang), TTypeError.Logic);
        }
      }
      else
      {
        // Transport or HTTP failures become a 500 carrying the REST client's message.
        oDto.Info.InternalServerError(oRest.Mensaje, TTypeError.Logic);
      }

      return oDto;
    }

    #region Privados Métodos
    /// <summary>
    /// Sums the open balances of one client; returns 0 when the id is empty, holds anything but
    /// ASCII digits, or the query fails.
    /// </summary>
    private decimal GetClientSaldo(string sKey, string sIDCliente)
    {
      decimal oResult = 0;
      //El id del cliente se usa como valor numérico
      if (string.IsNullOrEmpty(sIDCliente) || !sIDCliente.All(c => c >= '0' && c <= '9'))
        return oResult;
      //Obtener Cadena de conexion
      string cnx = TFuncSP.GetCnx(sKey);
      // The digits-only check above is what lets the id be concatenated as a bare numeric literal;
      // only sales with TIE_SALDO above zero are summed.
      string sQuery = "SELECT  SUM(VAL_SALDO) AS Saldo FROM REF_VENTA_CABEZA WHERE ID_CLIENTE = " + sIDCliente + " AND TIE_SALDO > 0";

      var oSaldo = Get_Scalar_SqlServer(cnx, sQuery, false);

      // On failure the result stays 0.
      if (IsOK)
        oResult = System.Convert.ToDecimal(oSaldo);

      return oResult;
    }

    private static string EscapeSql(string value)
    {
      // Doubles single quotes so a value fits inside a quoted SQL literal: a'b becomes a''b; null
      // stays null.
      return value == null ? null : value.Replace("'", "''");
    }

    #endregion

    ~ClientDAL()
    {
    }
  }
}
