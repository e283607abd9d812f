/*
 * Serves GET and POST at api/ConfigScales, behind basic authorization and the AllowAllHeaders CORS
 * policy. Each action resets the shared _oResp and hands the caller's auth key to a new
 * ConfigScales_BLL. It stores that object's result in _oResp, or on an exception marks _oResp as a
 * server error with the message, then builds the reply from _oResp.
 */
namespace GarnoVio.Project.BLL
{
    [API.BasicAuth.Attributes.BasicAuthorize("")]
    [Microsoft.AspNetCore.Mvc.Route("api/ConfigScales")]
    [Microsoft.AspNetCore.Cors.EnableCors("AllowAllHeaders")]
    public class ConfigScales_Controller : TBaseGeneric_Controller
    {
        public ConfigScales_Controller()
            : base()
        {
        }

        [Microsoft.AspNetCore.Mvc.Route(""), Microsoft.AspNetCore.Mvc.HttpGet()]
        public async System.Threading.Tasks.Task<Microsoft.AspNetCore.Mvc.IActionResult> GetLegend()
        {
            // Assigned before the try so the catch always has a non-null response to mark, even if
            // building the BLL object throws.
            this._oResp = new GarnoVio.Package.DTO.TInfo_Anonymous_DTO();
            try
            {
                // The using block disposes the BLL object before the catch runs, whether or not
                // the awaited call fails.
                using (var moCRUD = new ConfigScales_BLL(this.GetAuthKey()))
                {
                    this._oResp = await moCRUD.GetLegend();
                }
            }
            catch (System.Exception e)
            {
                this._oResp.InternalServerError_EN(e.Message);
            }
            return this.TReturnHttpAnonymous();
        }

        [Microsoft.AspNetCore.Mvc.Route(""), Microsoft.AspNetCore.Mvc.HttpPost()]
        public async System.Threading.Tasks.Task<Microsoft.AspNetCore.Mvc.IActionResult> PostConfig([Microsoft.AspNetCore.Mvc.FromBody] GarnoVio.Project.Model.ConfigScales_DTO.CurrentConfigScale obj)
        {
            this._oResp = new GarnoVio.Package.DTO.TInfo_Anonymous_DTO();
            try
            {
                using (var moCRUD = new ConfigScales_BLL(this.GetAuthKey()))
                {
                    // The posted body goes to the BLL unchanged.
                    this._oResp = await moCRUD.PostConfigScale(obj);
                }
            }
            catch (System.Exception e)
            {
                this._oResp.InternalServerError_EN(e.Message);
            }
            return this.TReturnHttpAnonymous();
        }

        ~ConfigScales_Controller()
        {
        }
    }
}
