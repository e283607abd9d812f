/*
 * Exposes country, denomination, currency and company-detail endpoints under api/Country. Every
 * action follows the same path: it builds an empty response object, opens a new CountryDAL in a
 * using block, passes it the caller's key from GetAuthKey plus any route, query or body values,
 * and hands the DAL's result to a base-class helper to build the HTTP reply. Exceptions are not
 * rethrown; THelperInfoEstatus.TException turns them into status info tagged with "Controller: ".
 * Actions share no state, since each request opens and disposes its own repository.
 */
using System;
using GarnoVio.SimplitPOS.DAL;
using GarnoVio.SimplitPOS.Model;
using System.Net.Http;
using System.Threading.Tasks;
using GarnoVio.SimplitPOS.Util;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Cors;
using GarnoVio.Package.DTO;

namespace GarnoVio.SimplitPOS.Controllers
{
    /// <summary>
    /// Every action answers as JSON, uses the named CORS policy "AllowAllHeaders", and passes
    /// through the BasicAuthorize filter built with an empty-string argument.
    /// </summary>
    [Produces("application/json")]
    [EnableCors("AllowAllHeaders")]
    [Route("api/Country")]
    [API.BasicAuth.Attributes.BasicAuthorize("")]
    public class CountryController : GarnoVio.SimplitPOS.Util.BaseGeneric_Controller

    {
        /// <summary>
        /// The constructor holds no state; everything an action needs comes from the request and
        /// the base controller.
        /// </summary>
        public CountryController() { }
       
        /// <summary>
        /// JSON Country: agrega los paises
        /// </summary>
        /// <returns>
        /// Return the info estatus of the operation  
        /// </returns>
        [HttpGet]
        [Route("jsonCountry")]
        public async Task<IActionResult> jsonCountry()
        {
            // The fresh status object is what is returned only if the DAL call is skipped; it is
            // overwritten by either the DAL result or the exception info.
            GarnoVio.Package.DTO.TInfoEstatus_DTO InfoResponse = new Package.DTO.TInfoEstatus_DTO();
            try
            {
                // The using block disposes the repository even when the awaited DAL call throws,
                // before the catch runs.
                using (CountryDAL _repository = new CountryDAL())
                {
                    InfoResponse = await _repository.addCountry(this.GetAuthKey());
                }
            }
            catch (Exception ex)
            {
                // A status-only response is replaced whole by the exception info, unlike the
                // generic wrappers below, which keep their object and set only Info.
                InfoResponse = Package.THelperInfoEstatus.TException(ex, "Controller: ");
            }
            // The status object goes to ReturnHttpI, while the wrapped responses below go to
            // TReturnHttpI.
            return ReturnHttpI(InfoResponse);
        }
        /// <summary>
        /// Get Country
        /// </summary>
        /// <returns>
        /// Return List object of the Country   
        /// </returns>
        [HttpGet]
        [Route("")]
        public async Task<IActionResult> GetCountry()
        {
            // The wrapper pairs a status object with the list of countries; it is created up front
            // so the catch block has an instance whose Info it can set.
            GarnoVio.Package.DTO.TListGeneric_DTO<Package.DTO.TInfoEstatus_DTO, Model.CountryModel.GetCountry> InfoResponse = new Package.DTO.TListGeneric_DTO<Package.DTO.TInfoEstatus_DTO, Model.CountryModel.GetCountry>();
            try
            {
                using (CountryDAL _repository = new CountryDAL())
                {
                    InfoResponse = await _repository.GetCountry(this.GetAuthKey());
                }
            }
            catch (Exception ex)
            {
                // If the DAL throws, the wrapper keeps its freshly built state and only Info
                // carries the error.
                InfoResponse.Info = Package.THelperInfoEstatus.TException(ex, "Controller: ");
            }
            return TReturnHttpI(InfoResponse);
        }
        /// <summary>
        /// Get GetDenominationDetail para informacion detallada de las denominaciones bloquedao o desbloqueado y info pais especifico
        /// </summary>
        /// <returns></returns>
        [HttpGet]
        [Route("{id}")]
        public async Task<IActionResult> GetDenominationDetail(int id, string lang = "ES")
        {
            // The route segment fills the int id; for example, GET api/Country/5 reaches here with
            // id 5 and, with no lang in the query, lang "ES". Literal routes such as CompanyDetail
            // are matched ahead of this {id} template.
            GarnoVio.Package.DTO.TClassGeneric_DTO<Package.DTO.TInfoEstatus_DTO, Model.CountryModel.GetCountryDetail> InfoResponse = new Package.DTO.TClassGeneric_DTO<Package.DTO.TInfoEstatus_DTO, Model.CountryModel.GetCountryDetail>();
            try
            {
                using (CountryDAL _repository = new CountryDAL())
                {
                    // Both id and lang go to the DAL, which returns a single detail object instead
                    // of the list that the V2 route returns.
                    InfoResponse = await _repository.GetDenominationDetail(this.GetAuthKey(), id, lang);
                }
            }
            catch (Exception ex)
            {
                InfoResponse.Info = Package.THelperInfoEstatus.TException(ex, "Controller: ");
            }
            return TReturnHttpI(InfoResponse);
        }
        /// <summary>
        /// Devuelve lista de objetos Countries con sus denominaciones bloqueadas y desbloquedas
        /// </summary>
        /// <returns>
        /// Return List object of the DataContry/Repository
        /// </returns>
        [HttpGet]
        [Route("GetDenominationDetailV2/{id}")]
        public async Task<IActionResult> GetDenominationDetailV2(int id, string lang = "ES")
        {
            // It takes the same inputs as the {id} action, but the wrapper holds a list of country
            // details rather than one.
            GarnoVio.Package.DTO.TListGeneric_DTO<Package.DTO.TInfoEstatus_DTO, Model.CountryModel.GetCountryDetail> InfoResponse = new Package.DTO.TListGeneric_DTO<Package.DTO.TInfoEstatus_DTO, Model.CountryModel.GetCountryDetail>();
            try
            {
                using (CountryDAL _repository = new CountryDAL())
                {
                    InfoResponse = await _repository.GetDenominationDetailV2(this.GetAuthKey(), id, lang);
                }
            }
            catch (Exception ex)
            {
                InfoResponse.Info = Package.THelperInfoEstatus.TException(ex, "Controller: ");
            }
            return TReturnHttpI(InfoResponse);
        }
        /// <summary>
        /// Get GetCompanyDetail 
        /// </summary>
        /// <returns>
        /// Return list The info asociate to companyandoffice
        /// </returns>
        [HttpGet]
        [Route("CompanyDetail")]
        public async Task<IActionResult> GetCompanyDetail(string boffice = "00000", string lang = "ES")
        {
            // When the query omits boffice, the default "00000" is used.
            GarnoVio.Package.DTO.TListGeneric_DTO<Package.DTO.TInfoEstatus_DTO, Model.CountryModel.GetCompanyDetail> InfoResponse = new Package.DTO.TListGeneric_DTO<Package.DTO.TInfoEstatus_DTO, Model.CountryModel.GetCompanyDetail>();
            try
            {
                using (CountryDAL _repository = new CountryDAL())
                {
                    // The third argument is the enum member's name as text, SP_GetCompanyDetail,
                    // not its numeric value; lang is not passed on here.
                    InfoResponse = await _repository.GetCompanyDetail(this.GetAuthKey(), boffice, LibApi.GetParameters.enum_GetParameters.SP_GetCompanyDetail.ToString());
                }
            }
            catch (Exception ex)
            {
                InfoResponse.Info = Package.THelperInfoEstatus.TException(ex, "Controller: ");
            }
            return TReturnHttpI(InfoResponse);
        }


        /// <summary>
        /// Get GetCurrency 
        /// </summary>
        /// <returns>
        /// Return the currency info of the country
        /// </returns>
        [Route("Currency/{id}")]
        [HttpGet]
        public async Task<IActionResult> GetCurrency(int id, string lang = "ES")
        {
            // The currency result is wrapped in the shared GenericInfoModel type rather than a
            // country-specific model.
            GarnoVio.Package.DTO.TClassGeneric_DTO<Package.DTO.TInfoEstatus_DTO, GarnoVio.SimplitPOS.Util.GenericInfoModel.GetGenericInfo> InfoResponse = new Package.DTO.TClassGeneric_DTO<Package.DTO.TInfoEstatus_DTO, GarnoVio.SimplitPOS.Util.GenericInfoModel.GetGenericInfo>();
            try
            {
                using (CountryDAL _repository = new CountryDAL())
                {
                    // The currency data is fetched through GetDenomCountry, using the route id and
                    // lang.
                    InfoResponse = await _repository.GetDenomCountry(this.GetAuthKey(), id, lang);
                }
            }
            catch (Exception ex)
            {
                InfoResponse.Info = Package.THelperInfoEstatus.TException(ex, "Controller: ");
            }
            return TReturnHttpI(InfoResponse);
        }
       

        /// <summary>
        /// Post PostCompanyDetail 
        /// </summary>
        /// <returns>
        /// Return the info estatus of saving the info asociate to companyandoffice
        /// </returns>
        [HttpPost]
        [Route("CompanyDetail")]
        public async Task<IActionResult> PostCompanyDetail([FromBody] Model.CountryModel.PostCompanyDetail obody, string lang = "ES")
        {
            // The body is bound from JSON into PostCompanyDetail; the same CompanyDetail route as
            // the GET is told apart by the HTTP verb.
            GarnoVio.Package.DTO.TInfoEstatus_DTO InfoResponse = new Package.DTO.TInfoEstatus_DTO();
            try
            {
                using (CountryDAL _repository = new CountryDAL())
                {
                    InfoResponse = await _repository.PostCompanyDetail(this.GetAuthKey(), obody, lang);
                }
            }
            catch (Exception ex)
            {
                InfoResponse = Package.THelperInfoEstatus.TException(ex, "Controller: ");
            }
            // The result goes to TCreated rather than ReturnHttpI, including when it holds
            // exception info.
            return TCreated(InfoResponse);
        }
    }

}
