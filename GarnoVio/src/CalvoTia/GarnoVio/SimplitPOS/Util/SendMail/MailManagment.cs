/*
 * Emails a cash-closure PDF to a recipient list looked up by session key and language, and traces
 * each step to a daily log file. SendeMailCashBox and SendeMailCashBoxCasher each fetch their own
 * address list through ConfigSpDAL, pick a localized subject, build a timestamped attachment name
 * and pass everything to SendMail. SendMail resolves the file under TFuncSP.filespath(), checks
 * its extension and existence, builds a TInvokeSendGrid message and sends it. Failures come back
 * as a TInfoEstatus_DTO rather than an exception. ImpTraza writes to the log path fixed when the
 * instance is built.
 */
using System;
using System.IO;
using System.Linq;
using GarnoVio.Package;
using GarnoVio.Package.DTO;
using GarnoVio.Package.UTIL;
using GarnoVio.SimplitPOS;
using GarnoVio.SimplitPOS.DAL;
namespace CalvoTia.GarnoVio.SimplitPOS.Util.SendMail
{
    public class MailManagment
    {
        private string[] gMails = { };
        /// <summary>
        /// Log file path, set once in the constructor, so an instance kept past midnight keeps
        /// writing to the file named for the day it was created.
        /// </summary>
        private string mLog = "";
        /// <summary>
        /// Sender address and upload URL are read from Config when the instance is created and
        /// applied to every message SendMail builds.
        /// </summary>
        private string sFrom = Config.APP_EmailFrom;
        private string url = Config.EB_URL_UploadAssets;

        public MailManagment()
        {
            // The yyyyMMdd suffix gives one log file per calendar day, shared by every instance
            // created that day.
            mLog = Config.PATH_LOG_BASE + "/Mails_" + System.DateTime.Now.ToString("yyyyMMdd");
        }

        /// <summary>
        /// Sends the general cash-closure report to the addresses from GetMailsConsol; the returned
        /// status comes from SendMail or from whichever check failed first.
        /// </summary>
        public TInfoEstatus_DTO SendeMailCashBox(string path, string skey, string lang = "ES")
        {
            // Name the recipient sees for the attachment, not the file on disk; with a
            // yyyyMMddHHmmss stamp, two sends within the same second get the same name.
            string sName = "CashClousureGeneral_" + System.DateTime.Now.ToString("yyyyMMddHHmmss") + ".pdf";
            TInfoEstatus_DTO oRespuesta = new TInfoEstatus_DTO();
            try
            {
                ConfigSpDAL oFunc = new ConfigSpDAL(skey);
                string[] mails = oFunc.GetMailsConsol(lang);
                // The DAL's own status is checked before the list, so a lookup error is reported
                // even when an array came back.
                if (!oFunc._oResp.IsOK)
                {
                    oRespuesta.InternalServerError(CalvoTia.TfhkaNet.Config.ERROR_ADVISE, "error when try get Mail", TTypeError.THK_ERROR_COMUNICATION_PRINTER);
                    return oRespuesta;
                }

                string sTitulo = CalvoTia.GarnoVio.SimplitPOS.Message.Message.CB_CashClousure_tittle(lang);
                // A null list and an empty list both produce the same "Registrar mail" error, and
                // nothing is sent.
                if (mails == null)
                {
                    oRespuesta.InternalServerError(CalvoTia.TfhkaNet.Config.ERROR_ADVISE, "Registrar mail", TTypeError.THK_ERROR_COMUNICATION_PRINTER);
                    return oRespuesta;
                }

                if (mails.Length > 0)
                    oRespuesta = SendMail(path, sName, mails, sTitulo);
                else
                    oRespuesta.InternalServerError(CalvoTia.TfhkaNet.Config.ERROR_ADVISE, "Registrar mail", TTypeError.THK_ERROR_COMUNICATION_PRINTER);
            }
            catch (Exception)
            {
                // Any exception, including one thrown while building ConfigSpDAL, is turned into a
                // generic error status.
                oRespuesta.InternalServerError(CalvoTia.TfhkaNet.Config.ERROR_ADVISE, "Unexpected error", TTypeError.THK_ERROR_COMUNICATION_PRINTER);
            }
            return oRespuesta;
        }

        /// <summary>
        /// Same flow as SendeMailCashBox, but it uses the cashier address list and the user-closure
        /// title.
        /// </summary>
        public TInfoEstatus_DTO SendeMailCashBoxCasher(string path, string skey, string lang = "ES")
        {
            string sName = "CashClousureUser_" + System.DateTime.Now.ToString("yyyyMMddHHmmss") + ".pdf";
            TInfoEstatus_DTO oRespuesta = new TInfoEstatus_DTO();
            try
            {
                ConfigSpDAL oFunc = new ConfigSpDAL(skey);
                string[] mails = oFunc.GetMailsCasher(lang);
                if (!oFunc._oResp.IsOK)
                {
                    oRespuesta.InternalServerError(CalvoTia.TfhkaNet.Config.ERROR_ADVISE, "error when try get Mail", TTypeError.THK_ERROR_COMUNICATION_PRINTER);
                    return oRespuesta;
                }
                string sTitulo = CalvoTia.GarnoVio.SimplitPOS.Message.Message.CB_CashClousureUser_title(lang);

                if (mails == null)
                {
                    oRespuesta.InternalServerError(CalvoTia.TfhkaNet.Config.ERROR_ADVISE, "Registrar mail", TTypeError.THK_ERROR_COMUNICATION_PRINTER);
                    return oRespuesta;
                }

                if (mails.Length > 0)
                    oRespuesta = SendMail(path, sName, mails, sTitulo);
                else
                    oRespuesta.InternalServerError(CalvoTia.TfhkaNet.Config.ERROR_ADVISE, "Registrar mail", TTypeError.THK_ERROR_COMUNICATION_PRINTER);
            }
            catch (Exception)
            {
                oRespuesta.InternalServerError(CalvoTia.TfhkaNet.Config.ERROR_ADVISE, "Unexpected error", TTypeError.THK_ERROR_COMUNICATION_PRINTER);
            }
            return oRespuesta;
        }

        /// <summary>
        /// The path is appended straight to TFuncSP.filespath() with no separator added, so the
        /// caller must supply any separator the base path lacks.
        /// </summary>
        public TInfoEstatus_DTO SendMail(string path, string sName, string[] mails, string sTituloSubject)
        {
            ImpTraza($"--------------- APP PUB: PROCESO QUE ENVIA MAIL ---------------");
            TInfoEstatus_DTO respuesta = new TInfoEstatus_DTO();
            try
            {
                string sFileName = TFuncSP.filespath() + path;
                ImpTraza($"sFileName: {sFileName}");
                ImpTraza("Cantidades de Emails" + mails?.Length);
                // A case-sensitive substring test: "report.PDF" is rejected, while any path
                // containing ".pdf" anywhere passes.
                if (sFileName.Contains(".pdf"))
                {
                    if (File.Exists(sFileName))
                    {
                        ImpTraza("el fichero en el disco existe.");
                        // The list is checked again here because SendMail is public and can be
                        // called with a null or empty array.
                        if (mails != null && mails.Length > 0)
                        {
                            TInvokeSendGrid oEMail = new TInvokeSendGrid();
                            // The attachment is read from sFileName on disk but is shown under
                            // sName.
                            oEMail.Attachment(sName, sFileName);
                            oEMail.AddCurrentDate = false;
                            oEMail.From = sFrom;
                            oEMail.Titulo = sTituloSubject;
                            oEMail.Subject = sTituloSubject;
                            oEMail.Url = url;
                            oEMail.IsHtml = false;
                            oEMail.Body = " --- EMAIL  " + sTituloSubject + " ----";
                            // Each address is trimmed before it is added. Entries are not
                            // deduplicated or filtered for blanks, so the count below equals the
                            // array length.
                            foreach (string mail in mails)
                            {
                                ImpTraza(" Para: " + mail.Trim());
                                oEMail.To.Add(mail.Trim());
                            }
                            if (oEMail.To.Count > 0)
                            {
                                ImpTraza("oEMail.To: " + oEMail.To?.Count);
                                // A zero count means the attachment was not registered, so nothing
                                // is sent.
                                if (oEMail.CountAttachment > 0)
                                {
                                    ImpTraza("Status_opp EMail.Attachment: " + oEMail?.CountAttachment);
                                    // The outcome is read from the Error flag after the call, not
                                    // from a return value.
                                    oEMail.SendVTres();

                                    // On a send error the log records the message and the
                                    // returned result is marked as a server error.
                                    if (!oEMail.Error)
                                        respuesta.OK(CalvoTia.TfhkaNet.Config.ERROR_OK, Config.MSG_OK);
                                    else
                                    {
                                        ImpTraza($"Error al enviar el Email: {oEMail.Mensaje}");
                                        respuesta.InternalServerError(CalvoTia.TfhkaNet.Config.ERROR_ADVISE, "No se pudo enviar el correo", TTypeError.THK_ERROR_COMUNICATION_PRINTER);
                                    }
                                }
                                else
                                    respuesta.InternalServerError(CalvoTia.TfhkaNet.Config.ERROR_ADVISE, "the attachment file not exist in folder mail", TTypeError.THK_ERROR_COMUNICATION_PRINTER);
                            }
                            else
                                respuesta.InternalServerError(CalvoTia.TfhkaNet.Config.ERROR_ADVISE, "there is no mail to send", TTypeError.THK_ERROR_COMUNICATION_PRINTER);
                            oEMail = null;
                        }
                        else
                            respuesta.InternalServerError(CalvoTia.TfhkaNet.Config.ERROR_ADVISE, "No se pudo enviar el correo", TTypeError.THK_ERROR_COMUNICATION_PRINTER);
                    }
                    else
                        respuesta.InternalServerError(CalvoTia.TfhkaNet.Config.ERROR_ADVISE, "the file particular dont exist in folder", TTypeError.THK_ERROR_COMUNICATION_PRINTER);
                }
                else
                    respuesta.InternalServerError(CalvoTia.TfhkaNet.Config.ERROR_ADVISE, "the file is not correct format to usually", TTypeError.THK_ERROR_COMUNICATION_PRINTER);
            }
            catch (Exception)
            {
                respuesta.InternalServerError(CalvoTia.TfhkaNet.Config.ERROR_ADVISE, "Unexpected error", TTypeError.THK_ERROR_COMUNICATION_PRINTER);
            }
            finally
            {
                // Runs on every path, including after a caught exception, so the log always ends
                // with the serialized result.
                ImpTraza("respuesta: " + (respuesta != null ? THelperJson.TSerializeObjectOrDefault(respuesta, "{\"_issues\":[{}]}") : null));
                ImpTraza($"--------------- FIN  SendMail ---------------");
            }
            return respuesta;
        }

        /// <summary>
        /// Appends the time with milliseconds, for example "   [14:05:09.123", so that entries
        /// written within the same second can still be ordered.
        /// </summary>
        public void ImpTraza(string sMensaje)
        {
            sMensaje += "   [" + System.DateTime.Now.ToString("HH:mm:ss.fff");
            THelperLog.LogWrite(mLog, sMensaje, true, true, "", "LOG_KEY_PLACEHOLDER");
        }
    }
}
