/*
 * Exposes HTTP endpoints for station configuration, master SP sync and publishing, and the
 * connection and back-office sync lookups. Most actions pass the posted TMasterSP_Json_Model, with
 * a value from ActionName that names the operation, to an overload of the same name that takes
 * that value first. Three actions (SyncStation, GetIpMskdConectioniOnline and
 * Update_BsBofficeiOnline) call a DAL or BLL object directly instead. Each of those three resets
 * the shared _oResp field, replaces it with the call's result, records the exception message on
 * failure, and then returns ToResJson().
 */
using System;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Cors;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Newtonsoft.Json;
using GarnoVio.Package.DAL;
using GarnoVio.Package.DTO;
using GarnoVio.Project.Model;
using GarnoVio.SimplitPOS.BLL;
using GarnoVio.SimplitPOS.DAL;

namespace GarnoVio.Project.BLL
{
    public partial class TOffline_Controller : TBaseGeneric_Controller
    {

        [HttpPost("Sync/Station/{fStation_IDx}")]
        public async Task<IActionResult> SyncStation(string fStation_IDx)
        {
            // _oResp is reset before the try, so the catch always has an object to record the
            // error on. That holds even when the ConfigStationDAL constructor itself throws.
            _oResp = new TInfo_Anonymous_DTO();
            try
            {
                using (ConfigStationDAL oStationDAL = new ConfigStationDAL())
                {
                    // The DAL's result replaces _oResp outright. The route's station id and the
                    // caller's auth key go through unchanged, and the using block disposes the DAL
                    // whether or not the call throws.
                    _oResp = oStationDAL.GetStationSync(GetAuthKey(),fStation_IDx);
                }
            }
            catch (Exception ex)
            {
                // Only the message is kept; the exception is not rethrown, so the client gets the
                // error through the normal ToResJson reply.
                _oResp.InternalServerError_EN(ex.Message);
            }


            return ToResJson();
        }




        /// <summary>
        /// Not routed: POST Sync/MasterSP/Offline is served by Update_MasterSPOffline, the pair of
        /// Sync/MasterSP/Offline/DeleteState.
        /// </summary>
        [NonAction]
        public async Task<IActionResult> SyncMasterSP(TinMasterSP_Forsync_DTO pMaster_dto)
        {
            try
            {
                // Only Sno and the license GUID are copied into the model; every other field keeps
                // its default value.
                TMasterSP_Json_Model master = new TMasterSP_Json_Model();

                master.Sno = pMaster_dto.Sno;
                master.Guid = pMaster_dto.cGUIDLicense;

                // The sync is routed through the iOnline overload, not the offline one, and is
                // tagged with the "Mas_SyncLicense" action name.
                return await Update_MasterSPiOnline(
                      ActionName("Mas_SyncLicense")
                    , master);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        [HttpPost("Sync/MasterSP/iOnline")]
        public async Task<IActionResult> Update_MasterSPiOnline(TMasterSP_Json_Model pTMasterSP_Json_Model)
        {
            // The plain iOnline update passes its own action name. The DeleteState route below
            // differs from it only in the action-name value it sends.
            return await Update_MasterSPiOnline(
                  ActionName("Update_MasterSPiOnline")
                , pTMasterSP_Json_Model);
        }

        [HttpPost("Sync/MasterSP/iOnline/DeleteState")]
        public async Task<IActionResult> Update_MasterSPiOnline_DeleteState(TMasterSP_Json_Model pTMasterSP_Json_Model)
        {
            // "NA" is the only thing that sets this delete-state call apart from the plain iOnline
            // update; the model is forwarded unchanged.
            return await Update_MasterSPiOnline(
                  ActionName("NA")
                , pTMasterSP_Json_Model);
        }

        [HttpPost("Sync/MasterSP/Offline/DeleteState")]
        public async Task<IActionResult> Update_MasterSPOffline_DeleteState(TMasterSP_Json_Model pTMasterSP_Json_Model)
        {
            // Offline counterpart of the iOnline DeleteState route. It reaches the same
            // Update_MasterSPOffline overload as Sync/MasterSP/Offline, but passes "NA" as the
            // action name.
            return await Update_MasterSPOffline(
                  ActionName("NA")
                , pTMasterSP_Json_Model);
        }


        [HttpPost("PublishMasterSP")]
        public async Task<IActionResult> dt_GetMasterPublish(TMasterSP_Json_Model pMasterSP_Json_Model)
        {
            // The action name is passed through ActionName so the shared handler knows which
            // operation to run.
            return await dt_GetMasterPublish(
                 ActionName("dt_GetMasterPublish")
                , pMasterSP_Json_Model);
        }

        [HttpPost("UnPublishMasterSP")]
        public async Task<IActionResult> dt_GetMasterUnpublish(TMasterSP_Json_Model pMasterSP_Json_Model)
        {
            // Mirrors the publish endpoint above, but passes its own action name so the overload
            // runs the unpublish operation.
            return await dt_GetMasterUnpublish(
                 ActionName("dt_GetMasterUnpublish")
                ,pMasterSP_Json_Model);
        }

        [HttpPost("GetMasterSPOutletsGroup")]
        public async Task<IActionResult> dtMasterGetOutletsGrouped(TMasterSP_Json_Model pMasterSP_Json_Model)
        {
            return await dtMasterGetOutletsGrouped(
                 ActionName("dtMasterGetOutletsGrouped")
                ,pMasterSP_Json_Model
                 );
        }



        //TYPE
        [HttpPost("Config/Station/dtStationType/Get")]
        public async Task<IActionResult> dtStationType(TMasterSP_Json_Model oMasterSP_Json_Model)
        {
            // This and the station lookups below all follow one pattern: the method passes its own
            // name through ActionName and forwards the posted model untouched.
            return await dtStationType(ActionName("dtStationType"), oMasterSP_Json_Model);
        }


        //CHAR STATIONS
        [HttpPost("Config/Station/CharStation/Get")]
        public async Task<IActionResult> dtCharStation(TMasterSP_Json_Model oMasterSP_Json_Model)
        {
            return await dtCharStation(ActionName("dtCharStation"), oMasterSP_Json_Model);
        }


        //INFO STATION
        [HttpPost("Config/Station/StationInfo/Get")]
        public async Task<IActionResult> dtStationInfo(TMasterSP_Json_Model oMasterSP_Json_Model)
        {
            return await dtStationInfo(ActionName("dtStationInfo"), oMasterSP_Json_Model);
        }


        //GRID STATIONS
        [HttpPost("Config/Station/dtStations/Get")]
        public async Task<IActionResult> dtStationGrid(TMasterSP_Json_Model oMasterSP_Json_Model)
        {
            return await dtStationGrid(ActionName("dtStationGrid"), oMasterSP_Json_Model);
        }



        /// <summary>
        /// The route name dt_GetAllStations differs from both the method name and the action name
        /// sent, which is dt_GetStationGrid.
        /// </summary>
        [HttpPost("Config/Station/dt_GetAllStations")]
        public async Task<IActionResult> dt_GetStationGrid(TMasterSP_Json_Model oMasterSP_Json_Model)
        {
            return await dt_GetStationGrid(ActionName("dt_GetStationGrid"), oMasterSP_Json_Model);
        }



        [HttpPost("Config/Station/dtFirstXXStation/Get")]
        public async Task<IActionResult> dtFirstXXStation(TMasterSP_Json_Model oMasterSP_Json_Model)
        {
            return await dtFirstXXStation(ActionName("dtFirstXXStation"), oMasterSP_Json_Model);
        }



        [HttpPost("Config/Station/dt_ConfigStationsAll")]
        public async Task<IActionResult> dt_ConfigStationsAll(TMasterSP_Json_Model oMasterSP_Json_Model)
        {
            return await dt_ConfigStationsAll(ActionName("dt_ConfigStationsAll"), oMasterSP_Json_Model);
        }





        [HttpGet("Connection/DBSimplitposConnectioniOnline")]
        public async Task<IActionResult> GetIpMskdConectioniOnline()
        {
            _oResp = new TInfo_Anonymous_DTO();

            try
            {
                // The auth key is given both to the BLL constructor and to the call itself.
                using (IpMaskedName_BLL oIpMaskedName_BLL = new IpMaskedName_BLL(GetAuthKey()))
                {
                    // The result replaces the fresh _oResp. If the constructor or the call throws,
                    // the catch below writes the error onto that fresh object instead.
                    _oResp = oIpMaskedName_BLL.GetConnectionOffline(GetAuthKey());
                }
            }
            catch (Exception ex)
            {
                _oResp.InternalServerError_EN(ex.Message);
            }
            return ToResJson();
        }




        [HttpPost("Sync/Bsboffices/iOnline")]
        public async Task<IActionResult> Update_BsBofficeiOnline()
        {
            _oResp = new TInfo_Anonymous_DTO();

            try
            {
                using (LicenseV2DAL _List = new LicenseV2DAL())
                {
                    // Takes no request body; the back-office sync is chosen only by the caller's
                    // auth key.
                    _oResp = _List.GetBofficeSyncOnline(GetAuthKey());
                }
            }
            catch (Exception ex)
            {
                _oResp.InternalServerError_EN(ex.Message);
            }
            return ToResJson();
        }



        [HttpPost("Config/Station/dt_GetStationbyPathName")]
        public async Task<IActionResult> dt_GetStationbyPathName(TMasterSP_Json_Model oMasterSP_Json_Model)
        {
            // Forwards the model to the overload under its own action name, like the station
            // lookups above.
            return await dt_GetStationbyPathName(ActionName("dt_GetStationbyPathName"), oMasterSP_Json_Model);
        }



        [HttpPost("Sync/MasterSP/Offline")]
        public async Task<IActionResult> Update_MasterSPOffline(TMasterSP_Json_Model pTMasterSP_Json_Model)
        {
            // This is the handler that actually serves POST Sync/MasterSP/Offline. It passes its
            // own action name, whereas its DeleteState pair sends "NA".
            return await Update_MasterSPOffline(
                  ActionName("Update_MasterSPOffline")
                , pTMasterSP_Json_Model);
        }
    }
}
