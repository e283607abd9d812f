/*
 * Builds a response DTO on a separately started task, sets its Data to an object with an empty
 * Mensaje, and traces entry, any exception and exit.
 */
using System;
using System.Threading.Tasks;

namespace GarnoVio.Project.BLL
{
    public class TPlantilla_BLL : TBase_GarnoVioProject
	{
		public TPlantilla_BLL() : base() {}
		public TPlantilla_BLL( string sKey ) : base(sKey) {}
		public TPlantilla_BLL( string sKey, string sLang ) : base(sKey, sLang) {}
		
		public Task<GarnoVio.Package.DTO.TInfo_Anonymous_DTO> GetPlantilla()
		{
			// The task is created unstarted; Start below schedules it on the thread pool, and
			// without it the controller's await would never finish.
			var oTask = new Task<GarnoVio.Package.DTO.TInfo_Anonymous_DTO>(() =>
			{
                _oResp = new GarnoVio.Package.DTO.TInfo_Anonymous_DTO();
                OnTraza("En TPlantilla_BLL.GetPlantilla()");
                try
				{
                    // IsOK is read on the DTO just created, so this branch depends on that type's
                    // initial state.
                    if (_oResp.IsOK)
					{
                        try
						{
                            _oResp.Data = new { Mensaje = string.Empty };
                        }
                        catch (Exception)
						{
                            _oResp.InternalServerError_EN($"TieneDBActiva()");
                        }
                    }
                }
                catch (Exception ex)
				{
                    _oResp.InternalServerError_EN($"Get: Exception...");
                    OnTraza($"¡ Exception ! {ex.Message}");
                }
				finally
				{
                    OnTraza("FIN(TPlantilla_BLL.GetPlantilla())");
                }
				return _oResp;
            });
            oTask.Start();
            return oTask;
        }
	}
}
