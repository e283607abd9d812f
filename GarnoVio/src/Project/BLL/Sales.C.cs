/*
 * Declares an api/Sale_V2 controller with the same CORS and basic-auth attributes as the others,
 * defining only a parameterless constructor.
 */
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Cors;
using GarnoVio.Package.DTO;
using API.BasicAuth.Attributes;
namespace GarnoVio.Project.BLL
{
    [Route("api/Sale_V2")]
    [EnableCors("AllowAllHeaders")]
	[BasicAuthorize("")]
	public class TSales_Controller : TBaseGeneric_Controller
	{		
		public TSales_Controller() : base() {}
    }
}
