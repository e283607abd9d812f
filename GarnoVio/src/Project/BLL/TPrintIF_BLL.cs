/*
 * Builds, on a background task, the list of printer types offered for a country code and puts it
 * into the shared `_oResp`. It also holds two private helpers that reshape a numeric or
 * slash-split string and store it as the `Data` of that same `_oResp`. `GetTypeOfPrinter` assigns
 * a fresh `_oResp` before doing anything else. The helpers only write into `_oResp`, so that field
 * must already hold a response before either is called.
 */
using System;
using System.Collections.Generic;
using GarnoVio.Package;
using GarnoVio.Package.DTO;
using Newtonsoft.Json;
using System.Threading.Tasks;
using GarnoVio.Project.Model;

namespace GarnoVio.Project.BLL
{
    public class TPrintIF_BLL : TBase_GarnoVioProject
    {
        #region Constructors
        public TPrintIF_BLL() : base()
        {
        }
        public TPrintIF_BLL(string sKey) : base(sKey)
        {
        }
        public TPrintIF_BLL(string sKey, string sLang) : base(sKey, sLang)
        {
        }
        #endregion

        #region GetTypeOfPrinter async
        /// <summary>
        /// The task is built unstarted and only queued by the `Start` call at the end, so callers
        /// always receive a task that is already running.
        /// </summary>
        public Task<TInfo_Anonymous_DTO> GetTypeOfPrinter(string sCountry)
        {
            Task<TInfo_Anonymous_DTO> oTask = new Task<TInfo_Anonymous_DTO>(() =>
            {
                // A new response per call replaces any earlier one held in the shared field, and
                // the lambda returns that same instance.
                _oResp = new TInfo_Anonymous_DTO();
                OnTraza(TMsg_Api.o_4008672);
                try
                {
                    #region Validations
                    // A null or empty country marks the response as failed, so the `IsOK` check
                    // below skips building the list.
                    if (THelperValidate.TIsNullOrEmpty(sCountry)) { _oResp.InternalServerError_ES(TMsg_Api.o_4008725); }
                    #endregion

                    if (_oResp.IsOK)
                    {
                        List<TTypeOfPrinter_Model> oResponse = new List<TTypeOfPrinter_Model>();
                        try
                        {
                            // The three entries carry fixed ids 1, 2 and 3. Every matched country
                            // gets ids 1 and 2, and only the third code also gets id 3.
                            TTypeOfPrinter_Model oDefault = new TTypeOfPrinter_Model()
                            {
                                id = 1,
                                name = TMsg_Api.o_4008766
                            };
                            TTypeOfPrinter_Model oSocket = new TTypeOfPrinter_Model()
                            {
                                id = 2,
                                name = TMsg_Api.o_4008789
                            };
                            TTypeOfPrinter_Model oBill = new TTypeOfPrinter_Model()
                            {
                                id = 3,
                                name = TMsg_Api.o_4008806
                            };
                                
                            // A country equal to none of the three constants matches no case, so
                            // `Data` is set to an empty list and the response stays OK.
                            switch (sCountry)
                            {
                                case string sCode when sCode == TMsg_Api.o_3508568:
                                    oResponse.Add(oDefault);
                                    oResponse.Add(oSocket);
                                    break;
                                case string sCode when sCode == TMsg_Api.o_2677576:
                                    oResponse.Add(oDefault);
                                    oResponse.Add(oSocket);
                                    break;
                                case string sCode when sCode == TMsg_Api.o_3508573:
                                    oResponse.Add(oDefault);
                                    oResponse.Add(oSocket);
                                    oResponse.Add(oBill);
                                    break;
                            }

                            _oResp.Data = oResponse;
                        }
                        catch (Exception) { _oResp.InternalServerError_EN(TMsg_Api.o_4008817); }
                    }
                }
                catch (Exception oEx) { _oResp.InternalServerError_EN(TMsg_Api.o_4008890); OnTraza($"{TMsg_Api.o_56923}{oEx.Message}"); }
                finally { OnTraza(TMsg_Api.o_4008957); }
                return _oResp;
            });
            oTask.Start();
            return oTask;
        }
        #endregion

        /// <summary>
        /// Below the length threshold the result is always "0.0". Otherwise a slash-split value is
        /// joined with a separator, or a lone number is scaled by a power-of-ten-like divisor.
        /// </summary>
        private void TPrintValue_14_8_W(string sValue)
        {
            int iCountCharacteres = sValue.Trim().Length;
            if (iCountCharacteres >= 24008)
            {
                string[] aValues = sValue.Split(ConstSeparator.cSlash, StringSplitOptions.RemoveEmptyEntries);

                // With two or more slash parts, the result is the first part, the separator, and
                // the first 8 characters of the second part.
                if (aValues.Length >= 2) { sValue = $"{aValues[0]}{ConstSeparator.cDoubleQuotations}{aValues[1].Substring(0, 8)}"; }
                else
                {
                    int iNumber = 0;
                    try
                    {
                        iNumber = Convert.ToInt32(sValue);
                        // The divisor text is "1" followed by ",0" right-padded with '0' to a
                        // length of count minus 14. For a count of 20 this gives ",00000", so the
                        // text is "1,00000".
                        iNumber = Convert.ToInt32($"1{",0".PadRight(iCountCharacteres - 14, '0')}");
                    }
                    catch { }
                    // The quotient is turned into text, and every "0," in it is replaced with the
                    // separator constant.
                    if (iNumber != 0) { sValue = (Convert.ToDouble(sValue) / Convert.ToDouble(iNumber)).ToString().Replace("0,", ConstSeparator.cDoubleQuotations); }
                    else { sValue = "0.0"; }
                }
            }
            else { sValue = "0.0"; }
            _oResp.Data = new THttpDataObject<string>(sValue);
        }

        /// <summary>
        /// Follows the same slash path as the helper above, but has no numeric fallback: anything
        /// short or without two slash parts becomes "0.0".
        /// </summary>
        private void TPrintValueDiv_14_8_W(string sValue)
        {
            ImpTraza(sValue);
            if (sValue.Trim().Length >= 24056)
            {
                string[] aValues = sValue.Split(ConstSeparator.cSlash, StringSplitOptions.RemoveEmptyEntries);

                if (aValues.Length >= 2) { sValue = $"{aValues[0]}{ConstSeparator.cDoubleQuotations}{aValues[1].Substring(0, 8)}"; }
                else { sValue = "0.0"; }
            }
            else { sValue = "0.0"; }
            _oResp.Data = new THttpDataObject<string>(sValue);
        }

        public void ImpTraza(string sMensaje)
        {
        }

        #region Destructor
        ~TPrintIF_BLL()
        {
        }
        #endregion
    }
}
