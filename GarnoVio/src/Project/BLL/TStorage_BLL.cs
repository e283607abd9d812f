/*
 * Reads and writes storage locations in the project database through the inherited SQL helpers.
 * Every public method wraps its work in a cold Task that it starts itself, so the caller simply
 * awaits the result. Each task replaces the shared _oResp field with a fresh response before
 * filling it. Errors are caught inside the task and turned into an InternalServerError response,
 * and OnTraza logs the start, any error and the end of each call.
 */
using System;
using GarnoVio.Project.Sql;
using System.Threading.Tasks;
using GarnoVio.Package.DTO;
using GarnoVio.Project.Model;
using CalvoTia.Config;
using CalvoTia.GarnoVio.SimplitPOS.Message;
using static GarnoVio.Project.Model.TStorage_Model;

namespace GarnoVio.Project.BLL
{
    public class TStorage_BLL : TBase_GarnoVioProject
    {
        public TStorage_BLL()
        {

        }
        public TStorage_BLL(string sKey) : base(sKey)
        {

        }
        public TStorage_BLL(string sKey, string sLang) : base(sKey, sLang)
        {

        }

        #region Plantilla
        /// <summary>
        /// Returns a fixed template model wrapping the string Respuesta; Data is set only when the
        /// newly created response reports IsOK.
        /// </summary>
        public Task<TInfo_Anonymous_DTO> GetPlantilla()
        {
            Task<TInfo_Anonymous_DTO> oTask = new Task<TInfo_Anonymous_DTO>(() =>
            {
                _oResp = new TInfo_Anonymous_DTO();

                OnTraza("Inicio. Método: GetPlantilla()");
                try
                {
                    if (_oResp.IsOK)
                    {

                        try
                        {
                            _oResp.Data = new TPlantilla_Model<string>("Respuesta");
                        }
                        catch (Exception)
                        {
                            _oResp.InternalServerError_EN("Se genero un error al asignar la respuesta del Response : ");
                        }
                    }
                }
                catch (Exception ex)
                {
                    // The outer catch also logs the exception text, while the inner one only
                    // records a fixed message.
                    _oResp.InternalServerError_EN("Se genero un error el método : ");
                    OnTraza("Error en metado: " + ex.Message);
                }
                finally
                {
                    OnTraza("Fin. Método: GetPlantilla()");
                }
                return _oResp;
            });

            // Start is required: a Task built with its constructor stays unstarted, and awaiting
            // it would never finish.
            oTask.Start();
            return oTask;
        }
        #endregion

        #region PostStorage
        public Task<TInfo_Anonymous_DTO> PostStorage(PostStorage obj,string lang = "ES")
        {
            Task<TInfo_Anonymous_DTO> oTask = new Task<TInfo_Anonymous_DTO>(() =>
            {
                _oResp = new TInfo_Anonymous_DTO();

                OnTraza("Inicio. Método: PostStorage()");
                try
                {
                    // With an empty list nothing runs and the fresh response is returned
                    // untouched; a null list throws and is reported by the catch below.
                    if (obj.storage.Count > 0)
                    {
                        var sSql = string.Empty;
                        // All rows are concatenated into one SQL batch: for two entries the
                        // InsertStorageSp template is filled twice, and both statements go out
                        // together in one transactional call.
                        obj.storage.ForEach(x =>
                        {
                            var query = THelperApp.InsertStorageSp;
                            // Single quotes in codUbic are doubled before substitution, and active
                            // is inserted as its ToString text.
                            query = query.Replace("@codUbic", x.codUbic?.Replace("'", "''"));
                            query = query.Replace("@active", x.active.ToString());
                            sSql += query;
                        });
                        var rs = Tran_Exec_SqlServer(BD,sSql);
                        // Success is read from the inherited IsOK flag after the transactional
                        // execution, and lang picks the language of the message.
                        if (IsOK)
                        {
                            _oResp.OK_EN(Message.RegisterSucces(lang));
                        }
                        else
                        {
                            _oResp.InternalServerError_EN(Message.ErrorInCreate(lang));
                        }
                    }
                }
                catch (Exception ex)
                {
                    _oResp.InternalServerError_EN("Se genero un error el método : " + ex.Message);
                    OnTraza("Error en metado: " + ex.Message);
                }
                finally
                {
                    OnTraza("Fin. Método: PostStorage()");
                }
                return _oResp;
            });

            oTask.Start();
            return oTask;
        }
        #endregion

        #region GetStorage
        public Task<TInfo_Anonymous_DTO> GetStorage()
        {
            Task<TInfo_Anonymous_DTO> oTask = new Task<TInfo_Anonymous_DTO>(() =>
            {
                _oResp = new TInfo_Anonymous_DTO();

                OnTraza("Inicio. Método: GetStorage()");
                try
                {
                    var s = THelperApp.GetStorage;
                    // Maps each row returned by the GetStorage query to a GetStorage model and
                    // stores the resulting list as the response data.
                    _oResp.Data = Get_List_SqlServer<GetStorage>(BD,s);
                }
                catch (Exception ex)
                {
                    _oResp.InternalServerError_EN("Se genero un error el método : " + ex.Message);
                    OnTraza("Error en metado: " + ex.Message);
                }
                finally
                {
                    OnTraza("Fin. Método: GetStorage()");
                }
                return _oResp;
            });

            oTask.Start();
            return oTask;
        }
        #endregion

        #region Destructor
        ~TStorage_BLL()
        {

        }
        #endregion
    }
}
