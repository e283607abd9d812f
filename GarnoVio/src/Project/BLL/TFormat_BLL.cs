/*
 * Reads, stores and updates encrypted report formats in SQL Server for the current office
 * (BOffice) through the inherited database helpers. Each public method builds its work as a Task,
 * starts it at once and returns it, so callers await the result. Inside, a SQL template from
 * THelperApp has its &P placeholders filled, the query runs, and the inherited IsOK flag is read
 * right after it to choose the status. The status and payload go on a TInfo_Anonymous_DTO. The
 * format body is encrypted with THelper_Encrypt_Compress before writing and decrypted after
 * reading.
 */
using System;
using System.Threading.Tasks;
using GarnoVio.Package;
using GarnoVio.Package.DAL;
using GarnoVio.Package.DTO;
using GarnoVio.Project.Model;
using CalvoTia.GarnoVio.SimplitPOS.Message;

namespace GarnoVio.Project.BLL
{
    /// <summary>
    /// Each constructor passes its key and language straight to the base, which supplies the
    /// connection (BD), office code, status flags and tracing used below.
    /// </summary>
    public class TFormat_BLL : TBase_GarnoVioProject
    {
        //------------------------------------------
        // Constructores
        public TFormat_BLL() : base() { }
        public TFormat_BLL(string sKey) : base(sKey) { }
        public TFormat_BLL(string sKey, string sLang) : base(sKey, sLang) { }

        //------------------------------------------
        // Destructor
        ~TFormat_BLL() { }

        //------------------------------------------
        // Metodos Abstractos
        //
        // Asincronicos
        public Task<TInfo_Anonymous_DTO> GetFormat(string lang = TBase_Language.csEspaniol)
        {
            // The task is created cold and started just before returning, so it runs on the
            // default scheduler; calling Start on the returned task again would throw
            // InvalidOperationException.
            Task<TInfo_Anonymous_DTO> oTask = new Task<TInfo_Anonymous_DTO>(() =>
            {
                TInfo_Anonymous_DTO oObj = new TInfo_Anonymous_DTO();

                OnTraza(">>>>> TFormat_BLL.GetFormat()");
                try
                {
                    // The check statement runs before the select, with the same office code in
                    // &P0; string.Replace fills every &P0 in the template.
                    string _SQL = THelperApp.ChkFormats.Replace("&P0", BOffice);
                    int iResult = Tran_Exec_SqlServer(this.BD, _SQL, TBase_DBHelper.DEBUG == 1);

                    string _SelSQL = THelperApp.GetTaSpFormats.Replace("&P0", BOffice);
                    // IsOK is inherited state, so it must be read straight after this call, before
                    // any other database call can change it.
                    var l = Get_List_SqlServer<TReport_Model>(this.BD, _SelSQL, TBase_DBHelper.DEBUG == 1, TBase_DBHelper.DEBUG == 1);
                    if (IsOK)
                    {
                        // Each row's data is replaced in place by its decrypted text, so callers
                        // get plain content, not the stored ciphertext.
                        l.ForEach(x => x.data = THelper_Encrypt_Compress.TDecrypting(x.data).ToString());
                        oObj.Data = l;
                    }
                    else
                    {
                        // The not-found message is localized through lang, which defaults to
                        // Spanish.
                        oObj.NotFound_EN(Message.NotFoundInfo(lang));
                    }
                }
                catch (Exception e)
                {
                    // Exceptions are caught inside the task, so the task completes normally and
                    // callers must check the DTO's status rather than catch a faulted task.
                    oObj.InternalServerError_EN(@"TODO MAL, error al ");
                    OnTraza(THelperApp.MsgErrorException + e.Message);
                }
                finally
                {
                    OnTraza("<<<<< TFormat_BLL.GetFormat()");
                }

                return oObj;
            });
            oTask.Start();
            return oTask;
        }

        /// <summary>
        /// Works like GetFormat, but it skips the check statement and filters by a transaction date
        /// passed in as text.
        /// </summary>
        public Task<TInfo_Anonymous_DTO> GetFormatOffline(string sDateTran)
        {
            Task<TInfo_Anonymous_DTO> oTask = new Task<TInfo_Anonymous_DTO>(() =>
            {
                TInfo_Anonymous_DTO oObj = new TInfo_Anonymous_DTO();

                OnTraza(">>>>> TFormat_BLL.GetFormatOffline()");
                try
                {
                    string _SelSQL = THelperApp.GetTaSpFormatsOffline.Replace("&P0", BOffice);
                    // Doubling single quotes keeps the date inside its SQL string literal, so
                    // "it's" becomes "it''s". A null date makes Replace remove &P1 entirely,
                    // because a null replacement counts as empty.
                    _SelSQL = _SelSQL.Replace("&P1", sDateTran?.Replace("'", "''"));
                    var l = Get_List_SqlServer<TReport_Model>(this.BD, _SelSQL, TBase_DBHelper.DEBUG == 1, TBase_DBHelper.DEBUG == 1);
                    if (IsOK)
                    {
                        l.ForEach(x => x.data = THelper_Encrypt_Compress.TDecrypting(x.data).ToString());
                        oObj.Data = l;
                    }
                    else
                    {
                        // Unlike GetFormat, the not-found message here is empty and does not
                        // depend on a language.
                        oObj.NotFound_EN("");
                    }
                }
                catch (Exception e)
                {
                    oObj.InternalServerError_EN(@"TODO MAL, error al ");
                    OnTraza(THelperApp.MsgErrorException + e.Message);
                }
                finally
                {
                    OnTraza("<<<<< TFormat_BLL.GetFormatOffline()");
                }

                return oObj;
            });
            oTask.Start();
            return oTask;
        }

        /// <summary>
        /// Sends the format's id, description and encrypted body through the Put template. The lang
        /// parameter is accepted but not read inside.
        /// </summary>
        public Task<TInfo_Anonymous_DTO> PutFormat(TReport_Model oDto, string lang = TBase_Language.csEspaniol)
        {
            Task<TInfo_Anonymous_DTO> oTask = new Task<TInfo_Anonymous_DTO>(() =>
            {
                TInfo_Anonymous_DTO oObj = new TInfo_Anonymous_DTO();
                bool bIsOk = false;

                OnTraza(">>>>> TFormat_BLL.PutFormat()");
                try
                {
                    // This checks the new DTO's own status, not the inherited IsOK flag that is
                    // read after the query.
                    if (oObj.IsOK)
                    {
                        // A null oDto makes this line throw; the catch below turns that into an
                        // internal-server-error result.
                        if (oDto.data != null)
                        {
                            // Prepara la sentencia SQL
                            string _SQL = THelperApp.PutTaSpFormats;

                            _SQL = _SQL.Replace("&P0", BOffice);
                            _SQL = _SQL.Replace("&P1", oDto.id.ToString());
                            _SQL = _SQL.Replace("&P2", oDto.descrip?.Replace("'", "''"));
                            // Data is converted to a string, then encrypted before it goes into
                            // &P3, so the stored value matches what TDecrypting expects on read.
                            _SQL = _SQL.Replace("&P3", THelper_Encrypt_Compress.TEncrypt(oDto.data.ToString()));

                            // Ejecuta la sentencia SQL
                            Tran_Exec_SqlServer(this.BD, _SQL, TBase_DBHelper.DEBUG == 1);
                            // The failure text joins the base class's Mensaje and MensajeDev with
                            // a separator from THelperApp.
                            if (IsOK == false)
                            {
                                oObj.InternalServerError_EN(Mensaje + THelperApp.MsgErrorDescrip + MensajeDev);
                            }
                            else
                            {
                                oObj.OK_EN(THelperApp.OkMsg);
                            }
                        }
                        else
                        {
                            oObj.InternalServerError_EN(THelperApp.ErrMsgParametros_01);
                            // The original DTO and the application id are echoed back, so the
                            // caller can log which request failed.
                            oObj.Data = new { textLog = THelperApp.ErrMsgParametros_01, iApp = IApp, oDto };
                        }
                    }
                }
                catch (Exception e)
                {
                    // The exception message goes both into the status and into the echoed payload.
                    oObj.InternalServerError_EN(e.Message);
                    oObj.Data = new { textLog = e.Message, iApp = IApp, oDto };
                }
                finally
                {
                    OnTraza("<<<<< TFormat_BLL.PutFormat()");
                }

                return oObj;
            });
            oTask.Start();
            return oTask;
        }

        /// <summary>
        /// Adds a format through the Post template. &amp;P0 gets the office code, &amp;P2 the
        /// description, &amp;P3 the name and &amp;P4 the encrypted body. No trace lines are written
        /// here.
        /// </summary>
        public Task<TInfo_Anonymous_DTO> PostFormat(TReport_Model oDto, string lang = TBase_Language.csEspaniol)
        {
            Task<TInfo_Anonymous_DTO> oTask = new Task<TInfo_Anonymous_DTO>(() =>
            {
                TInfo_Anonymous_DTO oObj = new TInfo_Anonymous_DTO();
                bool bIsOk = false;

                try
                {
                    if (oObj.IsOK)
                    {
                        if (oDto.data != null)
                        {
                            // Prepara la sentencia SQL
                            string _SQL = THelperApp.PostTaSpFormats;

                            _SQL = _SQL.Replace("&P0", BOffice);
                            _SQL = _SQL.Replace("&P2", oDto.descrip?.Replace("'", "''"));
                            _SQL = _SQL.Replace("&P3", oDto.name?.Replace("'", "''"));
                            // Encryption uses the same routine as PutFormat, so rows from either
                            // method decrypt the same way in GetFormat.
                            _SQL = _SQL.Replace("&P4", THelper_Encrypt_Compress.TEncrypt(oDto.data.ToString()));

                            // Ejecuta la sentencia SQL
                            int iResult = Tran_Exec_SqlServer(this.BD, _SQL, TBase_DBHelper.DEBUG == 1);
                            if (IsOK == false)
                            {
                                oObj.InternalServerError_EN(Mensaje + THelperApp.MsgErrorDescrip + MensajeDev);
                            }
                            else
                            {
                                oObj.OK_EN(THelperApp.OkMsg);
                            }
                        }
                        else
                        {
                            oObj.InternalServerError_EN(THelperApp.ErrMsgParametros_01);
                            oObj.Data = new { textLog = THelperApp.ErrMsgParametros_01, iApp = IApp, oDto };
                        }
                    }
                }
                catch (Exception e)
                {
                    oObj.InternalServerError_EN(e.Message);
                    oObj.Data = new { textLog = e.Message, iApp = IApp, oDto };
                }
                finally
                { }

                return oObj;
            });
            // The task is started before it is returned, as in the other methods.
            oTask.Start();
            return oTask;
        }
    }
}
