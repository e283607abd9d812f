/*
 * Implements two station operations for the configuration data layer. Get_StationType returns a
 * fixed, in-memory list of four station types. Post_Station validates the name and derives the
 * station id from it. It then fills the placeholders of an insert script, checks the license and
 * registers the station in it. The script runs only when the license reports no error. Both
 * methods report their outcome through a status DTO instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using static GarnoVio.SimplitPOS.Model.ConfigStationModel;
using GarnoVio.Package;
using GarnoVio.Package.LINQ;
using GarnoVio.SimplitPOS.Query;
using GarnoVio.Package.DTO;
using BraneNix;
using GarnoVio.SimplitPOS.Util;
using GarnoVio.Package.DAL;
using System.Collections.Concurrent;
using System.Net;
using System.Data.SqlClient;
using CalvoTia.GarnoVio.SimplitPOS.Message;
using System.Globalization;
using System.Threading;

namespace GarnoVio.SimplitPOS.DAL
{
    public partial class ConfigStationDAL : TBase_ExecScript_DAL
    {
        /// <summary>
        /// Obtiene los tipos de Estaciones
        /// </summary>
        /// <returns></returns>
        TListGeneric_DTO<TInfoEstatus_DTO, StationType> Get_StationType()
        {
            OK();
            // The list is built from the Types and Name constants, not read from a database, so it
            // always holds ADMINS, CAJA, BARRA and COCINA in that order.
            var data = new TListGeneric_DTO<TInfoEstatus_DTO, StationType>();

            try
            {
                var arrayStation = new string[100];

                var resultList = new List<StationType>();

                resultList.Add(new StationType() { id = Types.ADMINS, name = Name.ADMINS });
                resultList.Add(new StationType() { id = Types.CAJA, name = Name.CAJA });
                resultList.Add(new StationType() { id = Types.BARRA, name = Name.BARRA });
                resultList.Add(new StationType() { id = Types.COCINA, name = Name.COCINA });

                data.Data = resultList;
            }
            catch (Exception Exception)
            {
                // An exception with this HResult is reported as empty content with Error 1, while
                // any other exception becomes a general internal server error.
                if (Exception.HResult == -2146233088)
                {
                    data.Info.StatusCode = HttpStatusCode.NoContent;
                    data.Info.Mensaje = Message.EmptyContent();
                    data.Info.Error = 1;
                }
                else
                {
                    data.Info.InternalServerError(Exception, TTypeError.CatchGral, "");
                }
            }

            return data;
        }


        /// <summary>
        /// Registrar una nueva estación
        /// </summary>
        /// <param name="dto"></param>
        /// <param name="typeString"></param>
        /// <param name="typeConex"></param>
        /// <param name="machineCode"></param>
        /// <returns></returns>
        TInfoEstatus_DTO Post_Station(PostStation dto, string typeString, string typeConex, string machineCode)
        {
            //Garantizar que los datos estaran en formato ingles.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
            var query = string.Empty;
            OK();
            var data = new TInfoEstatus_DTO();

            data.Traza(Newtonsoft.Json.JsonConvert.SerializeObject(dto));           

            // Only the exact empty string is rejected here. A null name passes this check, then
            // fails at the length test inside the try and is reported through the general catch.
            if (dto.name == "")
            {
                data.StatusCode = HttpStatusCode.NotAcceptable;
                data.Mensaje = Message.EmptyFields(typeString);
                data.Error = 1;
            }
            else
            {

                try
                {
                    // Everything from building the script to the SQL insert runs under _regLock,
                    // so two registrations in this process cannot interleave their license and
                    // insert steps.
                    lock (_regLock)
                    {
                        var string_cnx = TFuncSP.GetCnx(typeConex);

                        //ID SE OBTIENE DEL NAME
                        query = ConfigStationQuery.TAddStation;
                        // The id is the name without spaces, in upper case, cut to 12 characters.
                        // For example, "Caja Principal 01" becomes "CAJAPRINCIPAL01" and then
                        // "CAJAPRINCIPA". Quotes are doubled only in the SQL text, not in dto.id.
                        if (dto.name.Length > 12)
                        {
                            query = query.Replace("[queryName]", dto.name.Replace(" ", "").ToUpper().Substring(0, 12).Replace("'", "''"));
                            dto.id = dto.name.Replace(" ", "").ToUpper().Substring(0, 12);
                        }

                        else
                        {
                            query = query.Replace("[queryName]", dto.name.Replace(" ", "").ToUpper().Replace("'", "''"));
                            dto.id = dto.name.Replace(" ", "").ToUpper();
                        }

                        // The flags are set before the next line serializes the DTO, so the
                        // encrypted record stores the new station as unassigned and inactive.
                        dto.assigned = false;
                        dto.active = false;  //Ser activada cuando se coloque el perfil y el nombre de la estacion

                        query = query.Replace("[line]", THelper_Encrypt_Compress.TEncrypt(Newtonsoft.Json.JsonConvert.SerializeObject(dto)));
                        // These values go into the SQL as ToString text, and the en-US culture set
                        // at the start keeps their number format the same whatever the server
                        // culture.
                        query = query.Replace("[queryIsCorrelSer]", dto.isCorrelSer.ToString());
                        query = query.Replace("[queryICorrel]", dto.iCorrel.ToString());
                        query = query.Replace("[queryFCorrel]", dto.fCorrel.ToString());

                        ///Insert into configStation
                        THelperLinq.TForEach(dto.configStation, e =>
                        {
                            // Each config entry appends another copy of the config insert and then
                            // replaces placeholders. Earlier copies no longer contain them, so
                            // only the new copy changes.
                            query += ConfigStationQuery.AddStationConfigV2; ;
                            query = query.Replace("[queryIdConfigType]", e.idConfigType.ToString());
                            // A null itemId makes Replace delete the placeholder instead of
                            // inserting text.
                            query = query.Replace("[queryItemId]", e.itemId?.Replace("'", "''"));
                        });

                        #region [LICENSE]
                        //-- ---------- Verificar la Licencia

                        var childrenrForm = new LicenseV2DAL();
                        var af = new TaLicense(TFuncSP.GetConexFormatLicense(typeConex), ApiConex.ApiKey());
                        af.VerificarLicencia(TFuncSP.GetCountryCode(), TFuncSP.GetToken(), TFuncSP.GetSerialId(), THelper_Encrypt_Compress.TEncrypt(ConstSP.DefaultSystem), "",
                                             "", true, "", "", machineCode, "");
                        // A negative license error ends the method before anything is posted or
                        // written, and the return also releases the lock.
                        if (af.Error < 0)
                        {
                            data.InternalServerError(599, af.Mensaje, TTypeError.Tecnico);
                            return data;
                        }

                        //-- ---------- Ingresar en la Licencia la Estación en StationDetails
                        var newStation = new List<TStationDetail_DTO>();
                        newStation.Add(new TStationDetail_DTO()
                        {
                            StationCode = dto.id,
                            Status = TipoEstatusStation.DISPONIBLE,
                        });

                        // The station is recorded in the license with status DISPONIBLE under the
                        // same derived id. The SQL script runs only when that call leaves Error at
                        // 0.
                        bool WasSuccesExecuteRecord = af.PostStationDetail(newStation);

                        if (af.Error == 0)
                        {
                            var id_transaction = Tran_Exec_SqlServer(string_cnx, query, false);

                            if (!IsSuccess())
                            {
                                var error = Message.ErrorInCreate(typeString);

                                // A duplicate-key failure is reported as an existing name, and
                                // every other failure as a create error. Both use NotModified and
                                // the user error type.
                                if (MensajeDev.Contains(NameException.INVALID_OPERATION))
                                {
                                    error = Message.Stat_ExistName(typeString);
                                }
                                data.InfoEstatus(GetMessage(), error, HttpStatusCode.NotModified, TTypeError.Usuario);
                            }
                            else
                            {
                                data.Created(CalvoTia.GarnoVio.SimplitPOS.Message.Message.Stat_RegisterSucces(typeString));
                            }
                        }
                        else
                        {
                            data.InternalServerError(500, af.Mensaje, TTypeError.Tecnico);
                        }
                        #endregion
                    }
                }
                catch (Exception Exception)
                {
                    data.InternalServerError(Exception, TTypeError.CatchGral, "");
                }
            }
            return data;
        }

        /// <summary>Station types that Get_StationType lists (CAJA keeps the id of ConfigStationQuery.TGetStationType).</summary>
        private static class Types
        {
            public const int ADMINS = 0, CAJA = 1, BARRA = 2, COCINA = 3;
        }

        /// <summary>Names of the station types listed by Get_StationType.</summary>
        private static class Name
        {
            public const string ADMINS = "ADMINS", CAJA = "CAJA", BARRA = "BARRA", COCINA = "COCINA";
        }

        /// <summary>Text of SQL Server's technical message when an insert repeats a key (a station name that exists).</summary>
        private static class NameException
        {
            /// <summary>
            /// Post_Station checks MensajeDev with string.Contains, so this text must match case
            /// for case.
            /// </summary>
            public const string INVALID_OPERATION = "duplicate key";
        }
    }
}
