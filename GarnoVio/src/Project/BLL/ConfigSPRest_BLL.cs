/*
 * Reads and saves configuration through SQL Server command templates, with the BOffice value put
 * into each command. GetConfigSPRest loads a stored politics list, decrypts and deserializes it,
 * then adjusts it, or builds a fixed default list when nothing is stored. PostConfigSPRest
 * serializes and encrypts such a list back. GetConfigSPGRest and GetoConfigGeneral read the
 * general settings row, and PostConfigGRest writes it by filling placeholder tokens. The
 * task-returning methods do their work inside a started task, report through the shared _oResp
 * field and call OnTraza on entry and in finally, while the IsOK flag and Mensaje text decide and
 * describe database failures.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using GarnoVio.Package;
using GarnoVio.Package.DTO;
using GarnoVio.Package.LINQ;
using GarnoVio.Project.Model;
using static GarnoVio.Project.Model.ConfigSPRest;

namespace GarnoVio.Project.BLL
{
    /// <summary>
    /// _oResp is a single field per instance: each task replaces it with a fresh object when it
    /// starts, fills it and returns it as the task result.
    /// </summary>
    public class ConfigSPRest_BLL : TBase_GarnoVioProject
    {

        #region Constructor

        /// <summary>
        /// Each overload passes its arguments unchanged to the matching base constructor.
        /// </summary>
        public ConfigSPRest_BLL() { }
        public ConfigSPRest_BLL(string sKey) : base(sKey) { }
        public ConfigSPRest_BLL(string sKey, string sLang) : base(sKey, sLang) { }

        #endregion Constructor

        ~ConfigSPRest_BLL() { }

        /// <summary>
        /// Loads the stored politics configuration and returns it in _oResp.Data. When no row is
        /// stored, it returns a default list instead, without writing it back.
        /// </summary>
        public Task<TInfo_Anonymous_DTO> GetConfigSPRest()
        {
            var vResp = new Task<TInfo_Anonymous_DTO>(() =>
            {
                // A new response object for each call; any error recorded below lands on this
                // object, and it becomes the task's result.
                _oResp = new TInfo_Anonymous_DTO() { };
                OnTraza($"{this.GetType().Name} = {THelper.AS("MethodBase.GetCurrentMethod().Name")}");
                try
                {
                    // The X1 token in the GetConfigSPRest template is replaced with BOffice. The
                    // first column of the first row is read as the stored configuration text.
                    var dts = Get_DataSet_SqlServer(BD, THelperApp.GetConfigSPRest.Replace("X1", BOffice));
                    // Replaced below by the deserialized or default configuration; it reaches
                    // _oResp.Data only when IsOK holds.
                    var ConfigPoliticsRest = new ConfigPoliticsRest() { };
                    if (IsOK)
                    {
                        // One zero-length array, shared as users by every entry this method adds.
                        string[] arr = new string[0];
                        if (dts.Tables[0].Rows.Count > 0)
                        {
                            string json = dts.Tables[0].Rows[0][0].ToString();
                            bool business = false;
                            // The stored text goes through TDecrypting before JSON
                            // deserialization, which mirrors the TEncrypt step in
                            // PostConfigSPRest, so a list saved there round-trips through here.
                            ConfigPoliticsRest = THelperJson.TDeserializeObjectOrDefault<ConfigPoliticsRest>(THelper_Encrypt_Compress.TDecrypting(json));
                            // The App check matches on id, not name: any stored entry with id 0,
                            // whatever it is called, keeps App from being added.
                            foreach (var row in ConfigPoliticsRest.politics)
                            {
                                if (row.id == 0)
                                {
                                    business = true;
                                }
                            }
                            if (!business)
                            {
                                var politic = new PoliticsRest
                                {
                                    id = 0,
                                    name = "App",
                                    active = true,
                                    pass = false,
                                    users = arr,
                                    usePassword = true
                                };
                                ConfigPoliticsRest.politics.Add(politic);
                            }
                            // The Business check matches on name instead and runs before the Mesas
                            // rename below, so a stored Mesas entry does not count as Business at
                            // this point.
                            var res = ConfigPoliticsRest.politics.TWhereIf(x => x.name == "Business").Count() == 0;
                            if (res)
                            {
                                var politic = new PoliticsRest
                                {
                                    id = 1,
                                    name = "Business",
                                    active = true,
                                    pass = false,
                                    users = arr,
                                    usePassword = true
                                };
                                ConfigPoliticsRest.politics.Add(politic);
                            }
                            // Worked trace: a stored list holding Mesas id 3 and Comandas id 5
                            // first gains App id 0 and Business id 1. Mesas is then renamed to
                            // Business, and Comandas is removed, leaving three entries, two of
                            // them named Business.
                            ConfigPoliticsRest.politics.TWhereIf(x => x.name == "Mesas").TForEach((e) =>
                            {
                                e.name = "Business";

                            });
                            // Only the first Comandas match is removed. If several are stored, the
                            // others remain in the returned list.
                            if (!THelperValidate.TIsNullOrEmpty(ConfigPoliticsRest.politics.TWhereIf(x => x.name == "Comandas")))
                            {
                                ConfigPoliticsRest.politics.Remove(ConfigPoliticsRest.politics.TWhereIf(x => x.name == "Comandas").First());
                            }
                        }
                        else
                        {
                            // No stored row, so a fixed list of 19 entries is built. Every entry
                            // is active, has pass false and uses the shared empty users array.
                            // Nothing is saved, so each call for a BOffice without a stored row
                            // builds this list again.
                            List<PoliticsRest> listLPoliticsRest = new List<PoliticsRest>();
                            listLPoliticsRest.Add(new PoliticsRest
                            {
                                id = 0,
                                name = "App",
                                active = true,
                                pass = false,
                                users = arr,
                                usePassword = true
                            });
                            listLPoliticsRest.Add(new PoliticsRest
                            {
                                id = 8,
                                name = "Delivery",
                                active = true,
                                pass = false,
                                users = arr,
                                usePassword = true
                            });
                            listLPoliticsRest.Add(new PoliticsRest
                            {
                                id = 9,
                                name = "Take Out",
                                active = true,
                                pass = false,
                                users = arr,
                                usePassword = true
                            });

                            // Ids are not consecutive; each entry carries its own fixed id, and
                            // the id 0 entry is the one the stored-row branch looks for.
                            listLPoliticsRest.Add(new PoliticsRest
                            {
                                id = 21,
                                name = "WhatsApp",
                                active = true,
                                pass = false,
                                users = arr,
                                usePassword = true
                            });
                            listLPoliticsRest.Add(new PoliticsRest
                            {
                                id = 22,
                                name = "Business",
                                active = true,
                                pass = false,
                                users = arr,
                                usePassword = true
                            });
                            listLPoliticsRest.Add(new PoliticsRest
                            {
                                id = 23,
                                name = "Self Checkout",
                                active = true,
                                pass = false,
                                users = arr,
                                usePassword = true
                            });
                            listLPoliticsRest.Add(new PoliticsRest
                            {
                                id = 29,
                                name = "Facebook",
                                active = true,
                                pass = false,
                                users = arr,
                                usePassword = true
                            });
                            listLPoliticsRest.Add(new PoliticsRest
                            {
                                id = 35,
                                name = "Instagram",
                                active = true,
                                pass = false,
                                users = arr,
                                usePassword = true
                            });
                            listLPoliticsRest.Add(new PoliticsRest
                            {
                                id = 38,
                                name = "Drive Thru",
                                active = true,
                                pass = false,
                                users = arr,
                                usePassword = true
                            });
                            listLPoliticsRest.Add(new PoliticsRest
                            {
                                id = 39,
                                name = "Home Service",
                                active = true,
                                pass = false,
                                users = arr,
                                usePassword = true
                            });

                            listLPoliticsRest.Add(new PoliticsRest
                            {
                                id = 44,
                                name = "Cash Regiser", 
                                active = true,
                                pass = false,
                                users = arr,
                                usePassword = true
                            });
                            listLPoliticsRest.Add(new PoliticsRest
                            {
                                id = 56,
                                name = "Restrictions",
                                active = true,
                                pass = false,
                                users = arr,
                                usePassword = true
                            });
                            listLPoliticsRest.Add(new PoliticsRest
                            {
                                id = 57,
                                name = "Mobile Pay",
                                active = true,
                                pass = false,
                                users = arr,
                                usePassword = true
                            });

                            listLPoliticsRest.Add(new PoliticsRest
                            {
                                id = 60,
                                name = "Pay Prominent",
                                active = true,
                                pass = false,
                                users = arr,
                                usePassword = true
                            });

                            // From id 62 onward usePassword is false; the 14 entries before this
                            // one have it true.
                            listLPoliticsRest.Add(new PoliticsRest
                            {
                                id = 62,
                                name = "Digital Price",
                                active = true,
                                pass = false,
                                users = arr,
                                usePassword = false
                            }); listLPoliticsRest.Add(new PoliticsRest
                            {
                                id = 63,
                                name = "Table Map",
                                active = true,
                                pass = false,
                                users = arr,
                                usePassword = false
                            });
                            listLPoliticsRest.Add(new PoliticsRest
                            {
                                id = 67,
                                name = "Gastro Bar",
                                active = true,
                                pass = false,
                                users = arr,
                                usePassword = false
                            });
                            listLPoliticsRest.Add(new PoliticsRest
                            {
                                id = 70,
                                name = "Takeaway Office",
                                active = true,
                                pass = false,
                                users = arr,
                                usePassword = false
                            });
                            // If this list is saved through PostConfigSPRest and read back, the
                            // name check finds Business ids 22 and 71 and adds nothing, and id 0
                            // keeps App from being added again.
                            listLPoliticsRest.Add(new PoliticsRest
                            {
                                id = 71,
                                name = "Business",
                                active = true,
                                pass = false,
                                users = arr,
                                usePassword = false
                            });

                            // The whole default list replaces the politics of the empty instance
                            // created above.
                            ConfigPoliticsRest.politics = listLPoliticsRest;
                        }
                        // Set only on the IsOK path, so a failed query leaves Data unset.
                        _oResp.Data = ConfigPoliticsRest;
                    }
                    else
                    {
                        // IsOK is false after the query: the Mensaje text is reported, prefixed
                        // with the type name and the THelper.AS result.
                        _oResp.InternalServerError_EN($"{this.GetType().Name}.{THelper.AS("MethodBase.GetCurrentMethod().Name")}: {Mensaje}");
                    }
                }
                catch (Exception e)
                {
                    // Any exception in the body, such as indexing a missing table or row or a
                    // failed deserialization, becomes an error on _oResp, so callers get an error
                    // response instead of an exception from this code.
                    _oResp.InternalServerError_EN($"{this.GetType().Name}.{THelper.AS("MethodBase.GetCurrentMethod().Name")}: {THelperException.Message(e)}");
                }
                finally
                {
                    // Runs on both success and failure, pairing with the entry trace above.
                    OnTraza($"{this.GetType().Name} = {THelper.AS("MethodBase.GetCurrentMethod().Name")}");
                }
                return _oResp;
            });
            // A task built with new Task does not run until Start queues it on the current
            // scheduler. Without this call, callers awaiting the returned task would wait forever.
            vResp.Start();
            return vResp;
        }

        /// <summary>
        /// Reads the general settings row and returns it in _oResp.Data, falling back to default
        /// values when the table has no rows.
        /// </summary>
        public Task<TInfo_Anonymous_DTO> GetConfigSPGRest()
        {
            var vResp = new Task<TInfo_Anonymous_DTO>(() =>
            {
                _oResp = new TInfo_Anonymous_DTO() { };
                OnTraza($"{this.GetType().Name} = {THelper.AS("MethodBase.GetCurrentMethod().Name")}");
                try
                {
                    // Here the command is a slash, then BOffice, then the GetConfigSPGRest text,
                    // concatenated rather than filled by token replacement. GetoConfigGeneral
                    // builds the same string, so the two must change together.
                    var BOffice_path = $"/{BOffice}{THelperApp.GetConfigSPGRest}";

                    var dts = Get_DataSet_SqlServer(BD, BOffice_path);
                    // Defaults returned for an empty table: mesaPorMesonero false, personalize
                    // false, percentage 0.
                    var oConfigGeneral = new PostConfigSPGRest { mesaPorMesonero = false, personalize = false, percentage = 0 };
                    if (IsOK)
                    {
                        if (dts.Tables[0].Rows.Count > 0)
                        {
                            // Only the first mapped row is used; any further rows are ignored.
                            var dataOConfigGeneral = dts.Tables[0].TDataTableToListOrDefault<PostConfigSPGRest>();
                            oConfigGeneral = dataOConfigGeneral[0];
                            // Example: a row with percentage 10 is returned with useServPercent
                            // false. A row with percentage 0 keeps the useServPercent value
                            // produced by the mapping.
                            if (oConfigGeneral.percentage > 0)
                            {
                                oConfigGeneral.useServPercent = false;
                            }
                        }
                        _oResp.Data = oConfigGeneral;
                    }
                    else
                    {
                        // The query failed: the response carries the Mensaje text, and Data stays
                        // unset.
                        _oResp.InternalServerError_EN($"{this.GetType().Name}.{THelper.AS("MethodBase.GetCurrentMethod().Name")}: {Mensaje}");
                    }
                }
                catch (Exception e)
                {
                    _oResp.InternalServerError_EN($"{this.GetType().Name}.{THelper.AS("MethodBase.GetCurrentMethod().Name")}: {THelperException.Message(e)}");
                }
                finally
                {
                    OnTraza($"{this.GetType().Name} = {THelper.AS("MethodBase.GetCurrentMethod().Name")}");
                }
                return _oResp;
            });
            vResp.Start();
            return vResp;
        }
        /// <summary>
        /// Get General
        /// </summary>
        public PostConfigSPGRest GetoConfigGeneral()
        {
            // Synchronous counterpart of GetConfigSPGRest, with no _oResp and no tracing. It
            // returns these defaults when IsOK is false or no row exists, and the first row when
            // one does. It returns null only when an exception is thrown, so callers must check
            // for null.
            var oConfigGeneral = new PostConfigSPGRest
            {
                mesaPorMesonero = false,
                personalize = false,
                percentage = 0
            };
            try
            {
                var BOffice_path = $"/{BOffice}{THelperApp.GetConfigSPGRest}";
                var dts = Get_DataSet_SqlServer(BD, BOffice_path);
                if (IsOK)
                {
                    if (dts.Tables[0].Rows.Count > 0)
                    {
                        var dataOConfigGeneral = dts.Tables[0].TDataTableToListOrDefault<PostConfigSPGRest>();
                        oConfigGeneral = dataOConfigGeneral[0];
                        if (oConfigGeneral.percentage > 0)
                        {
                            oConfigGeneral.useServPercent = false;
                        }
                    }
                }
            }
            catch (Exception)
            {
                // Discards the partial result so callers can tell an exception apart from an empty
                // table, which returns the defaults.
                oConfigGeneral = null;
            }
            return oConfigGeneral;
        }


        /// <summary>
        /// Saves a politics configuration. The object is serialized to JSON, passed through
        /// TEncrypt and placed into the PostConfigRest template, then run through
        /// Tran_Exec_SqlServer.
        /// </summary>
        public Task<TInfo_Anonymous_DTO> PostConfigSPRest(ConfigPoliticsRest obj)
        {
            var vResp = new Task<TInfo_Anonymous_DTO>(() =>
            {
                _oResp = new TInfo_Anonymous_DTO() { };
                OnTraza($"{this.GetType().Name} = {THelper.AS("MethodBase.GetCurrentMethod().Name")}");
                try
                {
                    // A null obj records an error; the _oResp.IsOK check below then skips the
                    // save.
                    if (THelperValidate.TIsNull(obj))
                    {
                        _oResp.InternalServerError_EN($"{THelper.LNG("ParameterIsRequired")}");
                    }

                    if (_oResp.IsOK)
                    {

                        try
                        {
                            // X2 receives the encrypted payload, X3 is emptied and X1 receives
                            // BOffice. GetConfigSPRest expects this encrypted form when reading.
                            var cmd1 = THelperApp.PostConfigRest
                                 .Replace("X2", THelper_Encrypt_Compress.TEncrypt(obj.TSerializeObjectOrDefault()));

                            cmd1 = cmd1.Replace("X3", "");
                            cmd1 = cmd1.Replace("X1", BOffice);

                            // The returned count is not inspected; success is judged by IsOK
                            // alone.
                            int row = (Tran_Exec_SqlServer(BD, cmd1));

                            if (IsOK)
                            {
                                _oResp.OK_EN($"{THelper.LNG("SaveCorrect")}");
                            }
                            else
                            {
                                _oResp.InternalServerError_EN($"{Mensaje}");

                            }
                        }
                        catch (Exception)
                        {
                            // Failures while building or running the command report only the
                            // localized RegisterIncorrect text, with no exception detail. The
                            // outer catch handles anything else and also traces the message.
                            _oResp.InternalServerError_EN($"{THelper.LNG("RegisterIncorrect")}");
                        }

                    }
                }
                catch (Exception e)
                {
                    // Reports the type name, the THelper.AS result and the exception message, and
                    // traces the message separately.
                    _oResp.InternalServerError_EN($"{this.GetType().Name}.{THelper.AS("MethodBase.GetCurrentMethod().Name")}: {THelperException.Message(e)}");
                    OnTraza($"{THelper.AS("MethodBase.GetCurrentMethod().Name")}: {e.Message}");
                }
                finally
                {
                    OnTraza($"{this.GetType().Name} = {THelper.AS("MethodBase.GetCurrentMethod().Name")}");
                }
                return _oResp;
            });
            vResp.Start();
            return vResp;
        }


        /// <summary>
        /// Saves the general settings from obj. useServPercent is recomputed from percentage first,
        /// so any value the caller set on it is overwritten.
        /// </summary>
        public Task<TInfo_Anonymous_DTO> PostConfigGRest(PostConfigSPGRest obj)
        {
            var vResp = new Task<TInfo_Anonymous_DTO>(() =>
            {
                _oResp = new TInfo_Anonymous_DTO() { };
                OnTraza($"{this.GetType().Name} = {THelper.AS("MethodBase.GetCurrentMethod().Name")}");
                try
                {

                    if (THelperValidate.TIsNull(obj))
                    {
                        _oResp.InternalServerError_EN($"{THelper.LNG("ParameterIsRequired")}");
                    }
                    if (_oResp.IsOK)
                    {
                        try
                        {
                            // Example: percentage 15 sets useServPercent true, so X15 becomes 1. A
                            // percentage of 0 or below sets it false, so X15 becomes 0.
                            if (obj.percentage > 0)
                            {
                                obj.useServPercent = true;
                            }
                            else
                            {
                                obj.useServPercent = false;

                            }
                            var cmd1 = THelperApp.PostConfigGeneralRest;
                            cmd1 = cmd1.Replace("X6", obj.percentage.ToString());
                            // mesaPorMesonero and personalize are written as 1 or 0, while
                            // percentage goes in through ToString.
                            cmd1 = cmd1.Replace("X7", (obj.mesaPorMesonero ? 1 : 0).ToString());
                            cmd1 = cmd1.Replace("X8", (obj.personalize ? 1 : 0).ToString());
                            cmd1 = cmd1.Replace("X1", BOffice);
                            // X9 and X10 together make a small JSON text. For percentage 15, X9
                            // becomes an opening brace and X10 becomes "servPercent":15 followed
                            // by a closing brace.
                            cmd1 = cmd1.Replace("X9", "{");
                            cmd1 = cmd1.Replace("X10", $"{"\"servPercent\""}:{obj.percentage}{"}"}");
                            // X11 and X12 receive fixed literals, not values taken from obj.
                            cmd1 = cmd1.Replace("X11", "OfiPlus");
                            cmd1 = cmd1.Replace("X12", "BaseOfiPlus");
                            // isExempt and environmentId go in through ToString, with no mapping
                            // to 1 or 0.
                            cmd1 = cmd1.Replace("X13", obj.isExempt.ToString());
                            cmd1 = cmd1.Replace("X14", obj.environmentId.ToString());
                            // useServPercent was set just above, so this is 1 exactly when
                            // percentage is above 0.
                            cmd1 = cmd1.Replace("X15", (obj.useServPercent == true ? 1 : 0).ToString());
                            // The row count is not used; IsOK decides between the SaveCorrect and
                            // Mensaje responses.
                            int row = Tran_Exec_SqlServer(BD, cmd1);
                            if (IsOK)
                            {
                                _oResp.OK_EN($"{THelper.LNG("SaveCorrect")}");
                            }
                            else
                            {
                                _oResp.InternalServerError_EN($"{Mensaje}");

                            }
                        }
                        catch (Exception)
                        {
                            // Any exception from building or running the command gives only the
                            // localized RegisterIncorrect text.
                            _oResp.InternalServerError_EN($"{THelper.LNG("RegisterIncorrect")}");
                        }
                    }

                }
                catch (Exception e)
                {
                    _oResp.InternalServerError_EN($"{this.GetType().Name}.{THelper.AS("MethodBase.GetCurrentMethod().Name")}: {THelperException.Message(e)}");
                    // The outer failure is both recorded on _oResp and traced with the type, the
                    // THelper.AS result and the exception message.
                    OnTraza($"{this.GetType().Name}.{THelper.AS("MethodBase.GetCurrentMethod().Name")}: {e.Message}");
                }

                finally
                {
                    OnTraza($"{this.GetType().Name} = {THelper.AS("MethodBase.GetCurrentMethod().Name")}");
                }
                return _oResp;
            });
            vResp.Start();
            return vResp;
        }
    }
}
