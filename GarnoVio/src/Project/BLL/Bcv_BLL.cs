/*
 * Fetches a USD exchange value from a remote JSON service into a response DTO. GetBcvValue runs
 * the blocking GetValueOnline on a thread-pool task; that method sends a GET, checks the status,
 * reads the value and records every outcome in _oResp.
 */
using GarnoVio.Package;
using GarnoVio.Package.DTO;
using System.Net.Http;
using GarnoVio.Package.Api;
using System.Data.SqlClient;
using System;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace GarnoVio.Project.BLL
{
	public class Bcv_BLL : TBase_GarnoVioProject
	{
		public Bcv_BLL(string key) : base(key)
		{
		}

		public async Task<TInfo_Anonymous_DTO> GetBcvValue() {
			return await Task.Run(GetValueOnline);
		}	
		
		~Bcv_BLL() {
		}

		private TInfo_Anonymous_DTO GetValueOnline() {
			
			try
			{
				var respApi = new TInvokeWS_45();
				respApi.Url = Bcv_Util.apiUrl;
				respApi.Get();

				// An error status returns before parsing, so a failed body is never read as JSON.
				if (respApi.StatusCode == TBLL_Code.ErrorWS)
				{
					_oResp.InternalServerError_EN();
					return _oResp;
				}



				JObject data = JObject.Parse(respApi.StrResponse);
				// A missing key along this path throws and is caught below.
				JObject time = (JObject)data["monitors"]["USD"]["currency"];
				string mValor = time["value"].ToString();

				_oResp.Ok_EN(Convert.ToDecimal(mValor));
			}
			catch (Exception ex)
			{
				_oResp.InternalServerError_EN(ex.Message);
			}

			return _oResp;
		}
	}
	

	public static class Bcv_Util
	{
		public static string apiUrl
		{
			get => "https://pydolarve.org/api/v2/tipo-cambio?currency=usd&format_date=default&rounded_price=false";
		}
	}
}
